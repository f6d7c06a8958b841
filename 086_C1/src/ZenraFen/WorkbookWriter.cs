/*
 * Serializes a Workbook into an Office Open XML spreadsheet package. WritePackage writes each part
 * through an XmlWriter into a memory or temp-file stream and adds it to a ZipArchive: first the
 * package-level parts, then each sheet's parts, then the shared workbook parts. Instance fields
 * carry state between steps: _currentSheetNumber picks the _contentMapping list that part names go
 * into, _contentTypes gathers default extensions, _imageMapping shares media parts, and
 * _conditionalFormattingOffset numbers differential styles across all sheets. Relationship types
 * are derived from entries already in the archive, so each part is added before any file that
 * refers to it.
 */
namespace C1.ZenraFen
{
	using System;
	using System.Collections.Generic;
	using System.IO;
    using System.Xml;
	using System.Text;
    using System.Globalization;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Collections.ObjectModel;
    using C1.C1Zip;
	
	/// <summary>
	/// Holds the state of one save. The maps and counters are set up only in the constructor, so
	/// they keep growing for the life of the instance. WritePackage, reached directly or through
	/// SaveToFile and SaveToStream, calls every other writer in a fixed order.
	/// </summary>
	internal class WorkbookWriter
	{
		#region パブリック定数

        /// <summary>
        /// Multiplier applied to anchor offsets and sizes written into DrawingML. 635 EMUs is one
        /// twentieth of a point, because a point is 12700 EMUs, so a value of 20 becomes 12700
        /// EMUs.
        /// </summary>
        internal const int EmuPerPixel = 635;
        /// <summary>
        /// Namespace URIs written as element namespaces and xmlns declarations. Relationship type
        /// URIs are built by appending a suffix to OfficeRelsNamespace or PackageRelsNamespace,
        /// e.g. OfficeRelsNamespace + "/worksheet" or PackageRelsNamespace +
        /// "/metadata/core-properties".
        /// </summary>
        internal const string SpreadsheetMlNamespace = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        internal const string PackageRelsNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";
        internal const string OfficeRelsNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        internal const string ContentTypesNamespace = "http://schemas.openxmlformats.org/package/2006/content-types";
        internal const string DrawingMlNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal const string SpreadsheetDrawingNamespace = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
        internal const string ExtendedPropsNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";

        /// <summary>
        /// Namespaces used only by the document property parts, docProps/app.xml for the vector
        /// types and docProps/core.xml for the rest.
        /// </summary>
        internal const string VTypesNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes";
        internal const string CorePropsNamespace = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";
        internal const string DublinCoreNamespace = "http://purl.org/dc/elements/1.1/";
        internal const string DublinTermsNamespace = "http://purl.org/dc/terms/";
        internal const string DcmiTypeNamespace = "http://purl.org/dc/dcmitype/";
        internal const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// VML namespaces, used only by WriteVmlDrawing for its v, o and x prefixes.
        /// </summary>
        internal const string VmlNamespace = "urn:schemas-microsoft-com:vml";
        internal const string OfficeVmlNamespace = "urn:schemas-microsoft-com:office:office";
        internal const string ExcelVmlNamespace = "urn:schemas-microsoft-com:office:excel";

		#endregion

		#region プライベート メンバ

        /// <summary>
        /// Default content types keyed by file extension, written as Default entries in
        /// [Content_Types].xml. It starts with rels and xml and gains vml and image extensions as
        /// parts of those kinds are added, each key once.
        /// </summary>
        private Dictionary<string, string> _contentTypes;
        /// <summary>
        /// Part names grouped by an owner key. The "xl" list collects worksheet, drawing, comments
        /// and shared string names relative to xl/, which OutputContentTypesXml turns into Override
        /// entries. Keys such as "drawing1" or "vmlDrawing2" serve as counters for
        /// GetNumberOfItemsInMapping and hold the media paths ImageImport records while that
        /// drawing is written.
        /// </summary>
        private Dictionary<string, List<string>> _contentMapping;
        /// <summary>
        /// Maps img.GetHashCode() to the media path already stored, so ImageImport adds an image to
        /// the archive once and returns the stored path when the same key comes back.
        /// </summary>
        private Dictionary<int, string> _imageMapping;
        /// <summary>
        /// Archive being written. WritePackage sets it; ImageImport adds media through it and
        /// ConvertRelationType reads its entry list.
        /// </summary>
        private ZipArchive _zipFile;
		private Workbook _xls;
        /// <summary>
        /// Current owner key for _contentMapping and, inside the sheet loop, the base name (sheetN,
        /// drawingN or vmlDrawingN) of the part being written. WritePackage saves it before each
        /// nested part and restores it afterwards, ending at "xl".
        /// </summary>
        private string _currentSheetNumber;
        /// <summary>
        /// Next dxfId handed to a cfRule. It rises by one per rule across all sheets in save order,
        /// the same order in which OutputXlStylesXml lists the dxf entries, so the two stay
        /// aligned.
        /// </summary>
        private int _conditionalFormattingOffset;
        /// <summary>
        /// Backing field for SheetInfos.
        /// </summary>
        private List<SheetLayout> _sheetInfos;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// Creates the maps, registers the rels and xml content types and makes "xl" the current
		/// owner key. SheetInfos starts empty with capacity for one layout per sheet;
		/// WriteWorksheet reads SheetInfos at the sheet's index, so a layout for each sheet has to
		/// be in the list before saving.
		/// </summary>
		public WorkbookWriter(Workbook xls)
		{
            this._imageMapping = new Dictionary<int, string>();
            this._contentMapping = new Dictionary<string, List<string>>();
            this._contentTypes = new Dictionary<string, string>();
            // Every package has rels and xml parts, so their Default entries are registered before
            // any part is written.
            this._contentTypes.Add("rels", "application/vnd.openxmlformats-package.relationships+xml");
            this._contentTypes.Add("xml", "application/xml");

			this._xls = xls;
            this._currentSheetNumber = "xl";
            this._contentMapping.Add(this._currentSheetNumber, new List<string>());
            // The list has room for every sheet but holds no layouts yet.
            this.SheetInfos = new List<SheetLayout>(xls.Sheets.Count);
		}
		#endregion

        #region プロパティ
        /// <summary>
        /// Per-sheet layouts (used bounds, row spans and page breaks) indexed like Sheets. The
        /// setter is private but the list itself is mutable, so entries are added through the
        /// getter.
        /// </summary>
        internal List<SheetLayout> SheetInfos
        {
            get
            {
                return this._sheetInfos;
            }
            private set
            {
                this._sheetInfos = value;
            }
        }
        #endregion
		#region パブリック メソッド

        /// <summary>
        /// Writes the package to a file. The using block disposes the archive after WritePackage
        /// returns, and also when it throws.
        /// </summary>
        public void SaveToFile(string filename)
        {
            using (ZipArchive zipCompressor = new ZipArchive(filename, true))
            {
                WritePackage(zipCompressor);
            }
        }
        /// <summary>
        /// Writes the package into a stream the caller supplies. Unlike SaveToFile, the archive is
        /// not disposed here.
        /// </summary>
        public void SaveToStream(Stream stream)
        {
            ZipArchive zipCompressor = new ZipArchive(stream, true);
            WritePackage(zipCompressor);
        }
        /// <summary>
        /// Writes every part in a fixed order: package rels, document properties, workbook and
        /// theme, then for each sheet its worksheet, drawing, comment VML, header/footer VML,
        /// comments and sheet rels, then styles, shared strings, workbook rels and content types.
        /// Every rels file and the content types part call ConvertRelationType, which searches
        /// entries already in the archive, so a part has to be added before any file that relates
        /// to it.
        /// </summary>
        public void WritePackage(ZipArchive zipCompressor)
        {
            // check that there is at least one sheet in the book:
            if (this._xls.Sheets.Count == 0)
                Workbook.ThrowError(Strings.CannotSaveEmptyBook, true);

            // hasCalcChain is never set in this method, so no calcChain relationship is written;
            // hasSharedStrings becomes true only when the shared string part is added.
            bool hasSharedStrings = false, hasCalcChain = false;

            // Stored so ImageImport and ConvertRelationType can reach the archive through the
            // field.
            this._zipFile = zipCompressor;

			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Outputting _rels/.rels
				using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
				{
					this.OutputPackageRelsXml(xmlWriter);
					xmlWriter.Flush();
                    // XmlWriter.Create on a stream uses UTF-8 with a byte order mark by default;
                    // moving to position 3 skips those three bytes, so each entry starts at the
                    // XML declaration. Every part below repeats this step before Entries.Add.
                    memoryStream.Position = 3;
                    zipCompressor.Entries.Add(memoryStream, "_rels/.rels");
				}
			}

			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Outputting docProps/app.xml
				using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
				{
					this.OutputDocPropsAppXml(xmlWriter);
                    xmlWriter.Flush();
                    memoryStream.Position = 3;
                    zipCompressor.Entries.Add(memoryStream, "docProps/app.xml");
				}
			}

			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Outputting docProps/core.xml
                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
				{
					this.OutputDocPropsCoreXml(xmlWriter);
                    xmlWriter.Flush();
                    memoryStream.Position = 3;
                    zipCompressor.Entries.Add(memoryStream, "docProps/core.xml");
				}
			}

			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Outputting xl/workbook.xml
                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
				{
					this.OutputWorkbookXml(xmlWriter);
                    xmlWriter.Flush();
                    memoryStream.Position = 3;
                    zipCompressor.Entries.Add(memoryStream, "xl/workbook.xml");
				}
			}

			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Outputting xl/theme/theme1.xml
                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
				{
					this.OutputXlThemeThemeXml(xmlWriter);
                    xmlWriter.Flush();
                    memoryStream.Position = 3;
                    zipCompressor.Entries.Add(memoryStream, "xl/theme/theme1.xml");
				}
			}

			// Worksheets
            using (TempFileScope manager = new TempFileScope(this._xls))
            {
                // One pass per sheet. currentRelationNumber keeps the owner key ("xl") while
                // _currentSheetNumber becomes "sheetN" for naming, e.g. n = 0 gives
                // xl/worksheets/sheet1.xml and, when needed, xl/worksheets/_rels/sheet1.xml.rels.
                for (int n = 0; n < this._xls.Sheets.Count; n++)
                {
                    string currentRelationNumber = this._currentSheetNumber;
                    this._currentSheetNumber = "sheet" + (n + 1).ToString();
                    Worksheet sheet = this._xls.Sheets.GetSheet(n);
                    CellLinkList sheetHyperlinkTable;
                    // CreateTempStream returns a temp-file stream or a memory stream depending on
                    // the workbook. Each stream is disposed right after Entries.Add returns,
                    // inside its using block.
                    using (Stream stream = manager.CreateTempStream())
                    {
                        using (XmlWriter xmlWriter = XmlWriter.Create(stream))
                        {
                            // WriteWorksheet returns the sheet's external hyperlinks, which take
                            // the first rIds of the sheet. The drawing, VML and comments targets
                            // appended below take the following rIds in the same order
                            // WriteWorksheet numbered its drawing elements.
                            sheetHyperlinkTable = this.WriteWorksheet(xmlWriter, sheet);
                            xmlWriter.Flush();
                            stream.Position = 3;
                            // Recorded in the owner list so [Content_Types].xml gets an Override
                            // for this worksheet.
                            this._contentMapping[currentRelationNumber].Add("worksheets/" + this._currentSheetNumber + ".xml");
                            zipCompressor.Entries.Add(stream, "xl/worksheets/" + this._currentSheetNumber + ".xml");
                        }
                    }
                    // Sheets with objects in Protection get a DrawingML part; WriteDrawing walks
                    // the same collection.
                    if (sheet.Protection.Count > 0)
                    {
                        string currentSheetNumber = this._currentSheetNumber;
                        // Drawing names are numbered across the package by counting keys that
                        // start with "drawing". StartsWith is case-sensitive, so "vmlDrawing" keys
                        // are not counted; after one sheet with a drawing the next one gets
                        // drawing2.
                        this._currentSheetNumber = "drawing" + (this.GetNumberOfItemsInMapping("drawing") + 1).ToString();
                        // The new key receives the media paths ImageImport records while this
                        // drawing is written.
                        this._contentMapping.Add(this._currentSheetNumber, new List<string>());
                        // Targets in a sheet rels file are relative to xl/worksheets/, hence the
                        // ../drawings/ prefix.
                        sheetHyperlinkTable.Add(new CellLink(string.Format("../drawings/{0}.xml", this._currentSheetNumber)));
                        CellLinkList sheetShapesHyperlinkTable;
                        using (Stream stream = manager.CreateTempStream())
                        {
                            using (XmlWriter xmlWriter = XmlWriter.Create(stream))
                            {
                                sheetShapesHyperlinkTable = this.WriteDrawing(xmlWriter, sheet);
                                xmlWriter.Flush();
                                stream.Position = 3;
                                // The drawing name goes into the "xl" list, not into its own key,
                                // so it gets an Override entry.
                                this._contentMapping[currentRelationNumber].Add("drawings/" + this._currentSheetNumber + ".xml");
                                zipCompressor.Entries.Add(stream, "xl/drawings/" + this._currentSheetNumber + ".xml");
                            }
                        }
                        // Each picture adds an image target, so this rels file is written whenever
                        // the drawing held at least one picture.
                        if (sheetShapesHyperlinkTable != null && sheetShapesHyperlinkTable.Count > 0)
                        {
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                // Outputting xl/drawings/_rels/drawingN.xml.rels

                                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
                                {
                                    this.WriteDrawingRelationships(xmlWriter, sheetShapesHyperlinkTable);
                                    xmlWriter.Flush();
                                    memoryStream.Position = 3;
                                    zipCompressor.Entries.Add(memoryStream, "xl/drawings/_rels/" + this._currentSheetNumber + ".xml.rels");
                                }
                            }
                        }
                        // Restores "sheetN" so the sheet rels file below is named for the sheet.
                        this._currentSheetNumber = currentSheetNumber;
                    }

                    // if this sheet has comments, save them:
                    if (sheet.Shapes.Count > 0)
                    {
                        string currentSheetNumber = this._currentSheetNumber;
                        // Comment VML takes the next vmlDrawing number; the header/footer VML
                        // below draws from the same numbering, so a sheet with both uses two
                        // consecutive numbers.
                        this._currentSheetNumber = "vmlDrawing" + (this.GetNumberOfItemsInMapping("vmlDrawing") + 1).ToString();
                        this._contentMapping.Add(this._currentSheetNumber, new List<string>());
                        sheetHyperlinkTable.Add(new CellLink(string.Format("../drawings/{0}.vml", this._currentSheetNumber)));
                        CellLinkList sheetShapesHyperlinkTable;
                        // The vml extension is registered once as a Default content type. VML
                        // parts get no Override because they are not added to the "xl" list.
                        if (!this._contentTypes.ContainsKey("vml"))
                            this._contentTypes.Add("vml", "application/vnd.openxmlformats-officedocument.vmlDrawing");
                        using (Stream stream = manager.CreateTempStream())
                        {
                            using (XmlWriter xmlWriter = XmlWriter.Create(stream))
                            {
                                // true selects the comment form of the VML part; header and footer
                                // pictures are written only by the call with false.
                                sheetShapesHyperlinkTable = this.WriteVmlDrawing(xmlWriter, sheet, true);
                                xmlWriter.Flush();
                                stream.Position = 3;
                                zipCompressor.Entries.Add(stream, "xl/drawings/" + this._currentSheetNumber + ".vml");
                            }
                        }
                        if (sheetShapesHyperlinkTable != null && sheetShapesHyperlinkTable.Count > 0)
                        {
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                // Outputting xl/drawings/_rels/vmlDrawingN.vml.rels

                                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
                                {
                                    this.WriteDrawingRelationships(xmlWriter, sheetShapesHyperlinkTable);
                                    xmlWriter.Flush();
                                    memoryStream.Position = 3;
                                    zipCompressor.Entries.Add(memoryStream, "xl/drawings/_rels/" + this._currentSheetNumber + ".vml.rels");
                                }
                            }
                        }
                        this._currentSheetNumber = currentSheetNumber;
                    }

                    // if this sheet has a header/footer image, save it:
                    if (sheet.HasFilters)
                    {
                        string currentSheetNumber = this._currentSheetNumber;
                        this._currentSheetNumber = "vmlDrawing" + (this.GetNumberOfItemsInMapping("vmlDrawing") + 1).ToString();
                        this._contentMapping.Add(this._currentSheetNumber, new List<string>());
                        sheetHyperlinkTable.Add(new CellLink(string.Format("../drawings/{0}.vml", this._currentSheetNumber)));
                        CellLinkList sheetShapesHyperlinkTable;
                        if (!this._contentTypes.ContainsKey("vml"))
                            this._contentTypes.Add("vml", "application/vnd.openxmlformats-officedocument.vmlDrawing");
                        // This part uses a MemoryStream rather than CreateTempStream, so it never
                        // goes to a temp file.
                        using (MemoryStream stream = new MemoryStream())
                        {
                            using (XmlWriter xmlWriter = XmlWriter.Create(stream))
                            {
                                sheetShapesHyperlinkTable = this.WriteVmlDrawing(xmlWriter, sheet, false);
                                xmlWriter.Flush();
                                stream.Position = 3;
                                zipCompressor.Entries.Add(stream, "xl/drawings/" + this._currentSheetNumber + ".vml");
                            }
                        }
                        if (sheetShapesHyperlinkTable != null && sheetShapesHyperlinkTable.Count > 0)
                        {
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                // Outputting xl/drawings/_rels/vmlDrawingN.vml.rels

                                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
                                {
                                    this.WriteDrawingRelationships(xmlWriter, sheetShapesHyperlinkTable);
                                    xmlWriter.Flush();
                                    memoryStream.Position = 3;
                                    zipCompressor.Entries.Add(memoryStream, "xl/drawings/_rels/" + this._currentSheetNumber + ".vml.rels");
                                }
                            }
                        }
                        this._currentSheetNumber = currentSheetNumber;
                    }

                    // The comments part is named by sheet position rather than a running count,
                    // e.g. the third sheet writes xl/comments3.xml. It is added after the VML
                    // parts, so its relationship comes after the legacyDrawing ones.
                    if (sheet.Shapes.Count > 0)
                    {
                        string commentsName = "comments" + (n + 1).ToString();
                        this._contentMapping[currentRelationNumber].Add(commentsName + ".xml");

                        // The target is relative to xl/worksheets/, so "../comments3.xml" resolves
                        // to xl/comments3.xml.
                        sheetHyperlinkTable.Add(new CellLink(string.Format("../{0}.xml", commentsName)));
                        using (Stream stream = manager.CreateTempStream())
                        {
                            using (XmlWriter xmlWriter = XmlWriter.Create(stream))
                            {
                                this.WriteComments(xmlWriter, sheet);
                                xmlWriter.Flush();
                                stream.Position = 3;
                                zipCompressor.Entries.Add(stream, "xl/" + commentsName + ".xml");
                            }
                        }
                    }

                    // No rels file is written for a sheet with no external links and no attached
                    // parts.
                    if (sheetHyperlinkTable != null && sheetHyperlinkTable.Count > 0)
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            // Outputting xl/worksheets/_rels/sheetN.xml.rels

                            using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
                            {
                                this.WriteSheetRelationships(xmlWriter, sheetHyperlinkTable);
                                xmlWriter.Flush();
                                memoryStream.Position = 3;
                                zipCompressor.Entries.Add(memoryStream, "xl/worksheets/_rels/" + this._currentSheetNumber + ".xml.rels");
                            }
                        }
                    }
                    // Restores the owner key to "xl" for the next sheet and for the parts after
                    // the loop.
                    this._currentSheetNumber = currentRelationNumber;
                }
            }

			// Styles are written after every worksheet, but the dxf list is rebuilt by walking the
			// sheets in the same order, so the dxfIds numbered during the worksheets line up with
			// it.
			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Outputting xl/styles.xml
				using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
				{
					this.OutputXlStylesXml(xmlWriter);
					xmlWriter.Flush();
                    memoryStream.Position = 3;
                    zipCompressor.Entries.Add(memoryStream, "xl/styles.xml");
				}
			}
            // The shared string part and its relationship are left out when the table holds no
            // strings.
            if (this._xls.SharedStrings.UniqueCount > 0)
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Outputting xl/sharedStrings.xml
                    using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
                    {
                        this.OutputXlSharedStringsXml(xmlWriter);
                        xmlWriter.Flush();
                        memoryStream.Position = 3;
                        // _currentSheetNumber is back to "xl" here, so sharedStrings.xml is
                        // recorded for an Override entry.
                        this._contentMapping[this._currentSheetNumber].Add("sharedStrings.xml");
                        zipCompressor.Entries.Add(memoryStream, "xl/sharedStrings.xml");
                        hasSharedStrings = true;
                    }
                }
            }

			using (MemoryStream memoryStream = new MemoryStream())
			{
				// Outputting xl/_rels/workbook.xml.rels
				using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
				{
                    // Written after the shared string step because that flag decides whether the
                    // sharedStrings relationship is included.
                    this.OutputXlWorkbookReleRelXml(xmlWriter, hasCalcChain, hasSharedStrings);
                    xmlWriter.Flush();
                    memoryStream.Position = 3;
                    zipCompressor.Entries.Add(memoryStream, "xl/_rels/workbook.xml.rels");
				}
			}

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Outputting [Content_Types].xml
                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream))
                {
                    // Written last: it needs the full entry list of the archive for
                    // ConvertRelationType and every extension gathered in _contentTypes.
                    this.OutputContentTypesXml(xmlWriter);
                    xmlWriter.Flush();
                    memoryStream.Position = 3;
                    zipCompressor.Entries.Add(memoryStream, "[Content_Types].xml");
                }
            }
        }

		/// <summary>
		/// Two formats share a font entry when their font colors match and either both have no Font
		/// or their cellFont values are Equal. A format with a font never matches one without.
		/// </summary>
		private static bool IsFontEqual(SellaRex2 target1, SellaRex2 target2)
		{
			if (target1.FontColor != target2.FontColor) return false;
            if (target1.Font == null && target2.Font == null) return true;
            else if (target1.Font != null && target2.Font != null && target1.cellFont.Equals(target2.cellFont)) return true;
            else return false;
		}

		/// <summary>
		/// Fills are equal when pattern, background color and foreground color all match.
		/// OutputXlStylesXml uses this both to deduplicate the fill list and to find a format's
		/// fillId.
		/// </summary>
		private static bool IsFillEqual(SellaRex2 target1, SellaRex2 target2)
		{
            if (target1.FillPattern == target2.FillPattern
                && target1.BackColor == target2.BackColor
                && target1.ForeColor == target2.ForeColor)
                return true;
            else
                return false;
		}

		/// <summary>
		/// Borders compare all four sides and the diagonal, style and color each, plus the diagonal
		/// direction. Used to deduplicate the border list and to find a format's borderId.
		/// </summary>
		private static bool IsBorderEqual(SellaRex2 target1, SellaRex2 target2)
		{
            if (target1.LeftBorderStyle == target2.LeftBorderStyle
                && target1.LeftBorderColor == target2.LeftBorderColor
                && target1.RightBorderStyle == target2.RightBorderStyle
                && target1.RightBorderColor == target2.RightBorderColor
                && target1.TopBorderStyle == target2.TopBorderStyle
                && target1.TopBorderColor == target2.TopBorderColor
                && target1.BottomBorderStyle == target2.BottomBorderStyle
                && target1.BottomBorderColor == target2.BottomBorderColor
                && target1.DiagonalDirection == target2.DiagonalDirection
                && target1.DiagonalBorderStyle == target2.DiagonalBorderStyle
                && target1.DiagonalBorderColor == target2.DiagonalBorderColor)
                return true;
            else
                return false;
		}

		/// <summary>
		/// Maps the horizontal alignment to its SpreadsheetML attribute value; unlisted values fall
		/// back to "none". Callers write it only for alignments other than None and 0.
		/// </summary>
		private static string AlignmentToString(HorizontalAlignment2 target)
		{
            switch (target)
            {
                case HorizontalAlignment2.None:
                    return "none";
                case HorizontalAlignment2.Left:
                    return "left";
                case HorizontalAlignment2.Right:
                    return "right";
                case HorizontalAlignment2.Center:
                    return "center";
                case HorizontalAlignment2.Justify:
                    return "justify";
                case HorizontalAlignment2.Fill:
                    return "fill";
                case HorizontalAlignment2.General:
                    return "general";
                case HorizontalAlignment2.CenterContinuous:
                    return "centerContinuous";
                case HorizontalAlignment2.Distributed:
                    return "distributed";
                default:
                    return "none";
            }
		}

		/// <summary>
		/// Maps the vertical alignment to its attribute value; values outside the listed cases
		/// become "none".
		/// </summary>
		private static string AlignmentToString(VerticalAlignment2 target)
		{
			switch (target)
			{
				case VerticalAlignment2.None:
					return "none";
				case VerticalAlignment2.Top:
					return "top";
				case VerticalAlignment2.Bottom:
					return "bottom";
				case VerticalAlignment2.Center:
					return "center";
				case VerticalAlignment2.Justify:
					return "justify";
				default:
					return "none";
			}
		}

		/// <summary>
		/// Maps the fill pattern to its patternType value, e.g. Gray125 gives "gray125"; unlisted
		/// values fall back to "none".
		/// </summary>
		private static string PatternToString(FillPattern target)
		{
			switch (target)
			{
				case FillPattern.None:
					return "none";
				case FillPattern.Solid:
					return "solid";
				case FillPattern.MediumGray:
					return "mediumGray";
				case FillPattern.DarkGray:
					return "darkGray";
				case FillPattern.LightGray:
					return "lightGray";
				case FillPattern.DarkHorizontal:
					return "darkHorizontal";
				case FillPattern.DarkVertical:
					return "darkVertical";
				case FillPattern.DarkDown:
					return "darkDown";
				case FillPattern.DarkUp:
					return "darkUp";
				case FillPattern.DarkGrid:
					return "darkGrid";
				case FillPattern.DarkTrellis:
					return "darkTrellis";
				case FillPattern.LightHorizontal:
					return "lightHorizontal";
				case FillPattern.LightVertical:
					return "lightVertical";
				case FillPattern.LightDown:
					return "lightDown";
				case FillPattern.LightUp:
					return "lightUp";
				case FillPattern.LightGrid:
					return "lightGrid";
				case FillPattern.LightTrellis:
					return "lightTrellis";
				case FillPattern.Gray0625:
					return "gray0625";
				case FillPattern.Gray125:
					return "gray125";
				default:
					return "none";
			}
		}

		/// <summary>
		/// Maps the border style to its attribute value; unlisted values fall back to "none". The
		/// style writers test for 0 before calling, so none is never written by them.
		/// </summary>
		private static string BorderStyleToString(BorderStyle2 target)
		{
			switch (target)
			{
				case BorderStyle2.None:
					return "none";
				case BorderStyle2.Thin:
					return "thin";
				case BorderStyle2.Medium:
					return "medium";
				case BorderStyle2.Dashed:
					return "dashed";
				case BorderStyle2.Dotted:
					return "dotted";
				case BorderStyle2.Thick:
					return "thick";
				case BorderStyle2.Double:
					return "double";
				case BorderStyle2.Hair:
					return "hair";
				case BorderStyle2.MediumDashed:
					return "mediumDashed";
				case BorderStyle2.DashDot:
					return "dashDot";
				case BorderStyle2.MediumDashDot:
					return "mediumDashDot";
				case BorderStyle2.DashDotDot:
					return "dashDotDot";
				case BorderStyle2.MediumDashDotDot:
					return "mediumDashDotDot";
				case BorderStyle2.SlantDashDot:
					return "slantDashDot";
				default:
					return "none";
			}
		}

		/// <summary>
		/// Turns a line style into the DrawingML cmpd value, e.g. Double gives "dbl" and Triple
		/// "tri"; unlisted values give an empty string. WriteDrawing calls it only when LineStyle
		/// is not 0.
		/// </summary>
		private static string TypeOfAdornmentToString(UnderlineStyle target)
		{
			switch (target)
			{
				case UnderlineStyle.Single:
					return "sng";
				case UnderlineStyle.Double:
					return "dbl";
				case UnderlineStyle.ThickThin:
					return "thickThin";
				case UnderlineStyle.ThinThick:
					return "thinThick";
				case UnderlineStyle.Triple:
					return "tri";
				default:
					return "";
			}
		}

		/// <summary>
		/// Maps the dash style to DrawingML prstDash values; the long dash members map to names
		/// with the lg prefix. Unlisted values give an empty string.
		/// </summary>
		private static string XmlLineDashToString(DashStyle2 target)
		{
			switch (target)
			{
				case DashStyle2.Solid:
					return "solid";
				case DashStyle2.SysDash:
					return "sysDash";
				case DashStyle2.SysDot:
					return "sysDot";
				case DashStyle2.SysDashDot:
					return "sysDashDot";
				case DashStyle2.SysDashDotDot:
					return "sysDashDotDot";
				case DashStyle2.Dot:
					return "dot";
				case DashStyle2.Dash:
					return "dash";
				case DashStyle2.LongDash:
					return "lgDash";
				case DashStyle2.DashDot:
					return "dashDot";
				case DashStyle2.LongDashDot:
					return "lgDashDot";
				case DashStyle2.LongDashDotDot:
					return "lgDashDotDot";
				default:
					return "";
			}
		}
		#endregion

		#region プライベート メソッド
		/// <summary>
		/// Percent-encodes spaces in relationship targets unless the target starts with '#', e.g.
		/// "../my file.xml" becomes "../my%20file.xml" while "#Data!A1" is kept. Only spaces are
		/// encoded. The first character is read without a length check, so the url has to be
		/// non-empty.
		/// </summary>
		private string HexEncodeUrl(string url)
		{
            StringBuilder sb = new StringBuilder(url);
			if (sb[0] != '#')
			{
				sb.Replace(" ", "%20");
			}

			return sb.ToString();
		}

        /// <summary>
        /// Counts owner keys beginning with prefix. WritePackage adds one key per drawing part, so
        /// the count plus one gives the next free part number.
        /// </summary>
        private int GetNumberOfItemsInMapping(string prefix)
        {
            int count = 0;
            foreach (string key in this._contentMapping.Keys)
            {
                if (key.StartsWith(prefix))
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Derives the relationship type suffix from a target. Leading "../" segments are stripped
        /// (backslashes turned into slashes first) and the rest is matched against the end of every
        /// archive entry name; with no match the target is an external "hyperlink". With a match
        /// the type is the last path segment up to its first digit or dot: "worksheets/sheet1.xml"
        /// gives "sheet", "../drawings/vmlDrawing1.vml" gives "vmlDrawing", "sharedStrings.xml"
        /// gives "sharedStrings".
        /// </summary>
        private string ConvertRelationType(string URI)
        {
            string otherPartName = URI;

            if (URI.StartsWith("../") || URI.StartsWith("..\\"))
            {
                otherPartName = otherPartName.Replace('\\', '/');
                while (otherPartName.StartsWith("../"))
                {
                    otherPartName = otherPartName.Substring(3);
                }
            }
            bool foundPartname = false;
            // Only entries already added can match, which is why every rels file and the content
            // types part are written after their targets.
            foreach (ZipEntry otherItem in this._zipFile.Entries)
            {
                if (otherItem.FileName.EndsWith(otherPartName))
                {
                    foundPartname = true;
                    break;
                }
            }
            if (foundPartname)
            {
                StringBuilder type = new StringBuilder();
                // A '.', '/' or '\' met with nothing collected clears the builder, so only the
                // final segment survives; a digit, or a dot after some collected characters, ends
                // the scan. "../media/image3.png" gives "image".
                foreach (char ch in URI)
                {
                    if (char.IsDigit(ch) || (ch == '.' && type.Length > 0))
                        break;
                    if (ch == '.' || ch == '/' || ch == '\\')
                    {
                        type.Remove(0, type.Length);
                    }
                    else
                    {
                        type.Append(ch);
                    }
                }
                return type.ToString();
            }
            return "hyperlink";
        }

		/// <summary>
		/// Formats the time as UTC with the invariant "u" pattern, yyyy-MM-dd HH:mm:ssZ, and
		/// replaces the space with 'T', giving the W3CDTF form yyyy-MM-ddTHH:mm:ssZ that the
		/// dcterms elements declare.
		/// </summary>
		private static String XmlConvertToDateTime(DateTime value)
		{
			StringBuilder sb = new StringBuilder(value.ToUniversalTime().ToString("u"));
			sb.Replace(' ', 'T');
			return sb.ToString();
		}

		/// <summary>
		/// Builds an A1 reference from a zero-based row and column. Letters use bijective base 26:
		/// each pass takes column % 26 as a letter (0 is 'A'), divides by 26 and subtracts one
		/// before the next letter. For (0, 27): 27 % 26 = 1 gives 'B', 27 / 26 = 1, minus one is 0,
		/// giving 'A' in front, so the result is "AB1".
		/// </summary>
		private static string AlphaEncodeColumn(int row, int column)
		{
			StringBuilder result = new StringBuilder();
			int number = column;
			while (true)
			{
				char character = (char)((number % 26) + 65);
				result.Insert(0, new string(character, 1));
				number /= 26;
				if (number == 0) break;
				// The decrement makes the leading letters one-based, so column 26 becomes "AA"
				// rather than "BA".
				number--;
			}
			// Rows are zero-based, so row 0 prints as 1.
			result.Append(row + 1);
			return result.ToString();
		}

        /// <summary>
        /// True when the target has exactly one '!' and the text before it names a sheet in the
        /// book, e.g. "Data!B2" when a sheet named Data exists. Such targets become in-document
        /// locations instead of relationships.
        /// </summary>
        private static bool IsReferenceToOtherSheet(string target, Workbook book)
        {
            string[] splittedName = target.Split(new char[] { '!' });
            if (splittedName.Length == 2 && book.Sheets.Contains(splittedName[0]))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Built-in names (IsFormula) become "_xlnm." followed by the built-in name for BuiltInId.
        /// Other names are copied with characters below 0x20 replaced by "\x" and two hex digits,
        /// and spaces and non-breaking spaces turned into '_', e.g. "My Range" becomes "My_Range"
        /// and a tab becomes "\x09".
        /// </summary>
        private static string DefinedNameToString(NamedRange target)
        {
            if (target.IsFormula)
            {
                return string.Format("_xlnm.{0}", NamedRange.BuiltInName((int)target.BuiltInId));
            }
            else
            {
                int i = 0;
                StringBuilder sb = new StringBuilder(target.Name);
                for (; i < sb.Length; i++)
                {
                    if (sb[i] < 0x20)
                    {
                        int code = sb[i];
                        // The escape text is inserted in place; its characters are all 0x20 or
                        // above, so the loop passes over them without further changes.
                        sb.Remove(i, 1);
                        sb.Insert(i, string.Format("\\x{0}", code.ToString("X2")));
                    }
                    else if (sb[i] == ' ' || sb[i] == 0xa0)
                        sb[i] = '_';
                }
                return sb.ToString();
            }
        }
		#endregion
		#region Output XML Files
		/// <summary>
		/// Outputs _rels/.rels.
		/// </summary>
		private void OutputPackageRelsXml(XmlWriter xmlWriter)
		{
			// WriteStartDocument(true) writes standalone="yes"; the raw newline puts the root
			// element on its own line. Every part writer in this class starts the same way.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			// Relationships
			xmlWriter.WriteStartElement(string.Empty, "Relationships", PackageRelsNamespace);
			// The element was started in this namespace, so the explicit default xmlns attribute
			// repeats the same value and XmlWriter accepts it.
			xmlWriter.WriteAttributeString("xmlns", PackageRelsNamespace);

            // Each row is a target and its relationship type. Ids count down from the row count,
            // so app.xml gets rId3, core.xml rId2 and workbook.xml rId1.
            string[][] relations = new string[3][] 
            {
                new string[2] {"docProps/app.xml", OfficeRelsNamespace + "/extended-properties"},
                new string[2] {"docProps/core.xml", PackageRelsNamespace + "/metadata/core-properties"},
				new string[2] {"xl/workbook.xml", OfficeRelsNamespace + "/officeDocument"}
			};

            for (int i = 0, n = relations.GetLength(0); i < n; i++)
			{
				// Outputting Relationship
				xmlWriter.WriteStartElement("Relationship");
				xmlWriter.WriteAttributeString("Id", "rId" + (n - i).ToString());
				xmlWriter.WriteAttributeString("Type", relations[i][1]);
				xmlWriter.WriteAttributeString("Target", relations[i][0]);
				xmlWriter.WriteEndElement();
			}
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Outputs docProps/app.xml.
		/// </summary>
		private void OutputDocPropsAppXml(XmlWriter xmlWriter)
		{
			// Writes extended properties: fixed application values, a heading pair that counts
			// worksheets, one title per sheet name, and an application version derived from the
			// executing assembly.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			// Properties
			xmlWriter.WriteStartElement(string.Empty, "Properties", ExtendedPropsNamespace);
			xmlWriter.WriteAttributeString("xmlns", ExtendedPropsNamespace);
			xmlWriter.WriteAttributeString("xmlns", "vt", null, VTypesNamespace);

			// Properties::Application
			xmlWriter.WriteStartElement("Application");
            xmlWriter.WriteString("VelteNor Excel");
			xmlWriter.WriteEndElement();

			// Properties::DocSecurity
			xmlWriter.WriteStartElement("DocSecurity");
			xmlWriter.WriteString("0");
			xmlWriter.WriteEndElement();

			// Properties::ScaleCrop
			xmlWriter.WriteStartElement("ScaleCrop");
			xmlWriter.WriteString("false");
			xmlWriter.WriteEndElement();

			// Properties::HeadingPairs
			xmlWriter.WriteStartElement("HeadingPairs");
			// Properties::HeadingPairs::vector
			xmlWriter.WriteStartElement("vector", VTypesNamespace);
			xmlWriter.WriteAttributeString("size", "2");
			xmlWriter.WriteAttributeString("baseType", "variant");

			// Properties::HeadingPairs::vector::variant
			xmlWriter.WriteStartElement("variant", VTypesNamespace);
			xmlWriter.WriteStartElement("lpstr", VTypesNamespace);
			xmlWriter.WriteString("Worksheets");
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();

			// Properties::HeadingPairs::vector::variant
			xmlWriter.WriteStartElement("variant", VTypesNamespace);
			xmlWriter.WriteStartElement("i4", VTypesNamespace);
			// This count must equal the number of lpstr titles written under TitlesOfParts, one
			// per sheet.
			xmlWriter.WriteString(this._xls.Sheets.Count.ToString());
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();

			// Properties::TitlesOfParts
			xmlWriter.WriteStartElement("TitlesOfParts");
			// Properties::TitlesOfParts::vector
			xmlWriter.WriteStartElement("vector", VTypesNamespace);
			// The vector size must equal the number of lpstr children written below, one per sheet
			// name.
			xmlWriter.WriteAttributeString("size", this._xls.Sheets.Count.ToString());
			xmlWriter.WriteAttributeString("baseType", "lpstr");

			// Properties::TitlesOfParts::vector::lpstr
			foreach (Worksheet idx in this._xls.Sheets)
			{
				xmlWriter.WriteStartElement("lpstr", VTypesNamespace);
                xmlWriter.WriteString(idx.Name);
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();

			// Company
			xmlWriter.WriteStartElement("Company");
            xmlWriter.WriteString("VelteNor");
			xmlWriter.WriteEndElement();

			// LinksUpToDate
			xmlWriter.WriteStartElement("LinksUpToDate");
			xmlWriter.WriteString("false");
			xmlWriter.WriteEndElement();

			// SharedDoc
			xmlWriter.WriteStartElement("SharedDoc");
			xmlWriter.WriteString("false");
			xmlWriter.WriteEndElement();

			// HyperlinksChanged
			xmlWriter.WriteStartElement("HyperlinksChanged");
			xmlWriter.WriteString("false");
			xmlWriter.WriteEndElement();

			// AppVersion
			xmlWriter.WriteStartElement("AppVersion");
			// The assembly version is written as a decimal value such as 2.0000.
			string spassembly = System.Reflection.Assembly.GetExecutingAssembly().FullName;
			string[] arrayVersion = spassembly.Split(',');
			string assemblyVersion = "2.0000";

			if (arrayVersion.Length > 1)
			{
				arrayVersion = arrayVersion[1].Trim().Split('=');
				if (arrayVersion.Length > 1)
				{
					arrayVersion = arrayVersion[1].Trim().Split('.');
					if (arrayVersion.Length > 1)
					{
						// FullName reads "Name, Version=w.x.y.z, ..."; the second comma part is
						// split on '=' and then on '.'. The major number stays before the point
						// and the remaining parts are joined after it, e.g. parts 2, 1, 3, 4 give
						// "2.134", formatted as "2.1340".
						StringBuilder sb = new StringBuilder();
						sb.Append(arrayVersion[0]).Append('.');

						for (int i = 1; i < arrayVersion.Length; i++)
						{
							sb.Append(arrayVersion[i]);
						}

						// Text that Convert.ToDecimal cannot parse leaves the "2.0000" fallback in
						// place.
						try
						{
							decimal dec = Convert.ToDecimal(sb.ToString(), CultureInfo.InvariantCulture);
							assemblyVersion = dec.ToString("0.0000", CultureInfo.InvariantCulture);
						}
						catch { }
					}
				}
			}
			xmlWriter.WriteString(assemblyVersion);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Outputs docProps/core.xml.
		/// </summary>
		private void OutputDocPropsCoreXml(XmlWriter xmlWriter)
		{
			// Writes core properties with the cp, dc, dcterms, dcmitype and xsi prefixes declared
			// on the root element.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			xmlWriter.WriteStartElement("cp", "coreProperties", WorkbookWriter.CorePropsNamespace);
			xmlWriter.WriteAttributeString("xmlns", "cp", null, WorkbookWriter.CorePropsNamespace);
			xmlWriter.WriteAttributeString("xmlns", "dc", null, WorkbookWriter.DublinCoreNamespace);
			xmlWriter.WriteAttributeString("xmlns", "dcterms", null, WorkbookWriter.DublinTermsNamespace);
			xmlWriter.WriteAttributeString("xmlns", "dcmitype", null, WorkbookWriter.DcmiTypeNamespace);
			xmlWriter.WriteAttributeString("xmlns", "xsi", null, WorkbookWriter.XsiNamespace);

			// Creator
			xmlWriter.WriteStartElement("creator", WorkbookWriter.DublinCoreNamespace);
			// Creator and lastModifiedBy both use OwnerName, falling back to a fixed name when it
			// is null or empty.
			xmlWriter.WriteString(string.IsNullOrEmpty(this._xls.OwnerName) ? "ZenraFen" : this._xls.OwnerName);
			xmlWriter.WriteEndElement();

			// LastModifiedBy
			xmlWriter.WriteStartElement("lastModifiedBy", WorkbookWriter.CorePropsNamespace);
			xmlWriter.WriteString(string.IsNullOrEmpty(this._xls.OwnerName) ? "ZenraFen" : this._xls.OwnerName);
			xmlWriter.WriteEndElement();

			// One timestamp is taken so created and modified carry the same value, the time of
			// this save.
			DateTime currentdate = DateTime.Now;
			// Created
			xmlWriter.WriteStartElement("created", WorkbookWriter.DublinTermsNamespace);
			// xsi:type marks the value as W3CDTF, the form XmlConvertToDateTime produces.
			xmlWriter.WriteAttributeString("xsi", "type", WorkbookWriter.XsiNamespace, "dcterms:W3CDTF");
			xmlWriter.WriteString(XmlConvertToDateTime(currentdate));
			xmlWriter.WriteEndElement();

			// Modified
			xmlWriter.WriteStartElement("modified", WorkbookWriter.DublinTermsNamespace);
			xmlWriter.WriteAttributeString("xsi", "type", WorkbookWriter.XsiNamespace, "dcterms:W3CDTF");
			xmlWriter.WriteString(XmlConvertToDateTime(currentdate));
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Adds an image to xl/media and returns its path relative to xl/drawings. A key seen
		/// before returns the stored path without writing again. New images are named by order,
		/// e.g. the third distinct PNG becomes media/image3.png with "image/png" registered as the
		/// Default type for its extension. The path is also recorded under the current owner key,
		/// which WritePackage sets to the drawing being written.
		/// </summary>
		private string ImageImport(Image img, ImageFormat raw)
		{
            if (this._imageMapping.ContainsKey(img.GetHashCode()))
                return this._imageMapping[img.GetHashCode()];
            string ext = GetImageExtension(img);
            if (!this._contentTypes.ContainsKey(ext))
                this._contentTypes.Add(ext, "image/" + ext);
            // Numbered from the number of images already stored, so names stay unique across the
            // whole package.
            string destName = string.Format("media/image{0}.{1}", 1 + this._imageMapping.Count, ext);
            this._contentMapping[this._currentSheetNumber].Add("../" + destName);
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] content = ImageToBytes(img, raw);
                ms.Write(content, 0, content.Length);
                // Rewinds after writing so the archive reads the image from its first byte.
                ms.Position = 0;
                this._zipFile.Entries.Add(ms, "xl/" + destName);
            }
            this._imageMapping.Add(img.GetHashCode(), "../" + destName);
			return "../" + destName;
		}
			
		/// <summary>
		/// Output [Content_Types].xml.
		/// </summary>
		private void OutputContentTypesXml(XmlWriter xmlWriter)
		{
			// Writes fixed Overrides for theme, styles, workbook, app.xml and core.xml, a Default
			// for each extension in _contentTypes, and an Override for each part name in the "xl"
			// list, typed through ConvertRelationType.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			xmlWriter.WriteStartElement(string.Empty, "Types", ContentTypesNamespace);
			xmlWriter.WriteAttributeString("xmlns", ContentTypesNamespace);		

			xmlWriter.WriteStartElement("Override");
            xmlWriter.WriteAttributeString("PartName", "/xl/theme/theme1.xml");
            xmlWriter.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.theme+xml");
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("Override");
            xmlWriter.WriteAttributeString("PartName", "/xl/styles.xml");
            xmlWriter.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml");
			xmlWriter.WriteEndElement();

            // A Default covers a whole extension, so VML and media parts need no Override of their
            // own.
            foreach (string key in this._contentTypes.Keys)
			{
				xmlWriter.WriteStartElement("Default");
				xmlWriter.WriteAttributeString("Extension", key);
                xmlWriter.WriteAttributeString("ContentType", this._contentTypes[key]);
				xmlWriter.WriteEndElement();
			}
            // A template save changes the workbook main part to the template content type; every
            // other format uses the sheet type.
            string workbookType = this._xls.SaveFormat == ExcelFileFormat.Template ? "template" : "sheet";
            xmlWriter.WriteStartElement("Override");
            xmlWriter.WriteAttributeString("PartName", "/xl/workbook.xml");
            xmlWriter.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml." + workbookType + ".main+xml");
            xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("Override");
            xmlWriter.WriteAttributeString("PartName", "/docProps/app.xml");
            xmlWriter.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.extended-properties+xml");
			xmlWriter.WriteEndElement();

            // _currentSheetNumber is "xl" when this runs, so the list holds names relative to xl/,
            // such as worksheets/sheet1.xml, drawings/drawing1.xml, comments1.xml and
            // sharedStrings.xml.
            foreach (string file in this._contentMapping[this._currentSheetNumber])
			{
				string type = ConvertRelationType(file);
                // External hyperlinks and images are skipped; images are covered by their
                // extension Default.
                if (!type.StartsWith("hyperlink") && !type.Equals("image"))
				{
					// ConvertRelationType returns "sheet" for worksheets, but the content type
					// name uses "worksheet".
					if (type.Equals("sheet"))
						type = "worksheet";
					xmlWriter.WriteStartElement("Override");
                    xmlWriter.WriteAttributeString("PartName", "/" + this._currentSheetNumber + "/" + file);
                    // Drawings take the officedocument.drawing+xml type outside the spreadsheetml
                    // family; other parts go inside it, e.g. "comments" yields
                    // ...spreadsheetml.comments+xml.
                    if (type.Equals("drawing"))
                    {
                        xmlWriter.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument." + type + "+xml");
                    }
                    else
                    {
                        xmlWriter.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml." + type + "+xml");
                    }
					xmlWriter.WriteEndElement();
				}
			}

			xmlWriter.WriteStartElement("Override");
            xmlWriter.WriteAttributeString("PartName", "/docProps/core.xml");
            xmlWriter.WriteAttributeString("ContentType", "application/vnd.openxmlformats-package.core-properties+xml");
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

        /// <summary>
        /// Output xl/theme/theme1.xml.
        /// </summary>
        private void OutputXlThemeThemeXml(XmlWriter xmlWriter)
        {
            // Writes a theme whose color scheme comes from the workbook's "Office" palette and
            // whose fonts, fills, lines and effects come from constant tables in this method.
            xmlWriter.WriteStartDocument(true);
            xmlWriter.WriteRaw(Environment.NewLine);

            xmlWriter.WriteStartElement("a", "theme", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("xmlns", "a", null, DrawingMlNamespace);
            xmlWriter.WriteAttributeString("name", "Office Theme");

            // Themes.ThemeElements
            xmlWriter.WriteStartElement("themeElements", DrawingMlNamespace);

            // Color palette
            Color[] colorPalette = this._xls.GetPalette("Office");

            // Themes.ThemeElements.ClrScheme
            xmlWriter.WriteStartElement("clrScheme", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("name", "Office");
            // Themes.ThememElements.ClrScheme.dk1
            xmlWriter.WriteStartElement("dk1", DrawingMlNamespace);
            xmlWriter.WriteStartElement("sysClr", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("val", "windowText");
            // The palette needs at least twelve entries: 1 and 0 are the dark and light window
            // colors, 3 and 2 are dk2 and lt2, 4 to 9 the six accents, 10 and 11 the hyperlink and
            // followed hyperlink colors.
            xmlWriter.WriteAttributeString("lastClr", SellaRex2.ToArgbHex(colorPalette[1]).Substring(2));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            // Themes.ThememElements.ClrScheme.lt1
            xmlWriter.WriteStartElement("lt1", DrawingMlNamespace);
            xmlWriter.WriteStartElement("sysClr", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("val", "window");
            // Substring(2) keeps only the characters after the first two of the ARGB hex text, the
            // RGB part that lastClr and srgbClr take.
            xmlWriter.WriteAttributeString("lastClr", SellaRex2.ToArgbHex(colorPalette[0]).Substring(2));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            // Themes.ThememElements.ClrScheme.dk2
            xmlWriter.WriteStartElement("dk2", DrawingMlNamespace);
            xmlWriter.WriteStartElement("srgbClr", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("val", SellaRex2.ToArgbHex(colorPalette[3]).Substring(2));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            // Themes.ThememElements.ClrScheme.lt2
            xmlWriter.WriteStartElement("lt2", DrawingMlNamespace);
            xmlWriter.WriteStartElement("srgbClr", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("val", SellaRex2.ToArgbHex(colorPalette[2]).Substring(2));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            // Themes.ThememElements.ClrScheme.accents
            for (int i = 1; i <= 6; i++)
            {
                xmlWriter.WriteStartElement("accent" + i.ToString(), DrawingMlNamespace);
                xmlWriter.WriteStartElement("srgbClr", DrawingMlNamespace);
                // accent1 to accent6 read palette entries 4 to 9 through i + 3.
                xmlWriter.WriteAttributeString("val", SellaRex2.ToArgbHex(colorPalette[i + 3]).Substring(2));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            // Themes.ThemeElements.ClrScheme.hlink
            xmlWriter.WriteStartElement("hlink", DrawingMlNamespace);
            xmlWriter.WriteStartElement("srgbClr", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("val", SellaRex2.ToArgbHex(colorPalette[10]).Substring(2));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            // Themes.ThemeElements.ClrScheme.folHlink
            xmlWriter.WriteStartElement("folHlink", DrawingMlNamespace);
            xmlWriter.WriteStartElement("srgbClr", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("val", SellaRex2.ToArgbHex(colorPalette[11]).Substring(2));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            // Themes.ThemeElements.FontScheme
            xmlWriter.WriteStartElement("fontScheme", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("name", "Office");

            // Font style
            string[,] fontPair = new string[,] {
                {"Grek", string.Empty, string.Empty},
                {"Cyrl", string.Empty, string.Empty},
                {"Jpan", "ＭＳ Ｐゴシック", string.Empty},
                {"Hang", "맑은 고딕", string.Empty},
                {"Hans", "宋体", string.Empty},
                {"Hant", "微軟正黑體", "新細明體"},
                {"Arab", "Times New Roman", "Arial" },
                {"Hebr", "Times New Roman", "Arial" },
                {"Thai", "Angsana New", "Cordia New" },
                {"Ethi", "Nyala", string.Empty },
                {"Beng", "Vrinda", string.Empty },
                {"Gujr", "Shruti", string.Empty },
                {"Khmr", "MoolBoran", "DaunPenh" },
                {"Knda", "Tunga", string.Empty },
                {"Guru", "Raavi", string.Empty },
                {"Cans", "Euphemia", string.Empty },
                {"Cher", "Plantagenet Cherokee", string.Empty },
                {"Yiii", "Microsoft Yi Baiti", string.Empty },
                {"Tibt", "Microsoft Himalaya", string.Empty },
                {"Thaa", "MV Boli", string.Empty },
                {"Deva", "Mangal", string.Empty },
                {"Telu", "Gautami", string.Empty },
                {"Taml", "Latha", string.Empty },
                {"Syrc", "Estrangelo Edessa", string.Empty },
                {"Orya", "Kalinga", string.Empty },
                {"Mlym", "Kartika", string.Empty },
                {"Laoo", "DokChampa", string.Empty },
                {"Sinh", "Iskoola Pota", string.Empty },
                {"Mong", "Mongolian Baiti", string.Empty },
                {"Viet", "Times New Roman", "Arial" },
            };

            // Each fontPair row is a script tag, a typeface for the major font, and an optional
            // alternate typeface used by the minor font.
            xmlWriter.WriteStartElement("majorFont", DrawingMlNamespace);
            xmlWriter.WriteStartElement("latin", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("typeface", "Cambria");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ea", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("typeface", string.Empty);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("cs", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("typeface", string.Empty);
            xmlWriter.WriteEndElement();
            // The major font always uses column 1, even when it is empty, so some scripts get an
            // empty typeface.
            for (int i = 0; i < fontPair.GetLength(0); i++)
            {
                xmlWriter.WriteStartElement("font", DrawingMlNamespace);
                xmlWriter.WriteAttributeString("script", fontPair[i, 0]);
                xmlWriter.WriteAttributeString("typeface", fontPair[i, 1]);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("minorFont", DrawingMlNamespace);
            xmlWriter.WriteStartElement("latin", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("typeface", "Calibri");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("ea", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("typeface", string.Empty);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("cs", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("typeface", string.Empty);
            xmlWriter.WriteEndElement();
            for (int i = 0; i < fontPair.GetLength(0); i++)
            {
                xmlWriter.WriteStartElement("font", DrawingMlNamespace);
                xmlWriter.WriteAttributeString("script", fontPair[i, 0]);
                // The minor font prefers column 2 and falls back to column 1 when column 2 is
                // empty.
                string backupValue = fontPair[i, 2];
                if (backupValue != string.Empty)
                {
                    xmlWriter.WriteAttributeString("typeface", backupValue);
                }
                else
                {
                    xmlWriter.WriteAttributeString("typeface", fontPair[i, 1]);
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            // Themes.ThemeElements.FtmScheme
            xmlWriter.WriteStartElement("fmtScheme", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("name", "Office");
            // Themes.ThemeElements.FtmScheme.fillStyleLst
            xmlWriter.WriteStartElement("fillStyleLst", DrawingMlNamespace);
            // Themes.ThemeElements.FtmScheme.fillStyleLst.solidFill
            xmlWriter.WriteStartElement("solidFill", DrawingMlNamespace);
            xmlWriter.WriteStartElement("schemeClr", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("val", "phClr");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            // Each gradient row is stop position, tint, shade and saturation modulation;
            // OutputGradientOptions omits empty cells, so the last stop here has no shade element.
            string[,] fillStyle = new string[,] {
                {"0", "50000", "98000", "300000"},
                {"25000", "37000", "98000", "300000"},
                {"100000", "5000", string.Empty, "350000"}
            };
            // The second and third fill styles; the bool sets the scaled flag of the linear
            // direction.
            this.OutputGradientOptions(xmlWriter, fillStyle, true);

            string[,] bgFillStyle1 = new string[,] {
                {"0", string.Empty, "75000", "160000"},
                {"62000", string.Empty, string.Empty, "125000"},
                {"100000", "80000", string.Empty, "140000"}
            };
            this.OutputGradientOptions(xmlWriter, bgFillStyle1, false);
            xmlWriter.WriteEndElement();

            // Themes.ThemeElements.FtmScheme.lnStyleLst
            string[,] lnStyles = new string[,] {
                {"6350", "solid"},
                {"25400", "solid"},
                {"34925", "solid"}
            };
            // The loop bound comes from bgFillStyle1, which has three rows like lnStyles; the two
            // tables have to keep the same row count.
            xmlWriter.WriteStartElement("lnStyleLst", DrawingMlNamespace);
            for (int i = 0; i < bgFillStyle1.GetLength(0); i++)
            {
                xmlWriter.WriteStartElement("ln", DrawingMlNamespace);
                // Line widths are EMUs: 6350, 25400 and 34925 are half a point, two points and two
                // and three quarter points at 12700 EMUs per point.
                xmlWriter.WriteAttributeString("w", lnStyles[i, 0]);
                xmlWriter.WriteAttributeString("cap", "rnd");
                xmlWriter.WriteAttributeString("cmpd", "sng");
                xmlWriter.WriteAttributeString("algn", "ctr");
                // <a:solidFill>
                xmlWriter.WriteStartElement("solidFill", DrawingMlNamespace);
                xmlWriter.WriteStartElement("schemeClr", DrawingMlNamespace);
                xmlWriter.WriteAttributeString("val", "phClr");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                // <a:prstDash>
                xmlWriter.WriteStartElement("prstDash", DrawingMlNamespace);
                xmlWriter.WriteAttributeString("val", lnStyles[i, 1]);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            // Themes.ThemeElements.FtmScheme.effectStyleLst
            string[,] effectStyles = new string[,] {
                {"63500", string.Empty, string.Empty, "25400", "5400000", string.Empty, "43137", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
                {"50800", string.Empty, string.Empty, "38100", "5400000", string.Empty, "45882", "0", "16500000", "12700", "powder", string.Empty, "50800"},
                {"12700", "25000", "28000", "38100", "5400000", "-100000", string.Empty, "0", "0", string.Empty, string.Empty, "139700", "38100"}
            };
            xmlWriter.WriteStartElement("effectStyleLst", DrawingMlNamespace);
            for (int i = 0; i < effectStyles.GetLength(0); i++)
            {
                xmlWriter.WriteStartElement("effectStyle", DrawingMlNamespace);
                // <a:effectLst>
                xmlWriter.WriteStartElement("effectLst", DrawingMlNamespace);
                // <a:outerShdw> or <a:reflection>
                string blurRad = effectStyles[i, 0];
                string stA = effectStyles[i, 1];
                string endPos = effectStyles[i, 2];
                string dist = effectStyles[i, 3];
                string dir = effectStyles[i, 4];
                string sy = effectStyles[i, 5];
                // Columns of effectStyles: 0 blurRad, 1 stA, 2 endPos, 3 dist, 4 dir, 5 sy, 6
                // shadow alpha, 7 camera rev, 8 light rig rev, 9 contourW, 10 prstMaterial, 11 and
                // 12 bevel width and height. A non-empty stA turns the row into a reflection
                // instead of an outer shadow; only the third row has one.
                xmlWriter.WriteStartElement(stA != string.Empty ? "reflection" : "outerShdw", DrawingMlNamespace);
                if (blurRad != string.Empty) 
                    xmlWriter.WriteAttributeString("blurRad", blurRad);
                if (stA != string.Empty) 
                    xmlWriter.WriteAttributeString("stA", stA);
                if (endPos != string.Empty) 
                    xmlWriter.WriteAttributeString("endPos", endPos);
                if (dist != string.Empty)
                    xmlWriter.WriteAttributeString("dist", dist);
                if (dir != string.Empty)
                    xmlWriter.WriteAttributeString("dir", dir);
                if (sy != string.Empty)
                    xmlWriter.WriteAttributeString("sy", sy);
                // <a:srgbClr> of <a:outerShdw>
                string value = effectStyles[i, 6];
                // The shadow color is always black; only its alpha differs between rows, and a
                // reflection row writes none.
                if (value != string.Empty)
                {
                    xmlWriter.WriteStartElement("srgbClr", DrawingMlNamespace);
                    xmlWriter.WriteAttributeString("val", "000000");
                    xmlWriter.WriteStartElement("alpha", DrawingMlNamespace);
                    xmlWriter.WriteAttributeString("val", value);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                // <a:scene3d> and <a:sp3d>
                string rev1 = effectStyles[i, 7];
                string rev2 = effectStyles[i, 8];
                string contourW = effectStyles[i, 9];
                string prstMaterial = effectStyles[i, 10];
                string bevelW = effectStyles[i, 11];
                string bevelH = effectStyles[i, 12];
                // The first row has neither rev value and so gets no 3D elements; the other two
                // write both a camera and a light rig.
                if (rev1 != string.Empty || rev2 != string.Empty)
                {
                    // <a:scene3d>
                    xmlWriter.WriteStartElement("scene3d", DrawingMlNamespace);
                    // <a:camera>
                    if (rev1 != string.Empty)
                    {
                        xmlWriter.WriteStartElement("camera", DrawingMlNamespace);
                        xmlWriter.WriteAttributeString("prst", "orthographicFront");
                        xmlWriter.WriteAttributeString("fov", "0");
                        xmlWriter.WriteStartElement("rot", DrawingMlNamespace);
                        xmlWriter.WriteAttributeString("lat", "0");
                        xmlWriter.WriteAttributeString("lon", "0");
                        xmlWriter.WriteAttributeString("rev", rev1);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();
                    }
                    // <a:lightRig>
                    if (rev2 != string.Empty)
                    {
                        xmlWriter.WriteStartElement("lightRig", DrawingMlNamespace);
                        // A rev2 of "0" selects threePt and any other value contrasting: the
                        // second row (16500000) is contrasting, the third threePt.
                        xmlWriter.WriteAttributeString("rig", rev2 != "0" ? "contrasting" : "threePt");
                        xmlWriter.WriteAttributeString("dir", "t");
                        xmlWriter.WriteStartElement("rot", DrawingMlNamespace);
                        xmlWriter.WriteAttributeString("lat", "0");
                        xmlWriter.WriteAttributeString("lon", "0");
                        xmlWriter.WriteAttributeString("rev", rev2);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                    // <a:sp3d>
                    xmlWriter.WriteStartElement("sp3d", DrawingMlNamespace);
                    if (contourW != string.Empty)
                        xmlWriter.WriteAttributeString("contourW", contourW);
                    if (prstMaterial != string.Empty)
                        xmlWriter.WriteAttributeString("prstMaterial", prstMaterial);
                    xmlWriter.WriteStartElement("bevelT", DrawingMlNamespace);
                    if (bevelW != string.Empty)
                        xmlWriter.WriteAttributeString("w", bevelW);
                    if (bevelH != string.Empty)
                        xmlWriter.WriteAttributeString("h", bevelH);
                    xmlWriter.WriteEndElement();
                    // <a:contourClr>
                    xmlWriter.WriteStartElement("contourClr", DrawingMlNamespace);
                    xmlWriter.WriteStartElement("schemeClr", DrawingMlNamespace);
                    xmlWriter.WriteAttributeString("val", "phClr");
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            // Themes.ThemeElements.FtmScheme.bgFillStyleLst
            xmlWriter.WriteStartElement("bgFillStyleLst", DrawingMlNamespace);
            // Themes.ThemeElements.FtmScheme.bgFillStyleLst.solidFill
            xmlWriter.WriteStartElement("solidFill", DrawingMlNamespace);
            xmlWriter.WriteStartElement("schemeClr", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("val", "phClr");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            string[,] bgFillStyle2 = new string[,] {
                {"0", string.Empty, "75000", "250000"},
                {"20000", string.Empty, "85000", "175000"},
                {"100000", "5000", string.Empty, "350000"}
            };
            // Background styles two and three reuse the gradient writer with scaled set.
            this.OutputGradientOptions(xmlWriter, bgFillStyle2, true);
            string[,] bgFillStyle3 = new string[,] {
                {"0", string.Empty, "50000", "145000"},
                {"30000", string.Empty, "65000", "155000"},
                {"100000", "60000", string.Empty, "170000"}
            };
            this.OutputGradientOptions(xmlWriter, bgFillStyle3, true);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            // ObjectDefaults, ExtraColorSchemeLst
            xmlWriter.WriteStartElement("objectDefaults", DrawingMlNamespace);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("extraClrSchemeLst", DrawingMlNamespace);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndDocument();
        }

        /// <summary>
        /// Writes one gradFill: a gs stop per data row with pos from column 0 and tint, shade and
        /// satMod from columns 1 to 3 when non-empty, all applied to the placeholder color, then a
        /// linear direction of 16200000, which is 270 degrees in DrawingML's 60000ths of a degree.
        /// </summary>
        private void OutputGradientOptions(XmlWriter xmlWriter, string[,] data, bool scaled)
        {
            xmlWriter.WriteStartElement("gradFill", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("rotWithShape", "1");
            // <a:gsLst> and its child elements
            xmlWriter.WriteStartElement("gsLst", DrawingMlNamespace);
            for (int i = 0; i < data.GetLength(0); i++)
            {
                xmlWriter.WriteStartElement("gs", DrawingMlNamespace);
                xmlWriter.WriteAttributeString("pos", data[i, 0]);
                xmlWriter.WriteStartElement("schemeClr", DrawingMlNamespace);
                xmlWriter.WriteAttributeString("val", "phClr");
                if (data[i, 1].Length > 0)
                {
                    xmlWriter.WriteStartElement("tint", DrawingMlNamespace);
                    xmlWriter.WriteAttributeString("val", data[i, 1]);
                    xmlWriter.WriteEndElement();
                }
                if (data[i, 2].Length > 0)
                {
                    xmlWriter.WriteStartElement("shade", DrawingMlNamespace);
                    xmlWriter.WriteAttributeString("val", data[i, 2]);
                    xmlWriter.WriteEndElement();
                }
                if (data[i, 3].Length > 0)
                {
                    xmlWriter.WriteStartElement("satMod", DrawingMlNamespace);
                    xmlWriter.WriteAttributeString("val", data[i, 3]);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("lin", DrawingMlNamespace);
            xmlWriter.WriteAttributeString("ang", "16200000");
            // The scaled flag is written as "1" or "0".
            xmlWriter.WriteAttributeString("scaled", scaled ? "1" : "0");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }
		/// <summary>
		/// Output xl/styles.xml.
		/// </summary>
		private void OutputXlStylesXml(XmlWriter xmlWriter)
		{
			// Builds the style tables from CellFormats: custom number formats, deduplicated font,
			// fill and border lists, the cell format list, one cell style, the differential styles
			// for conditional formatting, and an optional indexed color table. Each cell format's
			// fontId, fillId and borderId is the position of its first value-equal entry in those
			// lists.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			xmlWriter.WriteStartElement("styleSheet", SpreadsheetMlNamespace);

            // numFmts
            int dynamicNumberFormats = 0;
            // - accumulate formats that need to be saved
            foreach (short fmt in this._xls.FormatCodes.Keys)
            {
                // Ids of 176 and above are written as custom number formats; lower ids are not
                // emitted here.
                if (fmt >= 176)
                    dynamicNumberFormats++;
            }
            // - save the non-builtin number formats
            if (dynamicNumberFormats > 0)
            {
                xmlWriter.WriteStartElement("numFmts");
                xmlWriter.WriteAttributeString("count", dynamicNumberFormats.ToString());
                foreach (short fmt in this._xls.FormatCodes.Keys)
                {
                    if (fmt >= 176)
                    {
                        xmlWriter.WriteStartElement("numFmt");
                        xmlWriter.WriteAttributeString("numFmtId", fmt.ToString());
                        xmlWriter.WriteAttributeString("formatCode", this._xls.FormatCodes[fmt]);
                        xmlWriter.WriteEndElement();
                    }
                }
                xmlWriter.WriteEndElement();
            }

			List<SellaRex2> sellaRexs = new List<SellaRex2>();
            List<SellaRex2> fonts = new List<SellaRex2>();
			List<SellaRex2> fills = new List<SellaRex2>();
            List<SellaRex2> borders = new List<SellaRex2>();

			// The first two fills are fixed: a fresh format's fill at position 0 and a gray125
			// pattern at position 1. A format whose fill equals either reuses it.
			SellaRex2 defaultComboStyle = new SellaRex2(this._xls);
			SellaRex2 blankStyle = new SellaRex2(this._xls);
			blankStyle.FillPattern = FillPattern.Gray125;
			fills.Add(defaultComboStyle);
			fills.Add(blankStyle);

            // Holds the first font seen. Once set, formats without a font also add a font entry,
            // and the fonts loop writes this default for them.
            ExcelFont defaultFont = null;
			for (int i = 0; i < this._xls.CellFormats.Count; i++)
			{
				SellaRex2 item = this._xls.CellFormats[i];
                // Only non-style formats become cellXfs entries. The index of a format in
                // sellaRexs is the "s" value the worksheets write, so worksheets build their
                // index lists with the same IsStyle filter.
                if (!item.IsStyle)
                {
                    sellaRexs.Add(item);
                }

				bool contains = false;
                foreach (SellaRex2 cFont in fonts)
				{
					if (IsFontEqual(item, cFont))
					{
						contains = true;
						break;
					}
				}

                // A format adds a font entry when it has a Font, or once a default exists, and no
                // equal entry is present yet. Formats before the first one with a font add
                // nothing.
                if ((item.Font != null || defaultFont != null) && !contains)
				{
                    if (defaultFont == null)
                    {
                        defaultFont = item.cellFont;
                    }
                    fonts.Add(item);
				}

				bool containsFill = false;
                foreach (SellaRex2 cFill in fills)
				{
					if (IsFillEqual(item, cFill))
					{
						containsFill = true;
						break;
					}
				}
				// Formats at positions 0 to 20 never add a fill; from position 21 a fill is
				// appended when no equal one exists.
				if (!containsFill && i > 20)
				{
					fills.Add(item);
				}

				bool containsBorder = false;
                foreach (SellaRex2 cBorder in borders)
				{
					if (IsBorderEqual(item, cBorder))
					{
						containsBorder = true;
						break;
					}
				}
				// Every new border combination is kept, including the first format's, which
				// therefore sits at position 0.
				if (!containsBorder)
				{
					borders.Add(item);
				}
			}

			// Output styles
			xmlWriter.WriteStartElement("fonts");
            xmlWriter.WriteAttributeString("count", fonts.Count.ToString());
            ExcelFont someFont;
            foreach (SellaRex2 idx in fonts)
			{
                // Entries without their own font use the default font; each is written as the
                // first FontRecords element that Equals it.
                someFont = idx.cellFont != null ? idx.cellFont : defaultFont;
                for (int i = 0, n = this._xls.FontRecords.Count; i < n; i++)
                { 
                    ExcelFont cell = this._xls.FontRecords[i];
                    if (cell.Equals(someFont))
                    {
                        this.WriteFont(xmlWriter, cell);
                        break;
                    }
                }
			}
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("fills");
            xmlWriter.WriteAttributeString("count", fills.Count.ToString());
            foreach (SellaRex2 idx in fills)
			{
				// Fill
				xmlWriter.WriteStartElement("fill");

				// Fill.PatternFill
				xmlWriter.WriteStartElement("patternFill");
                // Colors are written only when not transparent. bgColor passes forBackground
                // false, so it never takes the theme form.
                xmlWriter.WriteAttributeString("patternType", PatternToString(idx.FillPattern));
                if (!SellaRex2.IsTransparent(idx.ForeColor))
                {
                    this.WriteColorElement(xmlWriter, "fgColor", idx.ForeColor);
                }
                if (!SellaRex2.IsTransparent(idx.BackColor))
                {
                    this.WriteColorElement(xmlWriter, "bgColor", idx.BackColor, false, false);
                }

				xmlWriter.WriteEndElement();

				xmlWriter.WriteEndElement();
			}
			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("borders");
            xmlWriter.WriteAttributeString("count", borders.Count.ToString());
            foreach (SellaRex2 idx in borders)
			{
				xmlWriter.WriteStartElement("border");
				// Only Up and Down set a diagonal flag; any other direction leaves both off.
				if (idx.DiagonalDirection != 0)
				{
					switch (idx.DiagonalDirection)
					{
						case DiagonalBorder.Up:
							xmlWriter.WriteAttributeString("diagonalUp", "1");
							break;
						case DiagonalBorder.Down:
							xmlWriter.WriteAttributeString("diagonalDown", "1");
							break;
						default:
							break;
					}
				}

				// Border.Left
				xmlWriter.WriteStartElement("left");
				// A side with style 0 is written as an empty element; a color is written only
				// together with a style.
				if (idx.LeftBorderStyle != 0)
				{
                    xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.LeftBorderStyle));
                    if (!SellaRex2.IsTransparent(idx.LeftBorderColor))
                    {
                        this.WriteColorElement(xmlWriter, "color", idx.LeftBorderColor);
                    }
				}
				xmlWriter.WriteEndElement();

				// Border.Right
				xmlWriter.WriteStartElement("right");
				if (idx.RightBorderStyle != 0)
				{
                    xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.RightBorderStyle));
                    if (!SellaRex2.IsTransparent(idx.RightBorderColor))
                    {
                        this.WriteColorElement(xmlWriter, "color", idx.RightBorderColor);
                    }
				}
				xmlWriter.WriteEndElement();

				// Border.Top
				xmlWriter.WriteStartElement("top");
				if (idx.TopBorderStyle != 0)
				{
                    xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.TopBorderStyle));
                    if (!SellaRex2.IsTransparent(idx.TopBorderColor))
                    {
                        this.WriteColorElement(xmlWriter, "color", idx.TopBorderColor);
                    }
				}
				xmlWriter.WriteEndElement();

				// Border.Bottom
				xmlWriter.WriteStartElement("bottom");
				if (idx.BottomBorderStyle != 0)
				{
                    xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.BottomBorderStyle));
                    if (!SellaRex2.IsTransparent(idx.BottomBorderColor))
                    {
                        this.WriteColorElement(xmlWriter, "color", idx.BottomBorderColor);
                    }
				}
				xmlWriter.WriteEndElement();

				// Border.Diagonal
				xmlWriter.WriteStartElement("diagonal");
				if (idx.DiagonalBorderStyle != 0)
				{
                    xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.DiagonalBorderStyle));
                    if (!SellaRex2.IsTransparent(idx.DiagonalBorderColor))
                    {
                        this.WriteColorElement(xmlWriter, "color", idx.DiagonalBorderColor);
                    }
				}
				xmlWriter.WriteEndElement();

				xmlWriter.WriteEndElement();
			}
			xmlWriter.WriteEndElement();

			// A single cell style record with all ids 0, which every cellXfs entry points to
			// through xfId="0".
			xmlWriter.WriteStartElement("sellaRexXfs");
			xmlWriter.WriteAttributeString("count", "1");

			// sellaRexXfs::xf
			xmlWriter.WriteStartElement("xf");
			xmlWriter.WriteAttributeString("numFmtId", "0");
			xmlWriter.WriteAttributeString("fontId", "0");
			xmlWriter.WriteAttributeString("fillId", "0");
			xmlWriter.WriteAttributeString("borderId", "0");
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("cellXfs");
            xmlWriter.WriteAttributeString("count", sellaRexs.Count.ToString());
            for (int i = 0; i < sellaRexs.Count; i++)
			{ 
                SellaRex2 idx = sellaRexs[i];
				// cellXfs::xf
				xmlWriter.WriteStartElement("xf");

                // numFmtId is the format's FormatIndex when it has a number format string,
                // otherwise 0.
                int numFmtId = idx.NumberFormat != string.Empty ? idx.FormatIndex : 0;
				xmlWriter.WriteAttributeString("numFmtId", numFmtId.ToString());

				// fontId, fillId and borderId are each the first position whose entry compares
				// equal to this format; with no match the id stays 0.
				int fontIndex = 0;
                for (int j = 0, n = fonts.Count; j < n; j++)
                {
                    SellaRex2 cidx = fonts[j];
					if (IsFontEqual(idx, cidx))
					{
						fontIndex = j;
						break;
					}
				}
                xmlWriter.WriteAttributeString("fontId", fontIndex.ToString());

				int fillIndex = 0;
                for (int j = 0, n = fills.Count; j < n; j++)
				{
                    SellaRex2 cfill = fills[j];
					if (IsFillEqual(idx, cfill))
					{
						fillIndex = j;
						break;
					}
				}
                xmlWriter.WriteAttributeString("fillId", fillIndex.ToString());

				int borderIndex = 0;
                for (int j = 0, n = borders.Count; j < n; j++)
				{
                    SellaRex2 cborder = borders[j];
					if (IsBorderEqual(idx, cborder))
					{
						borderIndex = j;
						break;
					}
				}
                xmlWriter.WriteAttributeString("borderId", borderIndex.ToString());

                xmlWriter.WriteAttributeString("xfId", "0");
                // The apply flags are written only for non-zero ids, so formats matching the first
                // entries omit them.
                if (fontIndex != 0)
                {
                    xmlWriter.WriteAttributeString("applyFont", "1");
                }
                if (fillIndex != 0)
                {
                    xmlWriter.WriteAttributeString("applyFill", "1");
                }
                if (borderIndex != 0)
                {
                    xmlWriter.WriteAttributeString("applyBorder", "1");
                }
                if (numFmtId != 0)
                {
                    xmlWriter.WriteAttributeString("applyNumberFormat", "1");
                }
                // Alignment is written when any of these settings differs from its default;
                // horizontal None or 0 and vertical None or Bottom count as defaults and are not
                // written as attributes.
                bool hasCellAlignment = idx.Hidden
                    || idx.Rotation != 0
                    || idx.Indent != 0
                    || idx.WrapText
                    || idx.TextDirection != 0
                    || (idx.HorizontalAlignment != HorizontalAlignment2.None && idx.HorizontalAlignment != 0)
                    || (idx.VerticalAlignment != VerticalAlignment2.None && idx.VerticalAlignment != VerticalAlignment2.Bottom);
                if (hasCellAlignment)
                {
                    xmlWriter.WriteAttributeString("applyAlignment", "1");
                }
                if (!idx.Locked)
                {
                    xmlWriter.WriteAttributeString("applyProtection", "1");
                }

                if (hasCellAlignment)
                {
					xmlWriter.WriteStartElement("alignment");
                    if (idx.HorizontalAlignment != HorizontalAlignment2.None && idx.HorizontalAlignment != 0)
                    {
                        xmlWriter.WriteAttributeString("horizontal", AlignmentToString(idx.HorizontalAlignment));
                    }
                    if (idx.VerticalAlignment != VerticalAlignment2.None && idx.VerticalAlignment != VerticalAlignment2.Bottom)
                    {
                        xmlWriter.WriteAttributeString("vertical", AlignmentToString(idx.VerticalAlignment));
                    }
                    // textRotation is left out for Fill and CenterContinuous horizontal alignment
                    // even when Rotation is set.
                    if (idx.Rotation != 0 && idx.HorizontalAlignment != HorizontalAlignment2.Fill && idx.HorizontalAlignment != HorizontalAlignment2.CenterContinuous)
                    {
                        xmlWriter.WriteAttributeString("textRotation", idx.Rotation.ToString());
                    }
                    if (idx.WrapText)
                    {
                        xmlWriter.WriteAttributeString("shrinkToFit", "1");
                    }
                    if (idx.TextDirection != 0)
                    {
                        // readingOrder takes the TextDirection value as a byte.
                        xmlWriter.WriteAttributeString("readingOrder", ((byte)idx.TextDirection).ToString());
                    }
                    if (idx.Hidden)
                    {
                        xmlWriter.WriteAttributeString("wrapText", "1");
                    }
                    if (idx.Indent != 0)
                    {
                        xmlWriter.WriteAttributeString("indent", idx.Indent.ToString());
                    }
					xmlWriter.WriteEndElement();
				}

                // Only unlocked formats get a protection element.
                if (!idx.Locked)
                {
                    xmlWriter.WriteStartElement("protection");
                    xmlWriter.WriteAttributeString("locked", "0");
                    xmlWriter.WriteEndElement();
                }

				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();

			xmlWriter.WriteStartElement("sellaRexs");
            // The constant false keeps the count at 1, so only the Normal style is written.
            bool showHyperlinkStyles = false;
			xmlWriter.WriteAttributeString("count", showHyperlinkStyles ? "2" : "1");

			xmlWriter.WriteStartElement("sellaRex");
            if (showHyperlinkStyles)
            {
                xmlWriter.WriteAttributeString("name", "Hyperlink");
                xmlWriter.WriteAttributeString("xfId", "1");
                xmlWriter.WriteAttributeString("builtinId", "8");
            }
			xmlWriter.WriteAttributeString("name", "Normal");
			xmlWriter.WriteAttributeString("xfId", "0");
			xmlWriter.WriteAttributeString("builtinId", "0");
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

            // Conditional formatting
			xmlWriter.WriteStartElement("dxfs");

            // Rules are gathered sheet by sheet in Sheets order and then in rule order, the same
            // walk WriteWorksheet makes while numbering dxfId through
            // _conditionalFormattingOffset, so the nth cfRule in the package refers to the nth dxf
            // here.
            List<ConditionalFormatRule> differentialStyles = new List<ConditionalFormatRule>();
            foreach (object entry in this._xls.Sheets)
            {
                if (entry is Worksheet)
                {
                    foreach (ConditionalFormatting range in ((Worksheet)entry).PageSetup)
                    {
                        differentialStyles.AddRange(range.Rules);
                    }
                }
            }
            xmlWriter.WriteAttributeString("count", differentialStyles.Count.ToString());
            foreach (ConditionalFormatRule idx in differentialStyles)
			{
				// Differential Style
				xmlWriter.WriteStartElement("dxf");

				// Differential Style Font
                if (idx.BorderFormat != null)
				{
					// BorderFormat feeds the dxf font element: bold, italic, underline, strike and
					// color.
					xmlWriter.WriteStartElement("font");
                    if (idx.BorderFormat.Bold)
                    {
                        xmlWriter.WriteStartElement("b");
                        xmlWriter.WriteEndElement();
                    }
                    if (idx.BorderFormat.Italic)
                    {
                        xmlWriter.WriteStartElement("i");
                        xmlWriter.WriteEndElement();
                    }
                    if (idx.BorderFormat.Underline != 0)
                    {
                        xmlWriter.WriteStartElement("u");
                        // Any underline other than Double writes a bare u element.
                        if (idx.BorderFormat.Underline == FontFamily.Double)
                        {
                            xmlWriter.WriteAttributeString("val", "double");
                        }
                        xmlWriter.WriteEndElement();
                    }
                    if (idx.BorderFormat.Strikeout)
                    {
                        xmlWriter.WriteStartElement("strike");
                        xmlWriter.WriteEndElement();
                    }
                    if (!SellaRex2.IsTransparent(idx.BorderFormat.Color))
                    {
                        this.WriteColorElement(xmlWriter, "color", idx.BorderFormat.Color);
                    }
					xmlWriter.WriteEndElement();
				}

                // PatternFormat feeds the dxf fill; a transparent or white foreground color and a
                // transparent background color are left out.
                if (idx.PatternFormat != null)
				{
					xmlWriter.WriteStartElement("fill");
					xmlWriter.WriteStartElement("patternFill");

                    if (idx.PatternFormat.Pattern != 0)
					{
                        xmlWriter.WriteAttributeString("patternType", PatternToString(idx.PatternFormat.Pattern));
					}

                    if (!SellaRex2.IsTransparent(idx.PatternFormat.ForeColor) && !SellaRex2.IsWhite(idx.PatternFormat.ForeColor))
					{
                        this.WriteColorElement(xmlWriter, "fgColor", idx.PatternFormat.ForeColor);
					}

                    if (!SellaRex2.IsTransparent(idx.PatternFormat.BackColor))
					{
                        this.WriteColorElement(xmlWriter, "bgColor", idx.PatternFormat.BackColor);
					}

					xmlWriter.WriteEndElement();
					xmlWriter.WriteEndElement();
				}

                // FontFormat feeds the dxf border; a side is filled in only when its style is
                // non-zero, and colors use the border form, rgb or auto.
                if (idx.FontFormat != null)
				{
					xmlWriter.WriteStartElement("border");
					xmlWriter.WriteStartElement("left");

                    if (idx.FontFormat.Left != 0)
					{
                        xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.FontFormat.Left));
                        this.WriteColorElement(xmlWriter, "color", idx.FontFormat.LeftColor, true);
					}

					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("right");

                    if (idx.FontFormat.Right != 0)
					{
                        xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.FontFormat.Right));
                        this.WriteColorElement(xmlWriter, "color", idx.FontFormat.RightColor, true);
					}

					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("top");

                    if (idx.FontFormat.Top != 0)
					{
                        xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.FontFormat.Top));
                        this.WriteColorElement(xmlWriter, "color", idx.FontFormat.TopColor, true);
					}

					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("bottom");

                    if (idx.FontFormat.Bottom != 0)
					{
                        xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.FontFormat.Bottom));
                        this.WriteColorElement(xmlWriter, "color", idx.FontFormat.BottomColor, true);
					}

					xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("vertical");

                    if (idx.FontFormat.Diagonal != 0)
                    {
                        xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.FontFormat.Diagonal));
                        this.WriteColorElement(xmlWriter, "color", idx.FontFormat.DiagonalColor, true);
                    }

                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("horizontal");

                    if (idx.FontFormat.Diagonal != 0)
                    {
                        xmlWriter.WriteAttributeString("style", BorderStyleToString(idx.FontFormat.Diagonal));
                        this.WriteColorElement(xmlWriter, "color", idx.FontFormat.DiagonalColor, true);
                    }

                    xmlWriter.WriteEndElement();

					xmlWriter.WriteEndElement();
				}

				// Differential Style
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("tableStyles");
            xmlWriter.WriteAttributeString("count", "0");
            xmlWriter.WriteAttributeString("defaultTableStyle", "TableStyleMedium9");
            xmlWriter.WriteEndElement();

            // Output indexed colors when user customized it.
            if (this._xls.CustomPalette != null && this._xls.CustomPalette.Length > 8)
            {
                // The indexed color table is written only for a custom palette of more than eight
                // entries, each as ARGB hex.
                xmlWriter.WriteStartElement("colors");
                xmlWriter.WriteStartElement("indexedColors");
                for (int i = 0; i < this._xls.CustomPalette.Length; i++)
                {
                    xmlWriter.WriteStartElement("rgbColor");
                    xmlWriter.WriteAttributeString("rgb", SellaRex2.ToArgbHex(this._xls.CustomPalette[i]));
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Output xl/workbook.xml.
		/// </summary>
        private void OutputWorkbookXml(XmlWriter xmlWriter)
        {
			// Writes book-level settings, the sheet list, defined names, calculation mode and web
			// codepage. Sheet i gets sheetId i + 1 and r:id "rId" + (i + 1), which
			// OutputXlWorkbookReleRelXml maps to worksheets/sheet(i + 1).xml.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			// Workbook
			xmlWriter.WriteStartElement(string.Empty, "workbook", SpreadsheetMlNamespace);
			xmlWriter.WriteAttributeString("xmlns", SpreadsheetMlNamespace);
			xmlWriter.WriteAttributeString("xmlns", "r", null, OfficeRelsNamespace);
			
			// Workbook::FileVersion
			xmlWriter.WriteStartElement("fileVersion");
			xmlWriter.WriteAttributeString("appName", "xl");
			xmlWriter.WriteAttributeString("lastEdited", "4");
			xmlWriter.WriteAttributeString("lowestEdited", "4");
			xmlWriter.WriteAttributeString("rupBuild", "4505");
			xmlWriter.WriteEndElement();

			// Workbook::WorkbookPr
			xmlWriter.WriteStartElement("workbookPr");
			xmlWriter.WriteEndElement();

			// Workbook::BookViews
			xmlWriter.WriteStartElement("bookViews");

			// Workbook::BookViews::WorkbookView
			xmlWriter.WriteStartElement("workbookView");
			xmlWriter.WriteAttributeString("xWindow", "100");
			xmlWriter.WriteAttributeString("yWindow", "100");
			xmlWriter.WriteAttributeString("windowWidth", "9000");
			xmlWriter.WriteAttributeString("windowHeight", "8000");
			// firstSheet and activeTab are left out when 0.
			if (this._xls.Sheets.FirstVisibleIndex > 0)
			{
				xmlWriter.WriteAttributeString("firstSheet", this._xls.Sheets.FirstVisibleIndex.ToString());
			}
			if (this._xls.Sheets.ActiveIndex > 0)
			{
				xmlWriter.WriteAttributeString("activeTab", this._xls.Sheets.ActiveIndex.ToString());
			}
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			// Workbook::Sheets
			xmlWriter.WriteStartElement("sheets");

			// Workbook::Sheets::Sheet
			string currentSheetNumb;
            Worksheet xlSheet;

			for (int i = 0; i < this._xls.Sheets.Count; i++)
			{
				int sheetNumber = i + 1;
				currentSheetNumb = sheetNumber.ToString();
				xlSheet = this._xls.Sheets.GetSheet(i);
				xmlWriter.WriteStartElement("sheet");
				xmlWriter.WriteAttributeString("name", xlSheet.Name);
				xmlWriter.WriteAttributeString("sheetId", currentSheetNumb);
                // Invisible sheets are written with state hidden.
                if (!xlSheet.Visible)
				{
					xmlWriter.WriteAttributeString("state", "hidden");
				}
				xmlWriter.WriteAttributeString("r", "id", OfficeRelsNamespace, "rId" + currentSheetNumb);

				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();

			// Defined Names
			if (this._xls.DefinedNames.Count > 0)
			{
				xmlWriter.WriteStartElement("definedNames");
                foreach (NamedRange idx in this._xls.DefinedNames)
				{
                    // Names that are not valid and names flagged IsErrorRef are skipped.
                    if (idx.IsValid && !idx.IsErrorRef)
                    {
                        xmlWriter.WriteStartElement("definedName");
                        xmlWriter.WriteAttributeString("name", DefinedNameToString(idx));
                        if (idx.Comment.Length > 0)
                        {
                            xmlWriter.WriteAttributeString("comment", idx.Comment);
                        }
                        // SheetIndex is one-based with 0 for a book-level name, so localSheetId is
                        // SheetIndex minus 1, e.g. 2 becomes 1.
                        if (idx.SheetIndex > 0)
                        {
                            xmlWriter.WriteAttributeString("localSheetId", (idx.SheetIndex - 1).ToString());
                        }
                        // Bit 0 of Flags marks a hidden name.
                        if (((short)idx.Flags & 1) != 0)
                        {
                            xmlWriter.WriteAttributeString("hidden", "1");
                        }
                        // Several areas are joined with commas into one formula text.
                        StringBuilder formula = new StringBuilder();
                        foreach (CellRange4 area in idx.Areas)
                        {
                            if (formula.Length > 0)
                            {
                                formula.Append(',');
                            }
                            formula.Append(area.ToString());
                        }
                        xmlWriter.WriteValue(formula.ToString());
                        xmlWriter.WriteEndElement();
                    }
                }
                xmlWriter.WriteEndElement();
			}

            string strCalcMode = null;

            // Automatic and any unlisted mode map to "auto".
            switch (this._xls.CalcMode)
            {
                case CalcMode.Manual:
                    strCalcMode = "manual";
                    break;
                case CalcMode.AutomaticNoTable:
                    strCalcMode = "autoNoTable";
                    break;
                case CalcMode.Automatic:
                default:
                    strCalcMode = "auto";
                    break;
            }
            // Workbook::CalcPr
			xmlWriter.WriteStartElement("calcPr");
			xmlWriter.WriteAttributeString("calcId", "124519");
            xmlWriter.WriteAttributeString("calcMode", strCalcMode);
			xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("webPublishing");
            // The codepage follows the current UI culture of the saving thread, not a workbook
            // setting.
            xmlWriter.WriteAttributeString("codePage", Workbook.GetAnsiCodePage(CultureInfo.CurrentUICulture).ToString());
            xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Output xl/_rels/workbook.xml.rels.
		/// </summary>
		private void OutputXlWorkbookReleRelXml(
            XmlWriter xmlWriter,
            bool hasCalcChain,
            bool hasSharedStrings)
		{
			// Lists one worksheet relationship per sheet, then theme and styles, with
			// sharedStrings and calcChain only when flagged. The fixed parts take ids counting
			// down from max: with three sheets and shared strings, max is 3 + 4 - 1 = 6, so
			// sharedStrings gets rId6, styles rId5 and theme rId4.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);
            xmlWriter.WriteStartElement(string.Empty, "Relationships", PackageRelsNamespace);
			xmlWriter.WriteAttributeString("xmlns", PackageRelsNamespace);

			int currentItem;
            string currentItemStr;
            string[,] sheetRelation = new string[,]
			{
				{"calcChain.xml", OfficeRelsNamespace + "/calcChain"},
				{"sharedStrings.xml", OfficeRelsNamespace + "/sharedStrings"},
				{"styles.xml", OfficeRelsNamespace + "/styles"},
				{"theme/theme1.xml", OfficeRelsNamespace + "/theme"}
			};

			// The worksheet relations come first, followed by the fixed workbook parts.
			for (int n = 0; n < this._xls.Sheets.Count; n++)
			{
                // Ids count down: with three sheets, sheet3 is rId3, sheet2 rId2 and sheet1 rId1,
                // so "rIdK" always targets sheetK.xml as workbook.xml expects.
                currentItem = this._xls.Sheets.Count - n;
				currentItemStr = currentItem.ToString();
				xmlWriter.WriteStartElement("Relationship");
				xmlWriter.WriteAttributeString("Id", "rId" + currentItemStr);
				xmlWriter.WriteAttributeString("Type", WorkbookWriter.OfficeRelsNamespace + "/worksheet");
				xmlWriter.WriteAttributeString("Target", "worksheets/sheet" + currentItemStr + ".xml");

				xmlWriter.WriteEndElement();
			}

            // max starts at the total number of relationships so the fixed parts use the ids just
            // above the sheets; each part left out lowers it by one.
            int max = this._xls.Sheets.Count + sheetRelation.GetLength(0)
                - (hasCalcChain ? 0 : 1) - (hasSharedStrings ? 0 : 1);
            for (int i = 0, n = sheetRelation.GetLength(0); i < n; i++)
			{
                string url = sheetRelation[i, 0];
                if (url == "calcChain.xml" && !hasCalcChain)
                    continue;
                if (url == "sharedStrings.xml" && !hasSharedStrings)
                    continue;
				xmlWriter.WriteStartElement("Relationship");
                xmlWriter.WriteAttributeString("Id", "rId" + max.ToString());
                xmlWriter.WriteAttributeString("Type", sheetRelation[i, 1]);
                // HexEncodeUrl leaves these fixed names unchanged, since they contain no spaces.
                xmlWriter.WriteAttributeString("Target", this.HexEncodeUrl(url));
				xmlWriter.WriteEndElement();
                max--;
			}

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Output xl/worksheets/sheetN.xml.
		/// </summary>
        internal CellLinkList WriteWorksheet(XmlWriter xmlWriter, Worksheet xlSheet)
        {
			// Writes one worksheet in schema element order: sheetPr, dimension, sheetViews,
			// sheetFormatPr, cols, sheetData, protection, merges, hyperlinks, conditional formats,
			// print settings, breaks and drawing references. It returns the external hyperlinks in
			// rId order; WritePackage appends the drawing, VML and comments targets after them,
			// matching the rIds given here to drawing, legacyDrawing and legacyDrawingHF.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			// Worksheet
			xmlWriter.WriteStartElement(string.Empty, "worksheet", SpreadsheetMlNamespace);
			xmlWriter.WriteAttributeString("xmlns", SpreadsheetMlNamespace);
			xmlWriter.WriteAttributeString("xmlns", "r", null, OfficeRelsNamespace);

			// Requires a SheetLayout at the sheet's index in SheetInfos; its bounds, row spans and
			// page breaks drive dimension, sheetData and the break lists.
			SheetLayout layout = this.SheetInfos[this._xls.Sheets.IndexOf(xlSheet)];

			PageSetup pageSetting = xlSheet.FormatSettings;

			// Worksheet::SheetPr
			xmlWriter.WriteStartElement("sheetPr");

            // Worksheet::SheetPr::CodeName
            if (xlSheet.Name.Length > 0 && xlSheet.Name.Length <= 32)
            {
                // The sheet name is also written as codeName only when it has 1 to 32 characters,
                // does not start with a digit and contains no punctuation; the scan stops at the
                // first such character, so alphaChars reaches the name length only when none
                // occurs. "Sheet 1" qualifies, "9Lives" and "A-B" do not.
                int alphaChars = 0;
                foreach (char ch in xlSheet.Name)
                {
                    // && binds tighter than ||, so a digit stops the scan only in first position,
                    // punctuation anywhere.
                    if (alphaChars == 0 && char.IsDigit(ch) || char.IsPunctuation(ch))
                        break;
                    alphaChars += 1;
                }
                if (alphaChars == xlSheet.Name.Length)
                    xmlWriter.WriteAttributeString("codeName", xlSheet.Name);
            }

            // Worksheet::SheetPr::TabColor
            if (!SellaRex2.IsTransparent(xlSheet.CustomTabColor))
            {
                this.WriteColorElement(xmlWriter, "tabColor", xlSheet.CustomTabColor);
            }

			// Worksheet::SheetPr::PageSetupPr
			if (pageSetting.Dirty)
			{
				// fitToPage is set whenever the page setup is marked dirty.
				xmlWriter.WriteStartElement("pageSetUpPr");
				xmlWriter.WriteAttributeString("fitToPage", "1");
				xmlWriter.WriteEndElement();
			}

			// Worksheet::SheetPr::OutlinePr
			if (!pageSetting.PrintGridlines || !pageSetting.PrintHeadings)
			{
				xmlWriter.WriteStartElement("outlinePr");
				if (!pageSetting.PrintGridlines || !pageSetting.PrintHeadings)
				{
					xmlWriter.WriteAttributeString("summaryBelow", "0");
				}
				if (!pageSetting.PrintGridlines || !pageSetting.PrintHeadings)
				{
					xmlWriter.WriteAttributeString("summaryRight", "0");
				}
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();

			// Worksheet::Dimension
			xmlWriter.WriteStartElement("dimension");
			// The range runs from the layout's limit cell to its cap cell, e.g. limits 0, 0 and
			// caps 9, 2 give "A1:C10".
			xmlWriter.WriteAttributeString("ref", AlphaEncodeColumn(layout.RowLimit, layout.ColumnLimit) + ":" + AlphaEncodeColumn(layout.RowCap, layout.ColumnCap));
			xmlWriter.WriteEndElement();

			// Worksheet::Sheetviews
			xmlWriter.WriteStartElement("sheetViews");

			// Worksheet::Sheetviews::Sheetview
			xmlWriter.WriteStartElement("sheetView");
            if (!xlSheet.ShowGridlines)
			{
				xmlWriter.WriteAttributeString("showGridLines", "0");
			}
            if (!xlSheet.ShowRowHeaders)
			{
				xmlWriter.WriteAttributeString("showRowColHeaders", "0");
			}
            if (!xlSheet.ShowColumnHeaders)
			{
				xmlWriter.WriteAttributeString("showZeros", "0");
			}
            if (xlSheet.Zoom != 100)
			{
				xmlWriter.WriteAttributeString("zoomScale", xlSheet.Zoom.ToString());
			}
            // tabSelected marks the sheet at the book's active index.
            if (xlSheet.Book.Sheets.IndexOf(xlSheet) == xlSheet.Book.Sheets.ActiveIndex)
			{
				xmlWriter.WriteAttributeString("tabSelected", "1");
			}
            if (!SellaRex2.IsTransparent(xlSheet.TabColor))
			{			
				xmlWriter.WriteAttributeString("defaultGridColor", "0");
                // colorId is the palette index ColorToIndex finds for TabColor.
                xmlWriter.WriteAttributeString("colorId", xlSheet.Book.ColorToIndex(xlSheet.TabColor).ToString());
			}

			xmlWriter.WriteAttributeString("workbookViewId", "0");
            // A pane is written only when rows or columns are frozen; xSplit and ySplit carry the
            // frozen counts and are left out when zero.
            if (xlSheet.Rows.Frozen > 0 || xlSheet.Columns.Frozen > 0)
			{
                int curCol = xlSheet.Columns.Frozen;
                int curRow = xlSheet.Rows.Frozen;
                int topRow = xlSheet.FrozenRowCount;
                int leftCol = xlSheet.FrozenColumnCount;
				// The view's own topLeftCell is written only when the split lies before the first
				// row or column given by FrozenRowCount and FrozenColumnCount.
				if (curRow < topRow || curCol < leftCol)
				{
					xmlWriter.WriteAttributeString("topLeftCell", AlphaEncodeColumn(curRow, curCol));
				}

				// Worksheet::Sheetviews::Sheetview::Pane
				xmlWriter.WriteStartElement("pane");
				if (curCol > 0)
				{
					xmlWriter.WriteAttributeString("xSplit", curCol.ToString());
				}
				if (curRow > 0)
				{
					xmlWriter.WriteAttributeString("ySplit", curRow.ToString());
				}
                // The pane's topLeftCell always comes from FrozenRowCount and FrozenColumnCount.
                xmlWriter.WriteAttributeString("topLeftCell", AlphaEncodeColumn(topRow, leftCol));
                switch (xlSheet.PrintTitlesKind)
                {
                    case PrintTitlesKind2.RowsOnly:
                        xmlWriter.WriteAttributeString("activePane", "bottomLeft");
                        break;
                    case PrintTitlesKind2.ColumnsOnly:
                        xmlWriter.WriteAttributeString("activePane", "topRight");
                        break;
                    case PrintTitlesKind2.Both:
                        xmlWriter.WriteAttributeString("activePane", "bottomRight");
                        break;
                    case PrintTitlesKind2.None:
                    default:
                        break;
                }
				xmlWriter.WriteAttributeString("state", "frozen");
				xmlWriter.WriteEndElement();
			}

            // Worksheet::Sheetviews::Sheetview::Selection
            if (xlSheet.PrintAreas.Count > 0)
			{
                // Each range in PrintAreas is stripped of any sheet prefix and filed under the
                // pane GetPanePosition reports. A pane's sqref lists its ranges separated by
                // spaces, and its active cell is the first corner of the range at ActiveIndex, or
                // else of the pane's first range. "A1:B2" then "D4" in the top-left pane with
                // ActiveIndex 1 give sqref "A1:B2 D4" and active cell D4.
                int activeCell = xlSheet.PrintAreas.ActiveIndex;
				string lastSelection = string.Empty;
                string topLeftActive = string.Empty;
                string topRightActive = string.Empty;
                string bottomLeftActive = string.Empty;
                string bottomRightActive = string.Empty;
				StringBuilder topLeftBuilder = new StringBuilder();
				StringBuilder topRightBuilder = new StringBuilder();
				StringBuilder bottomLeftBuilder = new StringBuilder();
				StringBuilder bottomRightBuilder = new StringBuilder();

                for (int n = 0; n < xlSheet.PrintAreas.Count; n++)
				{
                    CellRange4 selection = xlSheet.PrintAreas.GetRange(n);
					// ToAbsoluteString may carry a sheet prefix; everything up to '!' is dropped
					// so the selection holds plain cell references.
					string selectionString = selection.ToAbsoluteString();
					int offset = selectionString.IndexOf('!');
					if (offset != -1)
					{
						selectionString = selectionString.Substring(offset + 1);
					}
					lastSelection = selectionString;
                    PanePosition type = xlSheet.GetPanePosition(selection);
					// Only the last range can be moved to a different pane, depending on
					// PrintTitlesKind.
					if (!string.IsNullOrEmpty(selectionString) && n == xlSheet.PrintAreas.Count - 1)
					{
						switch (xlSheet.PrintTitlesKind)
						{
							case PrintTitlesKind2.RowsOnly:
								if (!selectionString.Equals(topLeftBuilder) && bottomLeftBuilder.Length == 0)
								{
                                    type = PanePosition.BottomLeft;
								}
								break;
							case PrintTitlesKind2.ColumnsOnly:
                                if (!selectionString.Equals(topLeftBuilder) && topRightBuilder.Length == 0)
                                {
                                    type = PanePosition.TopRight;
								}
								break;
							case PrintTitlesKind2.Both:
								if (!selectionString.Equals(bottomLeftActive) && bottomRightBuilder.Length == 0)
								{
                                    type = PanePosition.BottomRight;
								}
								break;
							default:
								break;
						}
					}

					switch (type)
					{
                        case PanePosition.TopLeft:
							if (n == activeCell || topLeftActive == string.Empty)
							{
								topLeftActive = selectionString.Split(':')[0];
							}
							if (topLeftBuilder.Length > 0)
							{
								topLeftBuilder.Append(' ');
							}
							topLeftBuilder.Append(selectionString);
							break;
                        case PanePosition.TopRight:
							if (n == activeCell || topRightActive == string.Empty)
							{
                                topRightActive = selectionString.Split(':')[0];
							}
							if (topRightBuilder.Length > 0)
							{
								topRightBuilder.Append(' ');
							}
							topRightBuilder.Append(selectionString);
							break;
                        case PanePosition.BottomLeft:
							if (n == activeCell || bottomLeftActive == string.Empty)
							{
								bottomLeftActive = selectionString.Split(':')[0];
							}
							if (bottomLeftBuilder.Length > 0)
							{
								bottomLeftBuilder.Append(' ');
							}
							bottomLeftBuilder.Append(selectionString);
							break;
                        case PanePosition.BottomRight:
							if (n == activeCell || bottomRightActive == string.Empty)
							{
								bottomRightActive = selectionString.Split(':')[0];
							}
							if (bottomRightBuilder.Length > 0)
							{
								bottomRightBuilder.Append(' ');
							}
							bottomRightBuilder.Append(selectionString);
							break;
						default:
							break;
					}
				}

				bool hasSelected = false;
				if (topLeftBuilder.Length > 0)
				{
					xmlWriter.WriteStartElement("selection");
					if (lastSelection.Equals(topLeftBuilder.ToString()))
					{
						switch (xlSheet.PrintTitlesKind)
						{
							case PrintTitlesKind2.RowsOnly:
								xmlWriter.WriteAttributeString("pane", "bottomLeft");
								break;
							case PrintTitlesKind2.ColumnsOnly:
								xmlWriter.WriteAttributeString("pane", "topRight");
								break;
							default:
								break;
						}
						hasSelected = true;
					}

                    bottomLeftBuilder.Remove(0, bottomLeftBuilder.Length);
                    if (!string.IsNullOrEmpty(topLeftActive) && xlSheet.PrintTitlesKind != 0)
					{
                        xmlWriter.WriteAttributeString("activeCell", topLeftActive);
					}
					if (activeCell > 0 && topRightBuilder.Length == 0 && bottomLeftBuilder.Length == 0 && bottomRightBuilder.Length == 0)
					{
						xmlWriter.WriteAttributeString("activeCellId", activeCell.ToString());
					}
					xmlWriter.WriteAttributeString("sqref", topLeftBuilder.ToString());
					xmlWriter.WriteEndElement();
				}

				if (!hasSelected)
				{
                    if (topRightBuilder.Length > 0 || xlSheet.PrintTitlesKind == PrintTitlesKind2.ColumnsOnly || xlSheet.PrintTitlesKind == 0)
					{
						xmlWriter.WriteStartElement("selection");
						xmlWriter.WriteAttributeString("pane", "topRight");
                        if (!string.IsNullOrEmpty(topRightActive) && xlSheet.PrintTitlesKind == PrintTitlesKind2.ColumnsOnly)
						{
                            xmlWriter.WriteAttributeString("activeCell", topRightActive);
						}
						else if (topRightBuilder.Length > 0 && topRightBuilder.ToString().Equals(topRightActive))
						{
                            xmlWriter.WriteAttributeString("activeCell", topRightActive);
						}
						if (topRightBuilder.Length > 0)
						{
							xmlWriter.WriteAttributeString("sqref", topRightBuilder.ToString());
						}
						xmlWriter.WriteEndElement();
					}
				}

				if (!hasSelected)
				{
                    if (bottomLeftBuilder.Length > 0 || xlSheet.PrintTitlesKind == PrintTitlesKind2.RowsOnly || xlSheet.PrintTitlesKind == 0)
					{
						xmlWriter.WriteStartElement("selection");
						xmlWriter.WriteAttributeString("pane", "bottomLeft");
                        if (!string.IsNullOrEmpty(bottomLeftActive) && xlSheet.PrintTitlesKind == PrintTitlesKind2.RowsOnly)
						{
               				xmlWriter.WriteAttributeString("activeCell", bottomLeftActive);
						}
						else if (bottomLeftBuilder.Length > 0 && bottomLeftBuilder.ToString().Equals(bottomLeftActive))
						{
               				xmlWriter.WriteAttributeString("activeCell", bottomLeftActive);
						}
						if (bottomLeftBuilder.Length > 0)
						{
							xmlWriter.WriteAttributeString("sqref", bottomLeftBuilder.ToString());
						}
						xmlWriter.WriteEndElement();
					}
				}

                // A bottom-right selection is written when that pane collected ranges or
                // PrintTitlesKind is 0; its sqref is written only when the top-left pane is empty.
                if (bottomRightBuilder.Length > 0 || xlSheet.PrintTitlesKind == 0)
				{
					xmlWriter.WriteStartElement("selection");
					xmlWriter.WriteAttributeString("pane", "bottomRight");
                    if (!string.IsNullOrEmpty(bottomRightActive))
                    {
                        xmlWriter.WriteAttributeString("activeCell", bottomRightActive);
                    }
                    if (topLeftBuilder.Length == 0 && bottomRightBuilder.Length > 0)
                    {
                        xmlWriter.WriteAttributeString("sqref", bottomRightBuilder.ToString());
                    }
					xmlWriter.WriteEndElement();
				}
			}
			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndElement();

			// Worksheet::SheetFormatPr
			xmlWriter.WriteStartElement("sheetFormatPr");
            // The default column width is divided by DefaultCharWidth to give a width in
            // characters; each col below uses the same conversion.
            float width = (float)xlSheet.DefaultColumnWidth / (float)this._xls.DefaultCharWidth;
			xmlWriter.WriteAttributeString("defaultColWidth", width.ToString(CultureInfo.InvariantCulture));
            // Dividing by 20 gives the default row height in points, e.g. 255 becomes 12.75.
            float height = xlSheet.ColumnLimit / 20f;
			xmlWriter.WriteAttributeString("defaultRowHeight", height.ToString(CultureInfo.InvariantCulture));
            // customHeight is written for any height other than 12.75, and also when bit 4096 of
            // LastColumnSetting is set.
            if (height != 12.75f || (xlSheet.LastColumnSetting & 4096) != 0)
			{
				xmlWriter.WriteAttributeString("customHeight", "1");
			}

            // outlineLevelRow and outlineLevelCol take LastUsedRow and LastUsedColumn when
            // positive.
            if (xlSheet.LastUsedRow > 0)
			{
                xmlWriter.WriteAttributeString("outlineLevelRow", xlSheet.LastUsedRow.ToString());
			}
            if (xlSheet.LastUsedColumn > 0)
			{
                xmlWriter.WriteAttributeString("outlineLevelCol", xlSheet.LastUsedColumn.ToString());
			}
			xmlWriter.WriteEndElement();

            // Get default styles to write out.
            List<SellaRex2> allSellaRexs = new List<SellaRex2>();
            // IndexOf into this list yields the cellXfs position, or -1 for a format not in
            // CellFormats, in which case no style attribute is written.
            foreach (SellaRex2 cidx in this._xls.CellFormats)
            {
                if (!cidx.IsStyle)
                {
                    allSellaRexs.Add(cidx);
                }
            }

			// Worksheet::Cols
            ColumnSpan lastcol = null;
			List<ColumnSpan> columnRuns = new List<ColumnSpan>();
            // Merges consecutive columns with the same visibility, width, format object and
            // outline level into one run by raising its MaxColumn; columns with default settings
            // end the current run and are not written. Widths 500, 500, 500, default, 500 for
            // columns 0 to 4 give runs 0 to 2 and 4 to 4, written as min 1 max 3 and min 5 max 5.
            for (int i = 0; i < xlSheet.Columns.Count; i++)
			{
                Column2 current = xlSheet.Columns.GetColumn(i);
                if (lastcol != null)
                {
                    // Each column is compared with the run's first column, stored as ColumnIndex,
                    // and the format by reference, not by value.
                    Column2 lastTmp = xlSheet.Columns.GetColumn(lastcol.ColumnIndex);
                    if (lastTmp.Visible == current.Visible && lastTmp.Width == current.Width &&
						object.ReferenceEquals(lastTmp.format, current.format) && lastTmp.OutlineLevel == current.OutlineLevel)
                    {
                        lastcol.MaxColumn = lastcol.MaxColumn + 1;
                        continue;
                    }
                }

                if (current.Visible && current.Width == -1 && current.format == null && current.OutlineLevel == 0)
                {
                    lastcol = null;
					continue;
                }

                lastcol = new ColumnSpan(i, i, i);
                columnRuns.Add(lastcol);
			}

			if (columnRuns.Count > 0)
			{
				xmlWriter.WriteStartElement("cols");

				foreach (ColumnSpan column in columnRuns)
				{
					xmlWriter.WriteStartElement("col");

                    Column2 cur = xlSheet.Columns.GetColumn(column.ColumnIndex);

					// Worksheet::Cols::Col
					xmlWriter.WriteAttributeString("min", (1 + column.MinColumn).ToString());
					xmlWriter.WriteAttributeString("max", (1 + column.MaxColumn).ToString());

					if (cur.Visible)
					{
                        // A width of -1 means not set, so the sheet's default width is used.
                        float usedWidth = (float)(cur.Width != -1 ? cur.Width : xlSheet.DefaultColumnWidth) / (float)this._xls.DefaultCharWidth;
						xmlWriter.WriteAttributeString("width", usedWidth.ToString(CultureInfo.InvariantCulture));
					}
					else
					{
						// Hidden columns write width 0; the customWidth check below also covers
						// them.
						xmlWriter.WriteAttributeString("width", "0");
						xmlWriter.WriteAttributeString("hidden", "1");
					}

					if (cur.Format != null)
					{
                        int index = allSellaRexs.IndexOf(cur.Format);
						if (index != -1)
						{
							xmlWriter.WriteAttributeString("style", index.ToString());
						}
					}

					if (cur.Width != -1 || !cur.Visible)
					{
						xmlWriter.WriteAttributeString("customWidth", "1");
					}

					if (cur.OutlineLevel > 0)
					{
						xmlWriter.WriteAttributeString("outlineLevel", cur.OutlineLevel.ToString());
					}

                    if (cur.Collapsed)
                    {
                        xmlWriter.WriteAttributeString("collapsed", "1");
                    }

					xmlWriter.WriteEndElement();
				}

				xmlWriter.WriteEndElement();
			}

			// Worksheet::SheetData
			int relationRIdIdx = 0;

            Dictionary<string, int> hyperlinkDict = new Dictionary<string, int>();
			CellLinkList hyperlinks = new CellLinkList();

			// SheetData::Row
			xmlWriter.WriteStartElement("sheetData");

			// Create Rows
			foreach (ColumnSpan idx in layout.ColumnSpans)
			{
				// Here a ColumnSpan describes one row: ColumnIndex is the zero-based row and
				// MinColumn to MaxColumn the columns to scan. A span of 0 to 0 is widened to the
				// layout's ColumnLimit to ColumnCap.
				int top = idx.ColumnIndex;
				int left = idx.MinColumn;
				int right = idx.MaxColumn;
                if (left == right && right == 0)
                {
                    left = layout.ColumnLimit;
                    right = layout.ColumnCap;
                }

                Row2 thisRow = xlSheet.Rows.GetRow(top);

				xmlWriter.WriteStartElement("row");
				xmlWriter.WriteAttributeString("r", (top + 1).ToString());
				// spans is one-based, e.g. columns 0 to 4 write "1:5".
				xmlWriter.WriteAttributeString("spans", (left + 1).ToString() + ":" + (right + 1).ToString());

				if (!thisRow.Visible)
				{
					xmlWriter.WriteAttributeString("hidden", "1");
				}

				if (thisRow.format != null)
				{
                    int index = allSellaRexs.IndexOf(thisRow.format);
					if (index != -1)
					{
						xmlWriter.WriteAttributeString("s", index.ToString());
						xmlWriter.WriteAttributeString("customFormat", "1");
					}
				}

				// Negative heights are not written; ht is Height / 20, e.g. 300 gives 15.
				if (thisRow.Height >= 0)
				{
                    float height2 = thisRow.Height / 20f;
					xmlWriter.WriteAttributeString("ht", height2.ToString(CultureInfo.InvariantCulture));
					if (thisRow.HasCustomHeight)
						xmlWriter.WriteAttributeString("customHeight", "1");
				}

				if (thisRow.HasOutlineLevel)
				{
					xmlWriter.WriteAttributeString("outlineLevel", thisRow.OutlineLevel.ToString());
				}

				if (thisRow.Collapsed)
				{
					xmlWriter.WriteAttributeString("collapsed", "1");
				}

				// Every column in the span is looked up; positions without a cell are skipped.
				for (int i = left; i <= right; i++)
				{
					Cell2 data = xlSheet.FindCell(top, i);
					if (data != null)
					{
						// The style falls back from the cell's format to the row's, then to the
						// column's.
						SellaRex2 valueStyle = data.Format;
                        if (valueStyle == null)
                        {
                            valueStyle = thisRow.format;
                        }
                        if (valueStyle == null)
                        {
                            valueStyle = xlSheet.Columns.GetColumn(i).format;
                        }
						// Worksheet:SheetData::Row::C
                        if ((data.Value != null && !(data.Value is Image) && !(data.Value is PictureShape))
                            || (data.Text != null || data.FormulaObject != null || (data.Format != null && !data.Format.IsStyle)))
						{
							// A c element is written for a value other than an image or picture,
							// for text, for a formula, or for a non-style format alone; a picture
							// value gets no c element.
							xmlWriter.WriteStartElement("c");
							xmlWriter.WriteAttributeString("r", AlphaEncodeColumn(top, i));

							if (valueStyle != null && !valueStyle.IsStyle)
							{
                                int index = allSellaRexs.IndexOf(valueStyle);
								if (index != -1)
								{
									xmlWriter.WriteAttributeString("s", index.ToString());
								}
							}

                            if (data.Value != null || data.FormulaObject != null)
							{
                                // OutputValue adds the t attribute, the formula and the v element.
                                this.OutputValue(xmlWriter, data.Value, data.FormulaObject);
							}

                            if (data.Text != null)
							{
                                // Cell Text is the hyperlink target; spaces, NUL, 0x01, backspace,
                                // tab and apostrophes are trimmed from both ends first.
                                string text = data.Text.Trim(new char[] { ' ', '\0', '\u0001', '\b', '\t', '\'' });
                                // A repeated target grows the existing link instead of adding one
                                // when the cell lies on the link's next column or next row. A link
                                // at A1 repeated at B1 becomes A1:B1 (ColumnCount 2), and repeated
                                // again at A2 becomes A1:B2 (RowCount 2). Repeats farther away are
                                // dropped, since the text is already in the dictionary.
                                if (hyperlinkDict.ContainsKey(text))
								{
									int indexOfHyperlinkItem = hyperlinkDict[text];
									if (indexOfHyperlinkItem >= 0 && indexOfHyperlinkItem < hyperlinks.Count)
									{
										CellLink hyperlink = hyperlinks[indexOfHyperlinkItem];
										if (hyperlink.Row <= top && top <= hyperlink.Row + hyperlink.RowCount
											&& hyperlink.Column <= i && i <= hyperlink.Column + hyperlink.ColumnCount)
										{
											if (i == hyperlink.Column + hyperlink.ColumnCount)
											{
												hyperlink.ColumnCount = hyperlink.ColumnCount + 1;
											}
											if (top == hyperlink.Row + hyperlink.RowCount)
											{
												hyperlink.RowCount = hyperlink.RowCount + 1;
											}
										}
									}
								}
								else
								{
									// The dictionary value is the link's position in hyperlinks.
									hyperlinkDict.Add(text, hyperlinks.Count);
									hyperlinks.Add(new CellLink(text, top, i));
								}
							}
							xmlWriter.WriteEndElement();
						}
					}
				}
				xmlWriter.WriteEndElement();
			}
			xmlWriter.WriteEndElement();

            // if the sheet is protected, write <sheetProtection> tag:
            if (xlSheet.IsSaved)
            {
                // Protection is written with sheet, objects and scenarios all on whenever IsSaved
                // is true.
                xmlWriter.WriteStartElement("sheetProtection");
                xmlWriter.WriteAttributeString("sheet", "1");
                xmlWriter.WriteAttributeString("objects", "1");
                xmlWriter.WriteAttributeString("scenarios", "1");
                xmlWriter.WriteEndElement();
            }

            // Worksheet::MergeCells
            if (xlSheet.Merges.Count > 0)
			{
				xmlWriter.WriteStartElement("mergeCells");
                xmlWriter.WriteAttributeString("count", xlSheet.Merges.Count.ToString());
                foreach (CellRange4 idx in xlSheet.Merges)
				{
					xmlWriter.WriteStartElement("mergeCell");
                    // Merged ranges are zero-based and encoded to A1 form, e.g. rows 0 to 1 and
                    // columns 0 to 2 give "A1:C2".
                    xmlWriter.WriteAttributeString("ref", AlphaEncodeColumn(idx.FirstRow, idx.FirstCol) + ":" + AlphaEncodeColumn(idx.LastRow, idx.LastCol));
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteEndElement();
			}

			// Worksheet::Hyperlinks
			if (hyperlinks.Count > 0)
			{
				xmlWriter.WriteStartElement("hyperlinks");

				for (int i = 0; i < hyperlinks.Count; i++)
				{
					CellLink idx = hyperlinks[i];
					xmlWriter.WriteStartElement("hyperlink");
					// A link covering several cells writes a range from its anchor to the anchor
					// plus the counts minus one.
					if (idx.RowCount > 1 || idx.ColumnCount > 1)
					{
                        xmlWriter.WriteAttributeString("ref", string.Format("{0}:{1}", AlphaEncodeColumn(idx.Row, idx.Column), AlphaEncodeColumn(idx.Row + idx.RowCount - 1, idx.Column + idx.ColumnCount - 1)));
					}
					else
					{
						xmlWriter.WriteAttributeString("ref", AlphaEncodeColumn(idx.Row, idx.Column));
					}

                    // Links to another sheet of this book become a location and are removed from
                    // the list, so they get no relationship; i steps back so the next item is not
                    // skipped. The links left keep rIds 1, 2, ... in list order, the order
                    // WriteSheetRelationships writes them.
                    if (IsReferenceToOtherSheet(idx.Target, xlSheet.Book))
                    {
                        xmlWriter.WriteAttributeString("location", idx.Target);
                        hyperlinks.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        // relationRIdIdx counts the relationships handed out so far; the drawing
                        // elements at the end continue from it.
                        xmlWriter.WriteAttributeString("r", "id", OfficeRelsNamespace, "rId" + (1 + relationRIdIdx).ToString());
                        relationRIdIdx++;
                    }

					xmlWriter.WriteEndElement();
				}

				xmlWriter.WriteEndElement();
			}

            // PageSetup holds the sheet's conditional formatting ranges here.
            if (xlSheet.PageSetup.Count > 0)
            {
                // Counts the rules still at priority 0 so they can be numbered downwards as they
                // are written, e.g. three such rules get 3, 2 and 1.
                int index = 0;

                foreach (ConditionalFormatting entry in xlSheet.PageSetup)
                {
                    foreach (ConditionalFormatRule cfr in entry.Rules)
                    {
                        if (cfr.Priority == 0)
                        {
                            index++;
                        }
                    }
                }

                foreach (ConditionalFormatting range in xlSheet.PageSetup)
                {
                    xmlWriter.WriteStartElement("conditionalFormatting");
                    xmlWriter.WriteAttributeString("sqref", range.Ranges.ToString());

                    foreach (ConditionalFormatRule cfr in range.Rules)
                    {
                        StringBuilder sb;

                        sb = new StringBuilder();
                        // The operator is the enum name with its first letter lowered, e.g. a
                        // member named GreaterThan becomes "greaterThan"; for types above 2 the
                        // type name replaces it.
                        sb.Append(cfr.OperatorType);
                        sb[0] = char.ToLower(sb[0]);

                        string formatOperator = sb.ToString();

                        sb = new StringBuilder();
                        sb.Append(cfr.Type);
                        sb[0] = char.ToLower(sb[0]);

                        string conditionalFormattingType = sb.ToString();

                        if ((int)cfr.Type > 2)
                        {
                            formatOperator = conditionalFormattingType;
                        }

                        if (cfr.Priority == 0)
                        {
                            // SetPriority stores the value on the rule itself, so it stays set
                            // after this save.
                            cfr.SetPriority(index);
                            index--;
                        }

                        bool rankNeeded = false;
                        bool bottomNeeded = false;
                        bool percentNeeded = false;
                        Dictionary<string, string> formulaIDefs = new Dictionary<string, string>();

                        // Bottom and percent variants are written as type top10 with bottom,
                        // percent and rank attributes; BelowAverage is aboveAverage with
                        // aboveAverage="0"; Expression adds stopIfTrue.
                        switch (cfr.Type)
                        {
                            case XLConditionalFormattingType.Expression:
                                formulaIDefs.Add("stopIfTrue", "1");
                                break;
                            case XLConditionalFormattingType.ContainsText:
                                formulaIDefs.Add("text", cfr.Value.ToString());
                                break;
                            case XLConditionalFormattingType.TimePeriod:
                                formulaIDefs.Add("timePeriod", cfr.Value.ToString());
                                break;
                            case XLConditionalFormattingType.Top10:
                                rankNeeded = true;
                                break;
                            case XLConditionalFormattingType.Bottom10:
                                conditionalFormattingType = "top10";
                                bottomNeeded = rankNeeded = true;
                                break;
                            case XLConditionalFormattingType.Top10Percent:
                                conditionalFormattingType = "top10";
                                rankNeeded = percentNeeded = true;
                                break;
                            case XLConditionalFormattingType.Bottom10Percent:
                                conditionalFormattingType = "top10";
                                rankNeeded = percentNeeded = bottomNeeded = true;
                                break;
                            case XLConditionalFormattingType.BelowAverage:
                                conditionalFormattingType = "aboveAverage";
                                formulaIDefs.Add("aboveAverage", "0");
                                break;
                        }

                        if (percentNeeded)
                        {
                            formulaIDefs.Add("percent", "1");
                        }
                        if (bottomNeeded)
                        {
                            formulaIDefs.Add("bottom", "1");
                        }
                        if (rankNeeded)
                        {
                            int rank = -1;
                            // The rank comes from Value; text that does not parse as an integer
                            // gives 10.
                            if (!int.TryParse(cfr.Value.ToString(), out rank))
                            {
                                rank = 10;
                            }
                            formulaIDefs.Add("rank", rank.ToString());
                        }

                        xmlWriter.WriteStartElement("cfRule");
                        xmlWriter.WriteAttributeString("type", conditionalFormattingType);
                        // dxfId is the running offset, the rule's position in the dxf list
                        // OutputXlStylesXml builds.
                        xmlWriter.WriteAttributeString("dxfId", this._conditionalFormattingOffset.ToString());
                        xmlWriter.WriteAttributeString("priority", cfr.Priority.ToString());
                        xmlWriter.WriteAttributeString("operator", formatOperator);

                        foreach (string key in formulaIDefs.Keys)
                        {
                            xmlWriter.WriteAttributeString(key, formulaIDefs[key]);
                        }

                        // Each non-empty formula gets its own formula child, Formula1 first.
                        if (!string.IsNullOrEmpty(cfr.Formula1))
                        {
                            xmlWriter.WriteStartElement("formula");
                            xmlWriter.WriteValue(cfr.Formula1);
                            xmlWriter.WriteEndElement();
                        }

                        if (!string.IsNullOrEmpty(cfr.Formula2))
                        {
                            xmlWriter.WriteStartElement("formula");
                            xmlWriter.WriteValue(cfr.Formula2);
                            xmlWriter.WriteEndElement();
                        }

                        xmlWriter.WriteEndElement();
                        this._conditionalFormattingOffset += 1;
                    }
                    xmlWriter.WriteEndElement();
                }
            }

			// Print Options
            if (pageSetting.CenterHorizontally || pageSetting.CenterVertically || pageSetting.BlackAndWhite || pageSetting.Draft)
			{
				// Worksheet::PrintOptions
				xmlWriter.WriteStartElement("printOptions");
				// printOptions appears only when one of the four flags is set, and then each set
				// flag adds one attribute.
				if (pageSetting.CenterHorizontally)
				{
					xmlWriter.WriteAttributeString("horizontalCentered", "1");
				}
				if (pageSetting.CenterVertically)
				{
					xmlWriter.WriteAttributeString("verticalCentered", "1");
				}
				if (pageSetting.Draft)
				{
					xmlWriter.WriteAttributeString("headings", "1");
				}
				if (pageSetting.BlackAndWhite)
				{
					xmlWriter.WriteAttributeString("gridLines", "1");
				}
				xmlWriter.WriteEndElement();
			}

			// Worksheet::PageMargins
			xmlWriter.WriteStartElement("pageMargins");
			{
				// The below values are the same as the default values used in Excel.
				double left = (pageSetting.LeftMargin < 0) ? 0.75 : pageSetting.LeftMargin;
				// A negative margin means unset and is replaced per side; values are written with
				// the invariant culture so the decimal separator is always a point.
				double right = (pageSetting.RightMargin < 0) ? 0.75 : pageSetting.RightMargin;
				double top = (pageSetting.TopMargin < 0) ? 1.0 : pageSetting.TopMargin;
				double bottom = (pageSetting.BottomMargin < 0) ? 1.0 : pageSetting.BottomMargin;
				double header = (pageSetting.HeaderMargin < 0) ? 0.5 : pageSetting.HeaderMargin;
				double footer = (pageSetting.FooterMargin < 0) ? 0.5 : pageSetting.FooterMargin;
				CultureInfo numberFormat = CultureInfo.InvariantCulture;
				xmlWriter.WriteAttributeString("left", left.ToString(numberFormat));
				xmlWriter.WriteAttributeString("right", right.ToString(numberFormat));
				xmlWriter.WriteAttributeString("top", top.ToString(numberFormat));
				xmlWriter.WriteAttributeString("bottom", bottom.ToString(numberFormat));
				xmlWriter.WriteAttributeString("header", header.ToString(numberFormat));
				xmlWriter.WriteAttributeString("footer", footer.ToString(numberFormat));
			}
			xmlWriter.WriteEndElement();

			// Worksheet::PageSetup
            if (pageSetting.Draft || pageSetting.Scale != 100 || pageSetting.FirstPageNumber != 1 || pageSetting.DraftQuality
                || pageSetting.FitToWidth != 0 || pageSetting.FitToHeight != 0
				|| pageSetting.BlackAndWhiteMode || pageSetting.AutomaticSize || pageSetting.Landscape || pageSetting.Copies > 1)
			{
				// Worksheet::PageSetup::PageSetup
				xmlWriter.WriteStartElement("pageSetup");
                // paperSize is left out for Letter; other kinds write the PaperKind value as an
                // integer.
                if (pageSetting.PaperKind != PaperKind.Letter)
				{
					xmlWriter.WriteAttributeString("paperSize", ((int)pageSetting.PaperKind).ToString());
				}
                if (pageSetting.Scale != 100)
				{
					xmlWriter.WriteAttributeString("scale", pageSetting.Scale.ToString());
				}
                if (pageSetting.FirstPageNumber != 1)
				{
					xmlWriter.WriteAttributeString("firstPageNumber", pageSetting.FirstPageNumber.ToString());
				}
                // fitToWidth and fitToHeight are written only for a dirty setup and values other
                // than 1.
                if (pageSetting.Dirty && pageSetting.FitToWidth != 1)
				{
                    xmlWriter.WriteAttributeString("fitToWidth", pageSetting.FitToWidth.ToString());
				}
                if (pageSetting.Dirty && pageSetting.FitToHeight != 1)
				{
                    xmlWriter.WriteAttributeString("fitToHeight", pageSetting.FitToHeight.ToString());
				}
                xmlWriter.WriteAttributeString("orientation", pageSetting.AutomaticSize ? "landscape" : "portrait");
                if (pageSetting.DraftQuality)
				{
					xmlWriter.WriteAttributeString("blackAndWhite", "1");
				}
                if (pageSetting.BlackAndWhiteMode)
				{
					xmlWriter.WriteAttributeString("draft", "1");
				}
                if (pageSetting.FirstPageNumber != 1)
				{
					xmlWriter.WriteAttributeString("useFirstPageNumber", "1");
				}
                if (pageSetting.Landscape)
				{
					xmlWriter.WriteAttributeString("pageOrder", "overThenDown");
				}
                if (pageSetting.Copies > 1)
				{
                    xmlWriter.WriteAttributeString("copies", pageSetting.Copies.ToString());
				}
				xmlWriter.WriteEndElement();
			}

			// Worksheet::HeaderFooter
			if (pageSetting.Header.Length > 0 || pageSetting.Footer.Length > 0
                || pageSetting.HeaderLeft.Length > 0 || pageSetting.HeaderCenter.Length > 0
                || pageSetting.FooterLeft.Length > 0 || pageSetting.FooterCenter.Length > 0)
			{
                // RefreshSectionText runs after the emptiness test and before any header or footer
                // text is written.
                pageSetting.RefreshSectionText();

                xmlWriter.WriteStartElement("headerFooter");
                if (pageSetting.HeaderLeft.Length > 0 || pageSetting.HeaderCenter.Length > 0)
                {
                    xmlWriter.WriteAttributeString("differentOddEven", "1");
                }
                if (pageSetting.FooterLeft.Length > 0 || pageSetting.FooterCenter.Length > 0)
				{
					xmlWriter.WriteAttributeString("differentFirst", "1");
				}
                // scaleWithDoc and alignWithMargins are always written, as 1 or 0.
                xmlWriter.WriteAttributeString("scaleWithDoc", pageSetting.ScaleWithDocument ? "1" : "0");
                xmlWriter.WriteAttributeString("alignWithMargins", pageSetting.AlignWithMargins ? "1" : "0");

                if (pageSetting.Header.Length > 0)
				{
					xmlWriter.WriteStartElement("oddHeader");
                    xmlWriter.WriteString(pageSetting.Header);
					xmlWriter.WriteEndElement();
				}
                if (pageSetting.Footer.Length > 0)
				{
					xmlWriter.WriteStartElement("oddFooter");
                    xmlWriter.WriteString(pageSetting.Footer);
					xmlWriter.WriteEndElement();
				}
                if (pageSetting.HeaderLeft.Length > 0)
				{
					xmlWriter.WriteStartElement("evenHeader");
                    xmlWriter.WriteString(pageSetting.HeaderLeft);
					xmlWriter.WriteEndElement();
				}
                if (pageSetting.HeaderCenter.Length > 0)
				{
					xmlWriter.WriteStartElement("evenFooter");
                    xmlWriter.WriteString(pageSetting.HeaderCenter);
					xmlWriter.WriteEndElement();
				}
                if (pageSetting.FooterLeft.Length > 0)
				{
					xmlWriter.WriteStartElement("firstHeader");
                    xmlWriter.WriteString(pageSetting.FooterLeft);
					xmlWriter.WriteEndElement();
				}
                if (pageSetting.FooterCenter.Length > 0)
				{
					xmlWriter.WriteStartElement("firstFooter");
                    xmlWriter.WriteString(pageSetting.FooterCenter);
					xmlWriter.WriteEndElement();
				}

				xmlWriter.WriteEndElement();
			}

			// Worksheet::RowBreaks
            if (layout.RowBreaks.Count > 0)
			{
				xmlWriter.WriteStartElement("rowBreaks");
                xmlWriter.WriteAttributeString("count", layout.RowBreaks.Count.ToString());
                xmlWriter.WriteAttributeString("manualBreakCount", layout.RowBreaks.Count.ToString());

                for (int n = 0; n < layout.RowBreaks.Count; n++)
				{
					xmlWriter.WriteStartElement("brk");
                    // Break ids are one-based, e.g. a break stored as 9 writes id 10; max 16383 is
                    // the last zero-based column index of a 16384-column sheet.
                    xmlWriter.WriteAttributeString("id", (layout.RowBreaks[n] + 1).ToString());
					xmlWriter.WriteAttributeString("max", "16383");
					xmlWriter.WriteAttributeString("man", "1");
					xmlWriter.WriteEndElement();
				}

				xmlWriter.WriteEndElement();
			}

            // Worksheet::ColBreaks
            if (layout.ColumnBreaks.Count > 0)
			{
				xmlWriter.WriteStartElement("colBreaks");
                xmlWriter.WriteAttributeString("count", layout.ColumnBreaks.Count.ToString());
                xmlWriter.WriteAttributeString("manualBreakCount", layout.ColumnBreaks.Count.ToString());

                for (int n = 0; n < layout.ColumnBreaks.Count; n++)
				{
					xmlWriter.WriteStartElement("brk");
                    // max 1048575 is the last zero-based row index of a 1048576-row sheet.
                    xmlWriter.WriteAttributeString("id", (layout.ColumnBreaks[n] + 1).ToString());
					xmlWriter.WriteAttributeString("max", "1048575");
					xmlWriter.WriteAttributeString("man", "1");
					xmlWriter.WriteEndElement();
				}

				xmlWriter.WriteEndElement();
			}

            // Drawing references take the rIds after the external hyperlinks, in the order
            // WritePackage appends their targets: drawing, comment VML, then header/footer VML.
            if (xlSheet.Protection.Count > 0)
			{
				xmlWriter.WriteStartElement("drawing");
				xmlWriter.WriteAttributeString("r", "id", OfficeRelsNamespace, string.Format("rId{0}", 1 + relationRIdIdx));
				xmlWriter.WriteEndElement();
                relationRIdIdx++;
			}
            if (xlSheet.Shapes.Count > 0)
            {
                xmlWriter.WriteStartElement("legacyDrawing");
                xmlWriter.WriteAttributeString("r", "id", OfficeRelsNamespace, string.Format("rId{0}", 1 + relationRIdIdx));
                xmlWriter.WriteEndElement();
                relationRIdIdx++;
            }
            if (xlSheet.HasFilters)
			{
				xmlWriter.WriteStartElement("legacyDrawingHF");
				xmlWriter.WriteAttributeString("r", "id", OfficeRelsNamespace, string.Format("rId{0}", 1 + relationRIdIdx));
				xmlWriter.WriteEndElement();
                relationRIdIdx++;
			}
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();

			// The list now holds only external links, in rId order.
			return hyperlinks;
		}

		/// <summary>
		/// Output xl/worksheets/_rels/sheetN.xml.rels.
		/// </summary>
        internal void WriteSheetRelationships(XmlWriter xmlWriter, CellLinkList links)
		{
			// Writes one Relationship per link with id "rId" + (n + 1) for position n. Types come
			// from ConvertRelationType, so targets found in the archive get their own type and
			// anything else is an External hyperlink, e.g. ../drawings/drawing1.xml becomes the
			// drawing type.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			// Relationships
            xmlWriter.WriteStartElement("Relationships", PackageRelsNamespace);

			for (int n = 0; n < links.Count; n++)
			{
				CellLink hyperlink = links[n];
                string target = hyperlink.Target;
                string rid = (1 + n).ToString();
                string type = this.ConvertRelationType(target);
                xmlWriter.WriteStartElement("Relationship");
                xmlWriter.WriteAttributeString("Id", "rId" + rid);
                xmlWriter.WriteAttributeString("Type", OfficeRelsNamespace + "/" + type);
                xmlWriter.WriteAttributeString("Target", this.HexEncodeUrl(target));
				if (type.Equals("hyperlink"))
				{
					xmlWriter.WriteAttributeString("TargetMode", "External");
				}
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Output xl/commentsN.xml.
		/// </summary>
        internal void WriteComments(XmlWriter xmlWriter, Worksheet xlSheet)
        {
			// Comments without a Binding are skipped. Distinct Text values form the authors list
			// in first-seen order, and each comment's authorId is its Text's position there; the
			// body comes from Binding.Text, written as rich runs when it starts with an RTF
			// header.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			xmlWriter.WriteStartElement("comments", SpreadsheetMlNamespace);

            List<string> authors = new List<string>();
            List<Comment2> comments = new List<Comment2>();
            for (int n = 0; n < xlSheet.Shapes.Count; n++)
            {
                Comment2 c = xlSheet.Shapes.GetComment(n);
                if (c.Binding == null)
                    continue;
                if (!authors.Contains(c.Text))
                {
                    authors.Add(c.Text);
                }
                comments.Add(c);
            }
            
            // Output comments::authors
			xmlWriter.WriteStartElement("authors");
            for (int i = 0; i < authors.Count; i++)
			{
                // Output comments::authors::author
			    xmlWriter.WriteStartElement("author");
                xmlWriter.WriteValue(authors[i]);
			    xmlWriter.WriteEndElement();
			}
			xmlWriter.WriteEndElement();

            // Output comments::commentList
			xmlWriter.WriteStartElement("commentList");
            for (int n = 0; n < comments.Count; n++)
            {
                string data = comments[n].Binding.Text;

                // ref is the comment's cell in A1 form, built by CellAddress.
                CellAddress ci = new CellAddress(comments[n].Row, comments[n].Column);

                xmlWriter.WriteStartElement("comment");
                xmlWriter.WriteAttributeString("ref", ci.ToString());
                xmlWriter.WriteAttributeString("authorId", authors.IndexOf(comments[n].Text).ToString());
                // Output comments::commentList::comment::text
                xmlWriter.WriteStartElement("text");
                if (data.StartsWith("{\\rtf1"))
                {
                    this.OutputRichText(xmlWriter, data);
                }
                else
                {
                    // Plain text goes through WriteElementString without escaping control
                    // characters.
                    this.WriteElementString(xmlWriter, data, "t");
                }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
            }
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Output xl/drawings/drawingN.xml.
		/// </summary>
        internal CellLinkList WriteDrawing(XmlWriter xmlWriter, Worksheet xlSheet)
        {
			// Writes a twoCellAnchor for each PictureShape in Protection; other shape types add
			// nothing. Relationship ids follow list order: a picture's Name, when set, is a
			// hyperlink target added first, then its image. A linked picture followed by an
			// unlinked one gives the link rId1, the first image rId2 and the second image rId3.
			// The returned list becomes the drawing's rels file in the same order.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

            xmlWriter.WriteStartElement("xdr", "wsDr", SpreadsheetDrawingNamespace);
            xmlWriter.WriteAttributeString("xmlns", "xdr", null, SpreadsheetDrawingNamespace);
            xmlWriter.WriteAttributeString("xmlns", "a", null, DrawingMlNamespace);

			CellLinkList hyperlinks = new CellLinkList();
			
            for (int i = 0; i < xlSheet.Protection.Count; i++)
            {
                Shape interc = xlSheet.Protection.GetShape(i);
                PictureShape picture = interc as PictureShape;

                if (picture != null)
                {
                    int index = -1;
                    if (picture.Name != string.Empty)
                    {
                        index = 1 + hyperlinks.Count;
                        hyperlinks.Add(new CellLink(picture.Name));
                    }
                    
                    // ImageImport stores the image once and returns its path relative to
                    // xl/drawings.
                    ImageFormat imgFormat = NormalizeImageFormat(picture.GetPicture().RawFormat);
                    string destName = this.ImageImport(picture.GetPicture(), imgFormat);

                    // cid is the image's rId number; 1024 + cid also becomes the shape id.
                    int cid = 1 + hyperlinks.Count;
                    hyperlinks.Add(new CellLink(destName));

                    // Without a book the row and column limits default to 1048575 and 18277.
                    int maxRow = xlSheet.Book != null ? xlSheet.Book.MaxRows - 1 : 1048575;
                    int maxCol = xlSheet.Book != null ? xlSheet.Book.MaxColumns - 1 : 18277;

                    // TopLeft and BottomRight are added to the offsets of column GroupLevel and
                    // row Position to give sheet positions. The from column and row are found for
                    // the absolute top-left, and the out values become the from offsets.
                    int originalX = xlSheet.ColumnOffset(interc.GroupLevel);
                    int originalY = xlSheet.RowOffset(interc.Position);
                    int tmpX = interc.BottomRight.X + originalX;
                    int tmpY = interc.BottomRight.Y + originalY;
                    int gridXX = Math.Min(xlSheet.ColumnAtOffsetFromOut(0, interc.TopLeft.X + originalX, out originalX), maxCol);
                    int gridYY = Math.Min(xlSheet.RowAtOffsetFromOut(0, interc.TopLeft.Y + originalY, out originalY), maxRow);
                    int offxx = originalX;
                    int offyy = originalY;

                    // The bottom-right search starts at the from column and row, so the end point
                    // is first made relative to them; the out values become the to offsets.
                    tmpX -= xlSheet.ColumnOffset(gridXX);
                    tmpY -= xlSheet.RowOffset(gridYY);

                    int gridXX2 = Math.Min(xlSheet.ColumnAtOffsetFromOut(gridXX, tmpX, out originalX), maxCol);
                    int gridYY2 = Math.Min(xlSheet.RowAtOffsetFromOut(gridYY, tmpY, out originalY), maxRow);

                    int w = originalX;
                    int h = originalY;

                    xmlWriter.WriteStartElement("twoCellAnchor", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteAttributeString("editAs", "oneCell");
                    xmlWriter.WriteStartElement("from", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteStartElement("col", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteValue(gridXX.ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("colOff", SpreadsheetDrawingNamespace);
                    // Offsets are multiplied by EmuPerPixel to give EMUs.
                    xmlWriter.WriteValue((offxx * EmuPerPixel).ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("row", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteValue(gridYY.ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("rowOff", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteValue((offyy * EmuPerPixel).ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("to", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteStartElement("col", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteValue(gridXX2.ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("colOff", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteValue((w * EmuPerPixel).ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("row", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteValue(gridYY2.ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("rowOff", SpreadsheetDrawingNamespace);
                    xmlWriter.WriteValue((h * EmuPerPixel).ToString());
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();

                    if (interc is PictureShape)
                    {
                        xmlWriter.WriteStartElement("pic", SpreadsheetDrawingNamespace);
                        xmlWriter.WriteStartElement("nvPicPr", SpreadsheetDrawingNamespace);
                        xmlWriter.WriteStartElement("cNvPr", SpreadsheetDrawingNamespace);
                        xmlWriter.WriteAttributeString("id", (1024 + cid).ToString());
                        if (picture.Title != string.Empty)
                        {
                            xmlWriter.WriteAttributeString("name", picture.Title);
                        }
                        else
                        {
                            xmlWriter.WriteAttributeString("name", string.Format("Picture {0}", cid));
                        }
                        // A hyperlink on the picture refers to the rId recorded for its Name.
                        if (index != -1)
                        {
                            xmlWriter.WriteStartElement("hlinkClick", DrawingMlNamespace);
                            xmlWriter.WriteAttributeString("xmlns", "r", null, OfficeRelsNamespace);
                            xmlWriter.WriteAttributeString("r", "id", OfficeRelsNamespace, string.Format("rId{0}", index.ToString()));
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteStartElement("cNvPicPr", SpreadsheetDrawingNamespace);
                        xmlWriter.WriteStartElement("picLocks", DrawingMlNamespace);
                        xmlWriter.WriteAttributeString("noChangeAspect", "1");
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteStartElement("blipFill", SpreadsheetDrawingNamespace);
                        {
                            xmlWriter.WriteStartElement("blip", DrawingMlNamespace);
                            xmlWriter.WriteAttributeString("xmlns", "r", null, OfficeRelsNamespace);
                            xmlWriter.WriteAttributeString("r", "embed", OfficeRelsNamespace, string.Format("rId{0}", cid.ToString()));
                            xmlWriter.WriteAttributeString("cstate", "print");

                            // A non-empty PictureColor adds a clrChange whose source and target
                            // use the same hex text, the target carrying the color's alpha byte as
                            // its alpha value.
                            if (picture.PictureColor != Color.Empty)
                            {
                                StringBuilder b1 = new StringBuilder();
                                b1.Append(picture.PictureColor.B.ToString("X2"));
                                b1.Append(picture.PictureColor.G.ToString("X2"));
                                b1.Append(picture.PictureColor.R.ToString("X2"));

                                xmlWriter.WriteStartElement("clrChange", DrawingMlNamespace);

                                xmlWriter.WriteStartElement("clrFrom", DrawingMlNamespace);
                                {
                                    xmlWriter.WriteStartElement("srgbClr", DrawingMlNamespace);
                                    xmlWriter.WriteAttributeString("val", b1.ToString());
                                    xmlWriter.WriteEndElement();
                                }
                                xmlWriter.WriteEndElement();

                                xmlWriter.WriteStartElement("clrTo", DrawingMlNamespace);
                                {
                                    xmlWriter.WriteStartElement("srgbClr", DrawingMlNamespace);
                                    xmlWriter.WriteAttributeString("val", b1.ToString());
                                    xmlWriter.WriteStartElement("alpha", DrawingMlNamespace);
                                    xmlWriter.WriteAttributeString("val", 
                                        picture.PictureColor.A.ToString());
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteEndElement();
                                }
                                xmlWriter.WriteEndElement();

                                xmlWriter.WriteEndElement();
                            }

                            // 0.5 is the neutral ratio; only a ratio that differs writes its
                            // value, Brightness or Contrast times 1000 and rounded.
                            if (picture.BrightnessRatio != 0.5f || picture.ContrastRatio != 0.5f)
                            {
                                xmlWriter.WriteStartElement("lum", DrawingMlNamespace);
                                if (picture.BrightnessRatio != 0.5f)
                                {
                                    int lumValue = (int)Math.Round(picture.Brightness * 1000f);
                                    xmlWriter.WriteAttributeString("bright", lumValue.ToString());
                                }
                                if (picture.ContrastRatio != 0.5f)
                                {
                                    int lumValue = (int)Math.Round(picture.Contrast * 1000f);
                                    xmlWriter.WriteAttributeString("contrast", lumValue.ToString());
                                }
                                xmlWriter.WriteEndElement();
                            }

                            // Black and white is written as grayscale plus a bi-level threshold of
                            // 50000.
                            if (picture.Mode == PictureEffect.Grayscale)
                            {
                                xmlWriter.WriteStartElement("grayscl", DrawingMlNamespace);
                                xmlWriter.WriteEndElement();
                            }
                            else if (picture.Mode == PictureEffect.BlackAndWhite)
                            {
                                xmlWriter.WriteStartElement("grayscl", DrawingMlNamespace);
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("biLevel", DrawingMlNamespace);
                                xmlWriter.WriteAttributeString("thresh", "50000");
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();

                            xmlWriter.WriteStartElement("srcRect", DrawingMlNamespace);
                            // Crop fractions become srcRect values in 1/100000 of the size, e.g.
                            // 0.25 gives 25000; sides at zero are left out.
                            if (picture.CropLeft > 0f)
                            {
                                xmlWriter.WriteAttributeString("l",
                                    ((int)Math.Round(picture.CropLeft * 100000f)).ToString());
                            }
                            if (picture.CropTop > 0f)
                            {
                                xmlWriter.WriteAttributeString("t",
                                    ((int)Math.Round(picture.CropTop * 100000f)).ToString());
                            }
                            if (picture.CropRight > 0f)
                            {
                                xmlWriter.WriteAttributeString("r",
                                    ((int)Math.Round(picture.CropRight * 100000f)).ToString());
                            }
                            if (picture.CropBottom > 0f)
                            {
                                xmlWriter.WriteAttributeString("b",
                                    ((int)Math.Round(picture.CropBottom * 100000f)).ToString());
                            }
                            xmlWriter.WriteEndElement();

                            xmlWriter.WriteStartElement("stretch", DrawingMlNamespace);
                            {
                                xmlWriter.WriteStartElement("fillRect", DrawingMlNamespace);
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();

                        // Recomputes the shape's absolute origin and size from the anchor cells
                        // and their offsets for the xfrm element.
                        tmpX = xlSheet.ColumnOffset(gridXX) + offxx;
                        tmpY = xlSheet.RowOffset(gridYY) + offyy;
                        originalX = xlSheet.ColumnOffset(gridXX2) + w - tmpX;
                        originalY = xlSheet.RowOffset(gridYY2) + h - tmpY;

                        xmlWriter.WriteStartElement("spPr", SpreadsheetDrawingNamespace);
                        xmlWriter.WriteAttributeString("bwMode", "auto");
                        {
                            xmlWriter.WriteStartElement("xfrm", DrawingMlNamespace);
                            {
                                if (interc.Rotation != 0f)
                                {
                                    // Rotation times 60000, the DrawingML angle unit, e.g. 90
                                    // gives 5400000.
                                    xmlWriter.WriteAttributeString("rot", ((int)Math.Round(interc.Rotation * 60000f)).ToString());
                                }
                                xmlWriter.WriteStartElement("off", DrawingMlNamespace);
                                xmlWriter.WriteAttributeString("x", (tmpX * EmuPerPixel).ToString());
                                xmlWriter.WriteAttributeString("y", (tmpY * EmuPerPixel).ToString());
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("ext", DrawingMlNamespace);
                                xmlWriter.WriteAttributeString("cx", (originalX * EmuPerPixel).ToString());
                                xmlWriter.WriteAttributeString("cy", (originalY * EmuPerPixel).ToString());
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();

                            xmlWriter.WriteStartElement("prstGeom", DrawingMlNamespace);
                            xmlWriter.WriteAttributeString("prst", "rect");
                            xmlWriter.WriteStartElement("avLst", DrawingMlNamespace);
                            xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();

                            xmlWriter.WriteStartElement("noFill", DrawingMlNamespace);
                            xmlWriter.WriteEndElement();

                            if (interc.LineWidth > 0f)
                            {
                                xmlWriter.WriteStartElement("ln", DrawingMlNamespace);
                                // Line width times 635 and rounded, the same scale as EmuPerPixel.
                                xmlWriter.WriteAttributeString("w", ((int)Math.Round(635f * interc.LineWidth)).ToString());
                                if (interc.LineStyle != 0)
                                {
                                    xmlWriter.WriteAttributeString("cmpd", TypeOfAdornmentToString(interc.LineStyle));
                                }
                                if (interc.LineColor != Color.Transparent)
                                {
                                    xmlWriter.WriteStartElement("solidFill", DrawingMlNamespace);
                                    xmlWriter.WriteStartElement("srgbClr", DrawingMlNamespace);
                                    xmlWriter.WriteAttributeString("val", SellaRex2.ToArgbHex(interc.LineColor).Substring(2));
                                    xmlWriter.WriteEndElement();
                                    xmlWriter.WriteEndElement();
                                }
                                xmlWriter.WriteStartElement("prstDash", DrawingMlNamespace);
                                xmlWriter.WriteAttributeString("val", XmlLineDashToString(interc.LineDash));
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("miter", DrawingMlNamespace);
                                xmlWriter.WriteAttributeString("lim", "800000");
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("headEnd", DrawingMlNamespace);
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteStartElement("tailEnd", DrawingMlNamespace);
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteEndElement();
                            }
                        }
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteEndElement();
                    }

					// Every anchor ends with an empty clientData element.
					xmlWriter.WriteStartElement("clientData", SpreadsheetDrawingNamespace);
					xmlWriter.WriteEndElement();

					xmlWriter.WriteEndElement();
                }
			}

			xmlWriter.WriteEndElement();
            return hyperlinks;
        }

		/// <summary>
		/// Output xl/drawings/_rels/drawingN.xml.rels.
		/// </summary>
        internal void WriteDrawingRelationships(XmlWriter xmlWriter, CellLinkList hyperlinkTable)
		{
			// Uses the same numbering as WriteSheetRelationships: "rId" + (i + 1) for position i,
			// types from ConvertRelationType. WriteDrawing and WriteVmlDrawing list targets in the
			// order they wrote r:id, r:embed and relid values, so the ids match.
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

			// Relationships
            xmlWriter.WriteStartElement("Relationships", PackageRelsNamespace);

			for (int i = 0; i < hyperlinkTable.Count; i++)
			{
				string target = hyperlinkTable[i].Target;
                string rid = (1 + i).ToString();
                string type = this.ConvertRelationType(target);
                xmlWriter.WriteStartElement("Relationship");
                xmlWriter.WriteAttributeString("Id", "rId" + rid);
                xmlWriter.WriteAttributeString("Type", OfficeRelsNamespace + "/" + type);
                xmlWriter.WriteAttributeString("Target", this.HexEncodeUrl(target));
				if (type.Equals("hyperlink"))
				{
					xmlWriter.WriteAttributeString("TargetMode", "External");
				}
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Output xl/drawings/vmlDrawingN.vml.
		/// </summary>
        internal CellLinkList WriteVmlDrawing(XmlWriter xmlWriter, Worksheet xlSheet, bool commentsPart)
		{
            // Writes a VML part rooted at an xml element, with no XML declaration. The
            // header/footer form also holds the page setup's header and footer pictures; comments
            // from Shapes are written in either form. The returned list holds one image target per
            // picture, in rId order, for the VML rels file.
            xmlWriter.WriteStartElement("xml");
            xmlWriter.WriteAttributeString("xmlns", "v", null, VmlNamespace);
            xmlWriter.WriteAttributeString("xmlns", "o", null, OfficeVmlNamespace);
            xmlWriter.WriteAttributeString("xmlns", "x", null, ExcelVmlNamespace);
            xmlWriter.WriteRaw(Environment.NewLine);

            List<object> images = new List<object>();
            List<Comment2> comments = new List<Comment2>();
            CellLinkList hyperlinkTable = new CellLinkList();
            ShapeType st = commentsPart ? ShapeType.TextBox : ShapeType.PictureFrame;
            int maxId = 1;

            // header and footer pictures
            PageSetup ps = xlSheet.FormatSettings;

            if (!commentsPart && ps != null)
            {
                // Each slot is added only when it holds a PictureShape with an image, in left,
                // center, right order for header then footer.
                if (ps.HeaderLeftPicture is PictureShape && ((PictureShape)ps.HeaderLeftPicture).GetPicture() != null)
                    images.Add(ps.HeaderLeftPicture);
                if (ps.HeaderCenterPicture is PictureShape && ((PictureShape)ps.HeaderCenterPicture).GetPicture() != null)
                    images.Add(ps.HeaderCenterPicture);
                if (ps.HeaderRightPicture is PictureShape && ((PictureShape)ps.HeaderRightPicture).GetPicture() != null)
                    images.Add(ps.HeaderRightPicture);
                if (ps.FooterLeftPicture is PictureShape && ((PictureShape)ps.FooterLeftPicture).GetPicture() != null)
                    images.Add(ps.FooterLeftPicture);
                if (ps.FooterCenterPicture is PictureShape && ((PictureShape)ps.FooterCenterPicture).GetPicture() != null)
                    images.Add(ps.FooterCenterPicture);
                if (ps.FooterRightPicture is PictureShape && ((PictureShape)ps.FooterRightPicture).GetPicture() != null)
                    images.Add(ps.FooterRightPicture);
            }

            // For each comment
            foreach (Comment2 comment in xlSheet.Shapes)
            {
                comments.Add(comment);
                // Leaves maxId one past the highest comment Order, counting each comment: Orders 1
                // and 2 give 3. Picture spids start at 1024 + maxId, after comment ids 1024 +
                // Order, here _x0000_s1027 after s1025 and s1026.
                maxId = Math.Max(maxId, comment.Order);
                maxId += 1;
            }

            // Output defaults:
            xmlWriter.WriteStartElement("shapelayout", OfficeVmlNamespace);
            xmlWriter.WriteAttributeString("v", "ext", VmlNamespace, "edit");
            xmlWriter.WriteRaw(Environment.NewLine + " ");
            xmlWriter.WriteStartElement("idmap", OfficeVmlNamespace);
            xmlWriter.WriteAttributeString("v", "ext", VmlNamespace, "edit");
            xmlWriter.WriteAttributeString("data", "1");
            xmlWriter.WriteEndElement();
            xmlWriter.WriteRaw(Environment.NewLine);
            xmlWriter.WriteEndElement();

            // A 21600 by 21600 coordinate space, used in the shape type's coordsize and in its
            // path and formulas.
            int coordsizex = 21600;
            int coordsizey = 21600;

            xmlWriter.WriteStartElement("shapetype", VmlNamespace);
            // The shape type id comes from the ShapeType value: TextBox for the comment form,
            // PictureFrame otherwise.
            xmlWriter.WriteAttributeString("id",  "_x0000_t" + ((ushort)st).ToString());
            xmlWriter.WriteAttributeString("coordsize", string.Format("{0},{1}", coordsizex, coordsizey));

            // With pictures the type uses spt 75 with a fixed path and the formula list below;
            // with only comments it gets a rectangle path over the coordinate space,
            // "m,l,21600r21600,l21600,xe".
            if (images.Count > 0)
            {
                xmlWriter.WriteAttributeString("o", "spt", OfficeVmlNamespace, 75.ToString());
                xmlWriter.WriteAttributeString("o", "preferrelative", OfficeVmlNamespace, "t");
                xmlWriter.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
                xmlWriter.WriteAttributeString("filled", "f");
                xmlWriter.WriteAttributeString("stroked", "f");
            }
            else if (comments.Count > 0)
            {
                xmlWriter.WriteAttributeString("o", "spt", OfficeVmlNamespace, ((ushort)st).ToString());
                xmlWriter.WriteAttributeString("path", string.Format("m,l,{0}r{1},l{0},xe", coordsizex, coordsizey));
            }
            xmlWriter.WriteRaw(Environment.NewLine + " ");
            
            xmlWriter.WriteStartElement("stroke", VmlNamespace);
            xmlWriter.WriteAttributeString("joinstyle", "miter");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteRaw(Environment.NewLine + " ");
            if (images.Count > 0)
            {
                xmlWriter.WriteStartElement("formulas", VmlNamespace);
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", "sum @0 1 0");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", "sum 0 0 @1");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", "prod @2 1 2");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelWidth", coordsizex));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelHeight", coordsizey));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", "sum @0 0 1");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", "prod @6 1 2");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelWidth", coordsizex));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", string.Format("sum @8 {0} 0", coordsizex));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelHeight", coordsizey));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteStartElement("f", VmlNamespace);
                xmlWriter.WriteAttributeString("eqn", string.Format("sum @10 {0} 0", coordsizey));
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + "  ");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteRaw(Environment.NewLine + " ");
            }

            xmlWriter.WriteStartElement("path", VmlNamespace);
            if (images.Count > 0)
            {
                xmlWriter.WriteAttributeString("o", "extrusionok", OfficeVmlNamespace, "f");
            }
            xmlWriter.WriteAttributeString("gradientshapeok", "t");
            xmlWriter.WriteAttributeString("o", "connecttype", OfficeVmlNamespace, "rect");
            xmlWriter.WriteEndElement();

            xmlWriter.WriteRaw(Environment.NewLine + " ");
            if (images.Count > 0)
            {
                xmlWriter.WriteStartElement("lock", OfficeVmlNamespace);
                xmlWriter.WriteAttributeString("v", "ext", VmlNamespace, "edit");
                xmlWriter.WriteAttributeString("aspectratio", "t");
                xmlWriter.WriteEndElement();

                xmlWriter.WriteRaw(Environment.NewLine);
            }
            xmlWriter.WriteEndElement();

            if (images.Count > 0)
            {
                int index = 0;
                foreach (PictureShape img in images)
                {
                    Rectangle bounds = img.Bounds;

                    // Bounds are divided by 20 to give points for the style, e.g. 2400 gives
                    // 120pt.
                    float width = bounds.Width / 20f;
                    string styleWidth = width.ToString(CultureInfo.InvariantCulture);
                    float height = bounds.Height / 20f;
                    string styleHeight = height.ToString(CultureInfo.InvariantCulture);
                    
                    xmlWriter.WriteStartElement("shape", VmlNamespace);
                    xmlWriter.WriteAttributeString("id", img.Title);
                    // The shape id is the picture's Title; spid continues after the comment ids.
                    xmlWriter.WriteAttributeString("o", "spid", OfficeVmlNamespace, "_x0000_s" + (1024 + maxId + index).ToString());
                    xmlWriter.WriteAttributeString("type", "#_x0000_t" + ((ushort)img.ShapeKind).ToString());
                    xmlWriter.WriteStartAttribute("style");
                    xmlWriter.WriteRaw(string.Format("position:absolute;margin-left:0;margin-top:0;width:{0}pt;height:{1}pt;", styleWidth, styleHeight));
                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    // z-index follows picture order, starting at 1.
                    xmlWriter.WriteRaw(string.Format("z-index:{0}", index + 1));
                    xmlWriter.WriteEndAttribute();

                    if (img.LineWidth > 0f)
                    {
                        // Border weight is LineWidth / 20 in points.
                        float borderWeightInPt = img.LineWidth / 20f;
                        string strBorderWeight = borderWeightInPt.ToString(CultureInfo.InvariantCulture);
                        xmlWriter.WriteAttributeString("stroked", "t");
                        xmlWriter.WriteAttributeString("strokecolor", SellaRex2.DescribeColor(img.LineColor));
                        xmlWriter.WriteAttributeString("strokeweight", string.Format("{0}pt", strBorderWeight));
                    }

                    xmlWriter.WriteRaw(Environment.NewLine + " ");

                    ImageFormat destFormat = NormalizeImageFormat(img.GetPicture().RawFormat);
                    string destName = this.ImageImport(img.GetPicture(), destFormat);

                    // Each picture adds one image target, numbered by its position in the returned
                    // list.
                    int cid = 1 + hyperlinkTable.Count;
                    hyperlinkTable.Add(new CellLink(destName));

                    xmlWriter.WriteStartElement("imagedata", VmlNamespace);
                    xmlWriter.WriteAttributeString("o", "relid", OfficeVmlNamespace, string.Format("rId{0}", 
                        cid));
                    xmlWriter.WriteAttributeString("o", "title", OfficeVmlNamespace, img.ImageName);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("lock", OfficeVmlNamespace);
                    xmlWriter.WriteAttributeString("v", "ext", VmlNamespace, "edit");
                    xmlWriter.WriteAttributeString("rotation", "t");
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteEndElement();

                    index += 1;
                }
            }

            if (comments.Count > 0)
            {
                foreach (Comment2 comment in comments)
                {
                    // The note's style size uses the offsets of the comment's column and row
                    // divided by 20.
                    float width = xlSheet.ColumnOffset(comment.Column) / 20f;
                    string styleWidth = width.ToString(CultureInfo.InvariantCulture);
                    float height = xlSheet.RowOffset(comment.Row) / 20f;
                    string styleHeight = height.ToString(CultureInfo.InvariantCulture);

                    xmlWriter.WriteStartElement("shape", VmlNamespace);
                    // Comment shape ids are 1024 + Order, e.g. Order 1 gives _x0000_s1025.
                    xmlWriter.WriteAttributeString("id", "_x0000_s" + (1024 + comment.Order).ToString());
                    xmlWriter.WriteAttributeString("type", "#_x0000_t" + ((ushort)comment.Binding.ShapeKind).ToString());
                    xmlWriter.WriteStartAttribute("style");
                    xmlWriter.WriteRaw(string.Format("position:absolute;margin-left:0;margin-top:0;width:{0}pt;height:{1}pt;z-index:1;",
                        styleWidth, styleHeight));
                    xmlWriter.WriteRaw(string.Format("visibility:{0}", comment.Visible ? "visible" : "hidden"));
                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteEndAttribute();

                    xmlWriter.WriteAttributeString("fillcolor", SellaRex2.DescribeColor(comment.Binding.FillBackColor));
                    xmlWriter.WriteAttributeString("o", "insetmode", OfficeVmlNamespace, "auto");

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("fill", VmlNamespace);
                    xmlWriter.WriteAttributeString("color2", SellaRex2.DescribeColor(comment.Binding.FillBackColor));
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("shadow", VmlNamespace);
                    xmlWriter.WriteAttributeString("on", "t");
                    xmlWriter.WriteAttributeString("color", "black");
                    xmlWriter.WriteAttributeString("obscured", "t");
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("path", VmlNamespace);
                    xmlWriter.WriteAttributeString("o", "connecttype", OfficeVmlNamespace, "none");
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("textbox", VmlNamespace);
                    xmlWriter.WriteAttributeString("style", "mso-direction-alt:auto");
                    xmlWriter.WriteStartElement("div");
                    xmlWriter.WriteAttributeString("style", "text-align:left");
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("ClientData", ExcelVmlNamespace);
                    xmlWriter.WriteAttributeString("ObjectType", "Note");
                    
                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("MoveWithCells", ExcelVmlNamespace);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("SizeWithCells", ExcelVmlNamespace);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    {
                        // The anchor is found as in WriteDrawing, but both ends are searched from
                        // column and row 0; results are cast to ushort, with 32767 as limit when
                        // there is no book.
                        Point xy = comment.Binding.TopLeft;
                        Point wh = comment.Binding.BottomRight;

                        int maxRow = xlSheet.Book != null ? xlSheet.Book.MaxRows - 1 : 32767;
                        int maxCol = xlSheet.Book != null ? xlSheet.Book.MaxColumns - 1 : 32767;
                        int originalX = xlSheet.ColumnOffset(comment.Binding.GroupLevel);
                        int originalY = xlSheet.RowOffset(comment.Binding.Position);
                        int endX = wh.X + originalX;
                        int endY = wh.Y + originalY;

                        ushort x = (ushort)Math.Min(xlSheet.ColumnAtOffsetFromOut(0, xy.X + originalX, out originalX), maxCol);
                        ushort y = (ushort)Math.Min(xlSheet.RowAtOffsetFromOut(0, xy.Y + originalY, out originalY), maxRow);
                        ushort offxx = (ushort)originalX;
                        ushort offyy = (ushort)originalY;

                        ushort x2 = (ushort)Math.Min(xlSheet.ColumnAtOffsetFromOut(0, endX, out originalX), maxCol);
                        ushort y2 = (ushort)Math.Min(xlSheet.RowAtOffsetFromOut(0, endY, out originalY), maxRow);
                        ushort w = (ushort)originalX;
                        ushort h = (ushort)originalY;

                        xmlWriter.WriteStartElement("Anchor", ExcelVmlNamespace);
                        xmlWriter.WriteRaw(Environment.NewLine + "  ");
                        // Eight values: start column, offset, start row, offset, end column,
                        // offset, end row, offset, each offset divided by 15 and rounded, e.g. 300
                        // gives 20.
                        xmlWriter.WriteValue(string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}",
                            x, 
                            (int)Math.Round(offxx / 15f), 
                            y, 
                            (int)Math.Round(offyy / 15f), 
                            x2, 
                            (int)Math.Round(w / 15f), 
                            y2, 
                            (int)Math.Round(h / 15f)));
                        xmlWriter.WriteEndElement();
                    }

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("AutoFill", ExcelVmlNamespace);
                    xmlWriter.WriteValue(false);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("Row", ExcelVmlNamespace);
                    // Row and Column are written zero-based, as stored.
                    xmlWriter.WriteValue(comment.Row);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    xmlWriter.WriteStartElement("Column", ExcelVmlNamespace);
                    xmlWriter.WriteValue(comment.Column);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteRaw(Environment.NewLine + " ");
                    // An empty Visible element marks a note shown at all times; hidden notes omit
                    // it.
                    if (comment.Visible)
                    {
                        xmlWriter.WriteStartElement("Visible", ExcelVmlNamespace);
                        xmlWriter.WriteEndElement();
                    }

                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteRaw(Environment.NewLine);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteRaw(Environment.NewLine);
                }
            }
            
            xmlWriter.WriteEndElement();
            return hyperlinkTable;
		}

		/// <summary>
		/// Output xl/sharedStrings.xml.
		/// </summary>
		private void OutputXlSharedStringsXml(XmlWriter xmlWriter)
		{
            // Writes the shared strings in index order 0 to UniqueCount - 1, so positions match
            // the indices OutputValue writes for "s" cells. count is the total number of uses and
            // uniqueCount the number of entries; RTF strings become runs, others escaped plain
            // text.
            SharedStringTable sharedResources = this._xls.SharedStrings;
			xmlWriter.WriteStartDocument(true);
			xmlWriter.WriteRaw(Environment.NewLine);

            xmlWriter.WriteStartElement("sst", SpreadsheetMlNamespace);
            xmlWriter.WriteAttributeString("count", sharedResources.Occurrences.ToString());
            xmlWriter.WriteAttributeString("uniqueCount", sharedResources.UniqueCount.ToString());

			for (int i = 0; i < sharedResources.UniqueCount; i++)
			{
				string eachItem = sharedResources.GetString(i);
				xmlWriter.WriteStartElement("si");
                if (eachItem.StartsWith("{\\rtf1"))
                {
					this.OutputRichText(xmlWriter, eachItem);
				}
				else
				{
                    this.WriteElementString(xmlWriter, eachItem, "t", true);
				}
				xmlWriter.WriteEndElement();
			}

			xmlWriter.WriteEndElement();
			xmlWriter.WriteEndDocument();
		}

		/// <summary>
		/// Write element string.
		/// </summary>
		private void WriteElementString(XmlWriter xmlWriter, string text, string localName)
		{
			// Form without escaping of control characters.
			this.WriteElementString(xmlWriter, text, localName, false);
		}

        /// <summary>
        /// With escape set, control characters other than CR and LF become _xHHHH_, e.g. a tab
        /// becomes "_x0009_". Text with leading or trailing whitespace gets xml:space="preserve" so
        /// readers keep it. An empty string writes an empty element.
        /// </summary>
        private void WriteElementString(XmlWriter xmlWriter, string text, string localName, bool escape)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (escape && ch < ' ' && ch != '\r' && ch != '\n')
                {
                    builder.Append("_x").Append(((int)ch).ToString("X4")).Append('_');
                }
                else
                {
                    builder.Append(ch);
                }
            }
            // Each escape replaces one character with seven, so an unchanged length means nothing
            // was escaped and the original string is kept.
            if (builder.Length != text.Length)
                text = builder.ToString();
            xmlWriter.WriteStartElement(localName);
			if (text.Length > 0)
			{
                if (char.IsWhiteSpace(text, 0) || char.IsWhiteSpace(text, text.Length - 1))
				{
					xmlWriter.WriteAttributeString("xml", "space", null, "preserve");
				}
			}
            xmlWriter.WriteString(text);
            xmlWriter.WriteEndElement();
		}

		private void OutputRichText(XmlWriter xmlWriter, string instance)
		{
            // Parses the RTF into plain text and a map from character position to font index, then
            // writes runs: each holds an rPr for the font starting there and the text up to the
            // next position. For "HelloWorld" with positions 0 and 5 the runs are "Hello" and
            // "World", each with its font. The keys need to come in ascending order; a position at
            // or before the current one adds another rPr to the same run.
            int pos = 0;
            RtfParser richtextConverter = new RtfParser(this._xls);
            richtextConverter.RtfText = instance;

			// RichText
			xmlWriter.WriteStartElement("r");
            foreach (int cidx in richtextConverter.FontIndexes.Keys)
			{
                if (cidx > pos)
				{
                    this.WriteElementString(xmlWriter, richtextConverter.PlainText.Substring(pos, cidx - pos), "t");
                    pos = cidx;
					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("r");
				}

                int fontIndex = richtextConverter.FontIndexes[cidx];
                // The font index refers to the workbook's FontRecords.
                ExcelFont cell = this._xls.FontRecords[fontIndex];
                WriteFont(xmlWriter, cell, true);
			}

            this.WriteElementString(xmlWriter, richtextConverter.PlainText.Substring(pos), "t");
			xmlWriter.WriteEndElement();
		}

        /// <summary>
        /// Compares only red, green and blue; alpha is ignored.
        /// </summary>
        internal static bool ColorsMatch(Color color1, Color color2)
		{
            return color1.R == color2.R && color1.G == color2.G && color1.B == color2.B;
		}

		/// <summary>
		/// Tests a color against separate red, green and blue bytes, ignoring alpha.
		/// </summary>
		internal static bool ColorMatchesRgb(Color target, byte red, byte green, byte blue)
		{
            return target.R == red && target.G == green && target.B == blue;
		}

        /// <summary>
        /// Form for fonts and fills: not a border, theme lookup allowed.
        /// </summary>
        internal void WriteColorElement(XmlWriter xmlWriter, string cellname, Color color)
        {
            this.WriteColorElement(xmlWriter, cellname, color, false, true);
		}

        internal void WriteColorElement(XmlWriter xmlWriter, string cellname, Color color, bool forBorder)
        {
            this.WriteColorElement(xmlWriter, cellname, color, forBorder, true);
        }

		/// <summary>
		/// Chooses the color form. In border form, index 64 with matching RGB becomes auto,
		/// anything else rgb. Otherwise the order is a theme match (forBackground set and index not
		/// 64), auto for index 32767 with matching RGB, indexed when the workbook's or the default
		/// palette has the same RGB at that index, and rgb as the last resort.
		/// </summary>
		internal void WriteColorElement(XmlWriter xmlWriter, string cellname, Color color, 
            bool forBorder, bool forBackground)
		{
			xmlWriter.WriteStartElement(cellname);

			int colorindex = this._xls.ColorToIndex(color);
			if (forBorder)
			{
                // Use RGB.
				if (colorindex == 64 && ColorsMatch(color, this._xls.IndexToColor(colorindex)))
				{
					xmlWriter.WriteAttributeString("auto", "1");
				}
				else
				{
					xmlWriter.WriteAttributeString("rgb", SellaRex2.ToArgbHex(color));
				}
			}
			else
			{
				int theme;
				double shade;
				if (forBackground && colorindex != 64 && this._xls.TryMatchThemeColor(color, out theme, out shade))
				{
					xmlWriter.WriteAttributeString("theme", theme.ToString());
					if (shade != 0)
					{
						// The tint is written only when the theme match needed a shade.
						xmlWriter.WriteAttributeString("tint", shade.ToString(CultureInfo.InvariantCulture));
					}
				}
                else if (colorindex == 32767 && ColorsMatch(color, this._xls.IndexToColor(colorindex)))
				{
					xmlWriter.WriteAttributeString("auto", "1");
				}
				else if (ColorsMatch(color, this._xls.IndexToColor(colorindex)) || ColorsMatch(color, SellaRex2.IndexToColor(colorindex)))
				{
					xmlWriter.WriteAttributeString("indexed", colorindex.ToString());
				}
				else
				{
					xmlWriter.WriteAttributeString("rgb", SellaRex2.ToArgbHex(color));
				}
			}

			xmlWriter.WriteEndElement();
		}

        /// <summary>
        /// Writes a font element for the styles part.
        /// </summary>
        internal void WriteFont(XmlWriter xmlWriter, ExcelFont font)
        {
            this.WriteFont(xmlWriter, font, false);
        }

        /// <summary>
        /// With addRich the element names become rPr and rFont for a rich text run. Any underline
        /// writes a bare u element, whatever its style.
        /// </summary>
        private void WriteFont(XmlWriter xmlWriter, ExcelFont font, bool addRich)
        {
            xmlWriter.WriteStartElement(addRich ? "rPr" : "font");

			// Workbook::Fonts::Font::VertAlign
			if (font.Script != 0)
			{
				xmlWriter.WriteStartElement("vertAlign");
                xmlWriter.WriteAttributeString("val", font.Script == XLFontScript.Superscript ? "superscript" : "subscript");
				xmlWriter.WriteEndElement();
			}

            if (font.IsBold)
			{
				xmlWriter.WriteElementString("b", "");
			}

            if (font.IsItalic)
			{
				xmlWriter.WriteElementString("i", "");
			}

            if (font.Underline != 0)
			{
				xmlWriter.WriteElementString("u", "");
			}

            if (font.IsStrikeout)
			{
				xmlWriter.WriteElementString("strike", "");
			}

			// Workbook::Fonts::Font::Sz
			xmlWriter.WriteStartElement("sz");
            xmlWriter.WriteAttributeString("val", font.FontSize.ToString(CultureInfo.InvariantCulture));
			xmlWriter.WriteEndElement();

			// Workbook::Fonts::Font::Color
            if (font.FontColor != Color.FromArgb(0, 0xff, 0xff, 0xff) && font.FontColor != Color.FromArgb(0xff, 0, 0, 0))
			{
                this.WriteColorElement(xmlWriter, "color", font.FontColor);
			}

			// Workbook::Fonts::Font::Name
			xmlWriter.WriteStartElement(addRich ? "rFont" : "name");
            xmlWriter.WriteAttributeString("val", font.FontName);
			xmlWriter.WriteEndElement();

			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Writes a cell's t attribute, formula and cached value. Strings use their shared string
		/// index ("s"), or the text itself ("str") when a formula produced it; integers, floats and
		/// dates have no type; bool is "b"; errors and NaN or infinite doubles are "e". A cell with
		/// no formula and no value result, such as an empty string, gets nothing.
		/// </summary>
		private void OutputValue(XmlWriter xmlWriter, object value, CellFormula xFormula)
		{
			string calculatedresult = string.Empty;
			string type = string.Empty;

			if (value is string || value is StringBuilder)
			{
                if (value.ToString().Length > 0)
				{
					if (xFormula != null)
					{
						calculatedresult = value.ToString();
						type = "str";
					}
					else
					{
                        // v holds the string's position in the shared string table, which
                        // OutputXlSharedStringsXml writes in index order.
                        calculatedresult = this._xls.SharedStrings.IndexOf(value.ToString()).ToString();
                        type = "s";
					}
				}
			}
			else if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong)
			{
                calculatedresult = value.ToString();
			}
			else if (value is float || value is double || value is decimal)
			{
                // Floats pass through decimal so the double gets the float's shortest decimal
                // value. For example, 0.1f becomes 0.1, not 0.100000001490116.
                // NaN, infinity and floats beyond decimal's range, which decimal cannot hold, go straight to double.
                double tmpValue = value is float && Math.Abs((float)value) < 7.9e28f ? Convert.ToDouble(Convert.ToDecimal(value)) : Convert.ToDouble(value);
				if (double.IsNaN(tmpValue))
				{
                    calculatedresult = "#N/A";
                    type = "e";
				}
				else if (double.IsInfinity(tmpValue))
				{
                    calculatedresult = "#DIV/0!";
                    type = "e";
                }
				else
				{
                    calculatedresult = tmpValue.ToString(CultureInfo.InvariantCulture);
				}
			}
			else if (value is bool)
			{
                calculatedresult = (bool)value ? "1" : "0";
				type = "b";
			}
			else if (value is DateTime)
			{
				// Dates are written as the serial number Cell2.FromDateTime returns, so only the
				// style makes them display as dates.
				double newValue = Cell2.FromDateTime((DateTime)value);
				calculatedresult = newValue.ToString(CultureInfo.InvariantCulture);
			}
			else if (value is Exception)
			{
                calculatedresult = ((Exception)value).Message;
                // An error message containing N/A is written empty, but the "e" type is kept.
                if (calculatedresult.IndexOf("N/A") != -1)
                {
                    calculatedresult = string.Empty;
                }
                type = "e";
			}
            else if (xFormula != null)
            {
                // With no usable value, the formula's own result decides the type; only an error
                // message is kept as value, other results cache an empty string or 0.
                if (xFormula.GetValue() is string)
                {
                    calculatedresult = string.Empty;
                    type = "str";
                }
                else if (xFormula.GetValue() is bool)
                {
                    calculatedresult = string.Empty;
                    type = "b";
                }
                else if (xFormula.GetValue() is Exception)
                {
                    calculatedresult = ((Exception)xFormula.GetValue()).Message;
                    if (calculatedresult.IndexOf("N/A") != -1)
                    {
                        calculatedresult = string.Empty;
                    }
                    type = "e";
                }
                else if (xFormula.GetValue() is double && double.IsNaN((double)xFormula.GetValue()))
                {
                    calculatedresult = string.Empty;
                    type = "str";
                }
                else
                {
                    // Any other result, numbers included, caches 0.
                    calculatedresult = "0";
                }
            }
            if (xFormula != null || calculatedresult != string.Empty || type != string.Empty)
            {
                if (type != string.Empty)
                {
                    xmlWriter.WriteAttributeString("t", type);
                }
                if (xFormula != null)
                {
                    // Table reference formulas are not written unless they are data tables; the
                    // cached value still is.
                    if (!xFormula.IsTableReference || xFormula.IsDataTable)
                    {
                        xmlWriter.WriteStartElement("f");
                        if (xFormula.IsSharedFormula)
                        {
                            // Shared formulas write "array" or "shared", ref when they span cells,
                            // ca when the calculation mode is non-zero or the formula is volatile,
                            // and si when it has a sheet index; the formula text is written only
                            // for a multi-cell formula.
                            xmlWriter.WriteAttributeString("t", xFormula.IsArrayFormula ? "array" : "shared");
                            if (xFormula.IsMultiCellReference)
                                xmlWriter.WriteAttributeString("ref", xFormula.GetRange().ToString());
                            if (this._xls.CalcMode != 0 || (xFormula.GetFlags() & FormulaFlags.Volatile) != 0)
                            {
                                xmlWriter.WriteAttributeString("ca", "1");
                            }
                            int si = xFormula.GetIndexInSheet();
                            if (si >= 0)
                            {
                                xmlWriter.WriteAttributeString("si", si.ToString());
                            }
                            if (xFormula.IsMultiCellReference)
                                xmlWriter.WriteValue(xFormula.ArrayText);
                        }
                        else if (xFormula.IsDataTable)
                        {
                            xmlWriter.WriteAttributeString("t", "dataTable");
                            xmlWriter.WriteAttributeString("ref", xFormula.GetRange().ToString());
                            if (this._xls.CalcMode != 0 || (xFormula.GetFlags() & FormulaFlags.Volatile) != 0)
                            {
                                xmlWriter.WriteAttributeString("ca", "1");
                            }
                            xmlWriter.WriteAttributeString("dt2D", (xFormula.GetFlags() & FormulaFlags.RangeFlag) != 0 ? "1" : "0");
                            xmlWriter.WriteAttributeString("dtr", (xFormula.GetFlags() & FormulaFlags.RowInput) != 0 ? "1" : "0");
                            // r1 and r2 are A1 references of the data table's input cells, rows
                            // one-based; r2 only when an offset is non-zero.
                            xmlWriter.WriteAttributeString("r1", string.Format("{0}{1}", CellAddress.ToColumnName(xFormula.GetBaseColumn()), xFormula.GetBaseRow() + 1));
                            if (xFormula.GetOffsetRow() > 0 || xFormula.GetOffsetColumn() > 0)
                            {
                                xmlWriter.WriteAttributeString("r2", string.Format("{0}{1}", CellAddress.ToColumnName(xFormula.GetOffsetColumn()), xFormula.GetOffsetRow() + 1));
                            }
                        }
                        else
                        {
                            if (this._xls.CalcMode != 0 || (xFormula.GetFlags() & FormulaFlags.Volatile) != 0)
                            {
                                xmlWriter.WriteAttributeString("ca", "1");
                            }
                            xmlWriter.WriteValue(xFormula.ToText());
                        }
                        xmlWriter.WriteEndElement();
                    }
                }
                // The cached value is escaped, and an empty string still writes an empty v
                // element.
                this.WriteElementString(xmlWriter, calculatedresult, "v", true);
            }
		}
		#endregion

        #region Conversion of Embedded Images To Native Image
        /// <summary>
        /// Extension from the image's RawFormat, used for the media part name and its Default
        /// content type.
        /// </summary>
        private static string GetImageExtension(Image target)
        {
            return GetImageExtension(target.RawFormat);
        }

		/// <summary>
		/// Normalizes first, so icons and memory bitmaps both map to png; an unlisted format throws
		/// ArgumentException, which ends the save.
		/// </summary>
		private static string GetImageExtension(ImageFormat target)
		{
            target = NormalizeImageFormat(target);
            if (target == ImageFormat.Icon) return "ico";
            else if (target == ImageFormat.MemoryBmp) return "png";
            else if (target == ImageFormat.Png) return "png";
            else if (target == ImageFormat.Gif) return "gif";
            else if (target == ImageFormat.Jpeg) return "jpeg";
            else if (target == ImageFormat.Emf) return "emf";
            else if (target == ImageFormat.Wmf) return "wmf";
            else if (target == ImageFormat.Tiff) return "tif";
            else if (target == ImageFormat.Bmp) return "bmp";
            else throw new ArgumentException();
		}

        /// <summary>
        /// Image.RawFormat can return an ImageFormat object other than the static properties, so
        /// each format is compared by reference and then by Guid and mapped to the static instance,
        /// letting later == checks work. Icons become Png; unknown formats are returned as given.
        /// </summary>
        private static ImageFormat NormalizeImageFormat(ImageFormat formatOrig)
        {
            if (formatOrig == ImageFormat.Emf || formatOrig.Guid.Equals(ImageFormat.Emf.Guid))
            {
                return ImageFormat.Emf;
            }
            if (formatOrig == ImageFormat.Wmf || formatOrig.Guid.Equals(ImageFormat.Wmf.Guid))
            {
                return ImageFormat.Wmf;
            }
            if (formatOrig == ImageFormat.Jpeg || formatOrig.Guid.Equals(ImageFormat.Jpeg.Guid))
            {
                return ImageFormat.Jpeg;
            }
            if (formatOrig == ImageFormat.Png || formatOrig.Guid.Equals(ImageFormat.Png.Guid))
            {
                return ImageFormat.Png;
            }
            if (formatOrig == ImageFormat.Gif || formatOrig.Guid.Equals(ImageFormat.Gif.Guid))
            {
                return ImageFormat.Gif;
            }
            if (formatOrig == ImageFormat.Bmp || formatOrig.Guid.Equals(ImageFormat.Bmp.Guid))
            {
                return ImageFormat.Bmp;
            }
            if (formatOrig == ImageFormat.Tiff || formatOrig.Guid.Equals(ImageFormat.Tiff.Guid))
            {
                return ImageFormat.Tiff;
            }
            if (formatOrig == ImageFormat.MemoryBmp || formatOrig.Guid.Equals(ImageFormat.MemoryBmp.Guid))
            {
                return ImageFormat.MemoryBmp;
            }
            if (formatOrig == ImageFormat.Icon || formatOrig.Guid.Equals(ImageFormat.Icon.Guid))
            {
                return ImageFormat.Png;
            }
            return formatOrig;
        }

        /// <summary>
        /// Metafiles are converted by DrawingWriter.GetMetafileBytes; memory bitmaps are saved as
        /// PNG, other formats in their own format.
        /// </summary>
        internal static byte[] ImageToBytes(Image target, ImageFormat format)
        {
            if (format == ImageFormat.Emf || format == ImageFormat.Wmf)
            {
                return DrawingWriter.GetMetafileBytes(target as Metafile);
            }
            using (MemoryStream stream = new MemoryStream())
            {
                if (format.Guid.Equals(ImageFormat.MemoryBmp.Guid))
                {
                    format = ImageFormat.Png;
                }
                target.Save(stream, format);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Redraws an EMF into a new metafile recorded into a memory stream, with a 1 by 1 bitmap's
        /// device context as reference, and returns the recorded bytes. The frame is the source's
        /// Width and Height in pixels.
        /// </summary>
        internal static byte[] MetafileToBytes(Metafile emfImage)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (Bitmap bitmap = new Bitmap(1, 1))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        IntPtr hdc = graphics.GetHdc();
                        RectangleF rectangleF = new RectangleF(0f, 0f, emfImage.Width, emfImage.Height);
                        Metafile metafile = new Metafile(memoryStream, hdc, rectangleF, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
                        using (Graphics graphics2 = Graphics.FromImage(metafile))
                        {
                            graphics2.DrawImage(emfImage, 0f, 0f);
                        }
                        graphics.ReleaseHdc(hdc);
                        memoryStream.Flush();
                    }
                }
                return memoryStream.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// A relationship target for a sheet, drawing or VML rels file; for cell hyperlinks it also
        /// carries the anchor cell and the size of the covered range. The one-argument constructor
        /// serves part links, anchored at 0, 0.
        /// </summary>
        internal class CellLink
        {
            internal readonly string Target;
            internal readonly int Row;
            internal readonly int Column;
            private int _rowCount;
            private int _colCount;

            internal CellLink(string target) : this(target, 0, 0)
            {
            }

            internal CellLink(string target, int row, int column)
            {
                this.Target = target;
                this.Row = row;
                this.Column = column;
                // A new link covers one cell; WriteWorksheet grows the counts as repeats are
                // found.
                this.RowCount = 1;
                this.ColumnCount = 1;
            }

            internal int RowCount
            {
                get
                {
                    return this._rowCount;
                }
                set
                {
                    this._rowCount = value;
                }
            }

            internal int ColumnCount
            {
                get
                {
                    return this._colCount;
                }
                set
                {
                    this._colCount = value;
                }
            }
        }

        /// <summary>
        /// Relationship list that ignores any item past 65530; Collection&lt;T&gt;.Add goes through
        /// InsertItem, so extra links are dropped without an error.
        /// </summary>
        internal class CellLinkList : Collection<CellLink>
        {
            protected override void InsertItem(int index, CellLink item)
            {
                if (this.Count >= 65530)
                    return;
                base.InsertItem(index, item);
            }

            public CellLinkList()
            {
            }
        }

        /// <summary>
        /// Column range with an extra index. For cols runs, ColumnIndex is the run's first column
        /// and MinColumn to MaxColumn its range; in SheetLayout.ColumnSpans, ColumnIndex is the row
        /// and MinColumn to MaxColumn the columns to scan.
        /// </summary>
        internal class ColumnSpan
        {
            private int _minColumn;
            private int _maxColumn;
            private int _columnIndex;

            internal int MinColumn
            {
                get
                {
                    return this._minColumn;
                }
                set
                {
                    this._minColumn = value;
                }
            }

            internal int MaxColumn
            {
                get
                {
                    return this._maxColumn;
                }
                set
                {
                    this._maxColumn = value;
                }
            }
            
            internal int ColumnIndex
            {
                get
                {
                    return this._columnIndex;
                }
                private set
                {
                    this._columnIndex = value;
                }
            }

            internal ColumnSpan(int columnIndex, int minColumn, int maxColumn)
            {
                this.ColumnIndex = columnIndex;
                this.MinColumn = minColumn;
                this.MaxColumn = maxColumn;
            }
        }

        /// <summary>
        /// Per-sheet data WriteWorksheet reads: limit and cap corners for dimension, one ColumnSpan
        /// per row for sheetData, and zero-based break positions.
        /// </summary>
        internal class SheetLayout
        {
            private int _rowLimit;
            private int _rowCap;
            private int _columnLimit;
            private int _columnCap;
            private List<int> _rowBreaks;
            private List<int> _columnBreaks;
            private List<ColumnSpan> _columnSpans;

            internal int RowLimit
            {
                get
                {
                    return this._rowLimit;
                }
                set
                {
                    this._rowLimit = value;
                }
            }

            internal int RowCap
            {
                get
                {
                    return this._rowCap;
                }
                set
                {
                    this._rowCap = value;
                }
            }

            internal int ColumnLimit
            {
                get
                {
                    return this._columnLimit;
                }
                set
                {
                    this._columnLimit = value;
                }
            }

            internal int ColumnCap
            {
                get
                {
                    return this._columnCap;
                }
                set
                {
                    this._columnCap = value;
                }
            }

            internal List<int> RowBreaks
            {
                get
                {
                    return this._rowBreaks;
                }
                private set
                {
                    this._rowBreaks = value;
                }
            }

            internal List<int> ColumnBreaks
            {
                get
                {
                    return this._columnBreaks;
                }
                private set
                {
                    this._columnBreaks = value;
                }
            }

            internal List<ColumnSpan> ColumnSpans
            {
                get
                {
                    return this._columnSpans;
                }
                private set
                {
                    this._columnSpans = value;
                }
            }

            /// <summary>
            /// Limits start at the row and column counts and caps at 0; ClampLimits brings a limit
            /// down to its cap once the caps are set.
            /// </summary>
            internal SheetLayout(Worksheet sheet)
            {
                this.RowCap = 0;
                this.ColumnCap = 0;
                this.RowLimit = sheet.Rows.Count;
                this.ColumnLimit = sheet.Columns.Count;
                this.RowBreaks = new List<int>();
                this.ColumnBreaks = new List<int>();
                this.ColumnSpans = new List<ColumnSpan>();
            }

            /// <summary>
            /// Lowers each limit to its cap, so the dimension start never lies past its end; e.g.
            /// RowLimit 50 with RowCap 9 becomes 9.
            /// </summary>
            internal void ClampLimits()
            {
                if (this.RowLimit > this.RowCap)
                    this.RowLimit = this.RowCap;
                if (this.ColumnLimit > this.ColumnCap)
                    this.ColumnLimit = this.ColumnCap;
            }
        }

        /// <summary>
        /// Supplies streams for sheet parts: temp files when the workbook reports IsRecalcPending
        /// at construction, memory streams otherwise. Disposing deletes every temp file it created.
        /// </summary>
        internal class TempFileScope : IDisposable
        {
            private Workbook _xls;
            private List<string> _storedPath;

            internal TempFileScope(Workbook xls)
            {
                this._xls = xls;
                if (this._xls.IsRecalcPending)
                {
                    this._storedPath = new List<string>();
                }
            }

            /// <summary>
            /// Explicit implementation, reached through IDisposable as the using block in
            /// WritePackage does; it runs after the loop has already disposed each stream.
            /// </summary>
            void IDisposable.Dispose()
            {
                if (this._storedPath != null)
                {
                    foreach (string filename in this._storedPath)
                    {
                        File.Delete(filename);
                    }
                    this._storedPath.Clear();
                    this._storedPath = null;
                }
            }

            /// <summary>
            /// Path.GetTempFileName creates an empty file and returns its name; FileMode.Create
            /// reopens it for writing, and the path is kept for deletion.
            /// </summary>
            public Stream CreateTempStream()
            {
                if (this._xls.IsRecalcPending)
                {
                    string temporaryPath = Path.GetTempFileName();
                    this._storedPath.Add(temporaryPath);
                    return new FileStream(temporaryPath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                }
                else
                {
                    return new MemoryStream();
                }
            }
        }
	}
}
