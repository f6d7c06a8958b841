/*
 * Reads an Office Open XML workbook package from a zip file or stream into a C1XLBook. Load first
 * reads the package-level parts (content types, relationships, core properties, theme, styles and
 * shared strings), then workbook.xml to create the sheets, and then, when asked, each worksheet
 * with its comments and drawings. The early passes fill lookup tables that the later passes read:
 * relationship targets by context and number, part overrides, shared strings by index,
 * differential formats and decoded images by path. Sheet loading resolves rIds, style indices and
 * string indices against these tables, so Load(zipFile) must run before LoadSheet on the same
 * reader. Each parser is a forward-only XmlReader loop that switches on element names and strips
 * an x: or a: prefix where one is used. Broken structure is reported through Assert.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace C1.ZenraFen
{
	/// <summary>
	/// Reads workbooks stored in the Office Open XML format
	/// </summary>
	internal class OpenXmlReader
	{
		/// <summary>
		/// Relationship targets for each context. The outer key is an empty string for the package,
		/// "workbook" for the workbook, a worksheet part name such as "sheet1", or a drawing file
		/// name without its extension. The inner key is the number taken from the Id, for example
		/// "rId3" gives 3.
		/// </summary>
		Dictionary<string, Dictionary<int, string>> _rels;
		/// <summary>
		/// Default entries of [Content_Types].xml, mapping a file extension to its content type.
		/// </summary>
		Dictionary<string, string> _contTypes;
		/// <summary>
		/// Override entries of [Content_Types].xml, keyed by part name with a leading slash, such
		/// as "/xl/sharedStrings.xml". Sst and the VBA step test membership here, so a part that is
		/// not declared as an Override is treated as absent even when the archive holds it.
		/// </summary>
		Dictionary<string, string> _sst;
		/// <summary>
		/// Decoded images keyed by zip entry path, so a picture that several shapes embed is
		/// decoded only once per load.
		/// </summary>
		Dictionary<string, System.Drawing.Image> _imgs;
		/// <summary>
		/// The first xf record that LoadStyles marks with formatFlag. ReadSheetData gives each cell
		/// that has a value but no style its own clone of this record.
		/// </summary>
		XLStyle _defStyle;
		/// <summary>
		/// Shared strings in document order; a cell with t="s" uses its v text as an index into
		/// this list. An item with runs is stored as the Rtf text of an XLRichText instead of plain
		/// text.
		/// </summary>
		List<string> _sstList;
		/// <summary>
		/// Archive currently being read. LoadSheet sets it so that LoadDrawing and LoadVmlDrawing
		/// can open image parts by path while they parse.
		/// </summary>
		C1.C1Zip.C1ZipFile _zipFile;
		C1XLBook _book;
		/// <summary>
		/// Differential formats in the order of the dxfs section, so a cfRule dxfId is a direct
		/// index into this list.
		/// </summary>
		List<XLConditionalFormattingRule> _dxfs;

		/// <summary>
		/// The constructor
		/// </summary>
		/// <param name="book">A current workbook</param>
		public OpenXmlReader(C1XLBook book)
		{
			// All lookup tables start empty; Load fills them, and LoadSheet and its parsers read
			// them.
			_sst = new Dictionary<string, string>();
			_contTypes = new Dictionary<string, string>();
			_rels = new Dictionary<string, Dictionary<int, string>>();
			_sstList = new List<string>();
			_imgs = new Dictionary<string, System.Drawing.Image>();
			_dxfs = new List<XLConditionalFormattingRule>();
			_book = book;
		}

		/// <summary>
		/// True when the content types list an Override for the shared strings part; only then does
		/// Load try to read xl/sharedStrings.xml.
		/// </summary>
		public bool Sst
		{
			get 
			{ 
				return _sst.ContainsKey("/xl/sharedStrings.xml"); 
			}
		}

		/// <summary>
		/// Loads workbook from the specified file
		/// </summary>
		/// <param name="fileName">A Path name of file</param>
		/// <param name="fillSheets">Specify to fill with data sheets or save it, default is <c>true</c></param>
		public void Load(string fileName, bool fillSheets)
		{
			// The file must exist before the zip is opened; a missing file is reported as a bad
			// Open XML file.
			Assert(System.IO.File.Exists(fileName));

			// The archive is disposed as soon as this call returns, so all sheet data has to be
			// read inside it when fillSheets is true.
			using (C1.C1Zip.C1ZipFile zipFile = new C1.C1Zip.C1ZipFile(fileName))
			{
				Load(zipFile, fillSheets);
			}
		}

		/// <summary>
		/// Loads workbook from stream
		/// </summary>
		/// <param name="stream">A stream containing an Excel file</param>
		/// <param name="fillSheets">Specify to fill with data sheets or save it, default is <c>true</c></param>
		public void Load(System.IO.Stream stream, bool fillSheets)
		{
			// Unlike the file overload, this overload does not wrap the archive in using, so it is
			// not disposed here.
			C1.C1Zip.C1ZipFile zipFile = new C1.C1Zip.C1ZipFile(stream);
			Load(zipFile, fillSheets);
		}

		/// <summary>
		/// Structure check used by every parser in this class: a false condition reports
		/// Strings.BadOpenXmlFile through C1XLBook.Throw.
		/// </summary>
		static void Assert(bool cond)
		{
			if (!cond)
				C1XLBook.Throw(Strings.BadOpenXmlFile, true);
		}

		/// <summary>
		/// Switches the book to Excel2007 compatibility for the whole load and restores the
		/// previous mode in the finally block, so the old mode comes back even when parsing fails.
		/// StartLoad always runs first; FinishLoad runs only when sheets were filled, so with
		/// fillSheets false the book ends up with its sheet list but no sheet content.
		/// </summary>
		public void Load(C1.C1Zip.C1ZipFile zipFile, bool fillSheets)
		{
			CompatibilityMode mode = _book.CompatibilityMode;
			_book.CompatibilityMode = CompatibilityMode.Excel2007;
			try
			{
				_book.StartLoad();
				// Parses the package; an exception here skips FinishLoad but still reaches the
				// finally block.
				LoadInternal(zipFile, fillSheets);

				if (fillSheets)
				{
					_book.FinishLoad();
				}
			}
			finally
			{
				_book.CompatibilityMode = mode;
			}
		}

		/// <summary>
		/// Reads the package parts, then workbook.xml, then the VBA project, then each sheet. The
		/// order matters: LoadWorkbook needs the "workbook" relationships and the FileFormat that
		/// content types set, and LoadSheet needs the styles, shared strings and sheet list read
		/// before it.
		/// </summary>
		public void LoadInternal(C1.C1Zip.C1ZipFile zipFile, bool fillSheets)
		{
			// Kept so that drawing parsers can open image parts while sheets are read.
			_zipFile = zipFile;

			Load(zipFile);

			// Zip entry keys have no leading slash, unlike the part names held in the override
			// table.
			C1.C1Zip.C1ZipEntry entry = zipFile.Entries["xl/workbook.xml"];
			Assert(entry != null);
			using (var stream = entry.OpenReader())
			{
				using (var reader = System.Xml.XmlReader.Create(stream))
				{
					LoadWorkbook(reader);
				}
			}

			// The VBA part is read only when workbook.xml gave a code name, and LoadWorkbook keeps
			// a code name only when a GUID was also parsed from fileVersion.
			if (!string.IsNullOrEmpty(_book.vbaCodeName))
			{
				string vbaPath = "/xl/vbaProject.bin";
				// A code name without an Override for the VBA part clears both the code name and
				// the GUID, so the book is not left pointing at code it does not hold.
				if (_sst.ContainsKey(vbaPath))
				{
					// Substring(1) drops the leading slash to form the entry key, giving
					// "xl/vbaProject.bin".
					entry = zipFile.Entries[vbaPath.Substring(1)];
					Assert(entry != null);
					using (var stream = entry.OpenReader())
					{
						using (var ms = new System.IO.MemoryStream())
						{
							// Copies the part in 4096-byte chunks until Read returns 0, then
							// stores the raw bytes in vbaCodeData.
							byte[] buf = new byte[4096];
							int n;
							while ((n = stream.Read(buf, 0, buf.Length)) > 0)
								ms.Write(buf, 0, n);
							stream.Flush();
							_book.vbaCodeData = ms.ToArray();
						}
					}
				}
				else
				{
					_book.vbaCodeName = string.Empty;
					_book.vbaCodeGuid = System.Guid.Empty;
				}
			}

			// Sheets.Count is read on every pass because LoadSheet removes the current sheet and
			// all later ones when a worksheet part is missing; the loop then ends because i is no
			// longer below the count.
			if (fillSheets)
			{
				for (int i = 0; i < _book.Sheets.Count; i++)
					LoadSheet(zipFile, i);
			}
		}

		/// <summary>
		/// Reads the package parts that every sheet depends on, in a fixed order. Content types
		/// come first because they set FileFormat and decide whether shared strings exist; then
		/// package and workbook relationships; then the optional core properties and theme. Styles
		/// come before shared strings because LoadStyles clears the book font list that rich-text
		/// runs in shared strings then add to.
		/// </summary>
		void Load(C1.C1Zip.C1ZipFile zipFile)
		{
			C1.C1Zip.C1ZipEntry entry;

			// [Content_Types].xml is required; a package without it is reported as bad.
			entry = zipFile.Entries["[Content_Types].xml"];
			Assert(entry != null);
			using (var stream = entry.OpenReader())
			{
				using (var reader = System.Xml.XmlReader.Create(stream))
				{
					LoadContentTypes(reader);
				}
			}

			entry = zipFile.Entries["_rels/.rels"];
			Assert(entry != null);
			using (var stream = entry.OpenReader())
			{
				using (var reader = System.Xml.XmlReader.Create(stream))
				{
					// Package-level relationships are stored under the empty-string context.
					Load(reader, string.Empty);
				}
			}

			entry = zipFile.Entries["xl/_rels/workbook.xml.rels"];
			Assert(entry != null);
			using (var stream = entry.OpenReader())
			{
				using (var reader = System.Xml.XmlReader.Create(stream))
				{
					// Stored under "workbook"; LoadWorkbook resolves the r:id of each sheet
					// against this map.
					Load(reader, "workbook");
				}
			}

			// Optional information
			entry = zipFile.Entries["docProps/core.xml"];
			// Core properties are optional; only the creator is read from them.
			if (entry != null) 
			{
				using (var stream = entry.OpenReader()) 
				{
					using (var reader = System.Xml.XmlReader.Create(stream)) 
					{
						LoadCoreProperties(reader);
					}
				}
			}

			// Optional information
			entry = zipFile.Entries["xl/theme/theme1.xml"];
			// The theme is optional and is read before styles, which look up theme-indexed colors
			// through GetThemeColor.
			if (entry != null) 
			{
				using (var stream = entry.OpenReader()) 
				{
					using (var reader = System.Xml.XmlReader.Create(stream)) 
					{
						LoadTheme(reader);
					}
				}
			}

			// styles.xml is required; it supplies the fonts, fills, borders and xf records that
			// cell s indices refer to.
			entry = zipFile.Entries["xl/styles.xml"];
			Assert(entry != null);
			using (var stream = entry.OpenReader())
			{
				using (var reader = System.Xml.XmlReader.Create(stream))
				{
					LoadStyles(reader);
				}
			}

			// Shared strings are read only when declared as an Override and present in the
			// archive; otherwise the shared string list stays empty and any t="s" cell fails its
			// index check.
			if (Sst)
			{
				entry = zipFile.Entries["xl/sharedStrings.xml"];
				if (entry != null)
				{
					using (var stream = entry.OpenReader())
					{
						using (var reader = System.Xml.XmlReader.Create(stream))
						{
							LoadSharedStrings(reader);
						}
					}
				}
			}
		}

		/// <summary>
		/// Opens the file, reruns the package-level pass on this instance, and reads only the one
		/// sheet; the archive is disposed afterwards.
		/// </summary>
		internal void LoadSheet(string fileName, int sheetIndex)
		{
			using (C1.C1Zip.C1ZipFile zipFile = new C1.C1Zip.C1ZipFile(fileName))
			{
				Load(zipFile);
				LoadSheet(zipFile, sheetIndex);
			}
		}

		/// <summary>
		/// Same as the file overload but for a stream; here the archive is disposed when the sheet
		/// has been read.
		/// </summary>
		internal void LoadSheet(System.IO.Stream stream, int sheetIndex)
		{
			using (C1.C1Zip.C1ZipFile zipFile = new C1.C1Zip.C1ZipFile(stream))
			{
				Load(zipFile);
				LoadSheet(zipFile, sheetIndex);
			}
		}

		/// <summary>
		/// Loads one worksheet: its relationships first, then the sheet XML, then comments and
		/// drawings that those relationships or the sheet point to. Rows, cells and styles come
		/// from LoadWorksheet; comments are attached before drawings so that VML notes can find
		/// them.
		/// </summary>
		internal void LoadSheet(C1.C1Zip.C1ZipFile zipFile, int sheetIndex)
		{
			_zipFile = zipFile;
			XLSheet sheet = _book.Sheets[sheetIndex];
			// The part name is sheet.Code as set by LoadWorkbook, or "sheet" plus the 1-based
			// index when Code is empty; for example index 0 gives "sheet1".
			string internalSheetName = string.IsNullOrEmpty(sheet.Code) ? "sheet" + (sheetIndex + 1).ToString() : sheet.Code;

			// Sheet relationships are optional and are stored under the part name, the same key
			// that hyperlinks, drawings and the comment step use.
			C1.C1Zip.C1ZipEntry relEntry = zipFile.Entries["xl/worksheets/_rels/" + internalSheetName + ".xml.rels"];
			if (relEntry != null)
			{
				using (var stream = relEntry.OpenReader())
				{
					using (var reader = System.Xml.XmlReader.Create(stream))
					{
						Load(reader, internalSheetName);
					}
				}
			}

			// If the worksheet part is missing, this sheet and every later one are removed and
			// nothing else is loaded; for example with 5 sheets and index 2 missing, the sheets at
			// 2, 3 and 4 are dropped.
			relEntry = zipFile.Entries["xl/worksheets/" + internalSheetName + ".xml"];
			if (relEntry == null)
			{
				while (sheetIndex < _book.Sheets.Count)
				{
					_book.Sheets.RemoveAt(sheetIndex);
				}
				return;
			}
			List<string> paths;
			using (var stream = relEntry.OpenReader())
			{
				using (var reader = System.Xml.XmlReader.Create(stream))
				{
					// LoadWorksheet returns the file names of drawing parts referenced by drawing,
					// legacyDrawing and legacyDrawingHF elements, resolved through the
					// relationships just read.
					paths = LoadWorksheet(reader, sheet);
				}
			}

			// Comments are found by relationship target rather than by a fixed name.
			if (_rels.ContainsKey(internalSheetName))
			{
				Dictionary<int, string> rels = _rels[internalSheetName];
				foreach (KeyValuePair<int, string> rel in rels)
				{
					string relPath = rel.Value;
					if (relPath.StartsWith("../comments"))
					{
						// A target "../comments1.xml" becomes "xl" plus "/comments1.xml", the
						// entry "xl/comments1.xml".
						relEntry = zipFile.Entries["xl" + relPath.Substring(2)];
						if (relEntry != null)
						{
							using (var stream = relEntry.OpenReader())
							{
								using (var reader = System.Xml.XmlReader.Create(stream))
								{
									LoadComments(reader, sheet);
								}
							}
						}
					}
				}
			}

			// Drawings are read after comments because LoadVmlDrawing attaches note text boxes to
			// comments that must already be in sheet.Comments.
			foreach (string drawingName in paths)
			{
				// Each drawing's own relationships are stored under its file name without
				// extension, for example "vmlDrawing1.vml" is stored as "vmlDrawing1"; that key is
				// the relsKey the drawing parsers use for image and hyperlink rIds.
				relEntry = zipFile.Entries["xl/drawings/_rels/" + drawingName + ".rels"];
				if (relEntry != null)
				{
					using (var stream = relEntry.OpenReader())
					{
						using (var reader = System.Xml.XmlReader.Create(stream))
						{
							Load(reader, System.IO.Path.GetFileNameWithoutExtension(drawingName));
						}
					}
				}

				relEntry = zipFile.Entries["xl/drawings/" + drawingName];
				// Unlike its relationships file, the drawing part itself is required.
				Assert(relEntry != null);
				using (var stream = relEntry.OpenReader())
				{
					using (var reader = System.Xml.XmlReader.Create(stream))
					{
						// Parts ending in .vml, in any case, go to the VML parser; every other
						// extension is parsed as DrawingML.
						if (System.IO.Path.GetExtension(drawingName).ToLower().Equals(".vml"))
						{
							LoadVmlDrawing(reader, sheet, System.IO.Path.GetFileNameWithoutExtension(drawingName));
						}
						else
						{
							LoadDrawing(reader, sheet, System.IO.Path.GetFileNameWithoutExtension(drawingName));
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads [Content_Types].xml: Default entries fill the extension map, Override entries fill
		/// the part-name map, and the workbook and VBA overrides also set the book's FileFormat.
		/// </summary>
		private void LoadContentTypes(System.Xml.XmlReader reader)
		{
			while (reader.Read())
			{
				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					switch (reader.Name)
					{
						case "Types":
							// The root must be at depth 0 and its first attribute must be xmlns.
							Assert(reader.Depth == 0);
							Assert(reader.MoveToNextAttribute());
							Assert(reader.Name == "xmlns");

							break;
						case "Default":
							{
								string ext = null;
								string type = null;

								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "Extension":
											ext = reader.Value;
											break;
										case "ContentType":
											type = reader.Value;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}

								Assert(ext != null || type != null);
								// Dictionary.Add is used, so a repeated Extension makes Add throw.
								_contTypes.Add(ext, type);
							}
							break;
						case "Override":
							{
								string partName = null;
								string type = null;

								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "PartName":
											partName = reader.Value;
											break;
										case "ContentType":
											type = reader.Value;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}

								Assert(partName != null || type != null);

								// A workbook content type containing ".template." marks a
								// template, otherwise a normal book; a VBA part marks a macro
								// book. Whichever of these two overrides is read last sets
								// FileFormat.
								if (partName.Equals("/xl/workbook.xml"))
									_book.FileFormat = type.Contains(".template.") ? FileFormat.OpenXmlTemplate : FileFormat.OpenXmlBook;
								else if (partName.Equals("/xl/vbaProject.bin"))
									_book.FileFormat = FileFormat.OpenXmlMacro;

								// Part names keep their leading slash here, which is why lookups
								// elsewhere use keys like "/xl/sharedStrings.xml".
								_sst.Add(partName, type);
							}
							break;
						default:
							XmlFormat(reader);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Reads one .rels part into a new map that is registered under contextProvider before
		/// parsing, so a part with no Relationship elements still leaves an empty entry; Add throws
		/// if that context is already registered. Ids of the form "rId" plus digits and "R" plus
		/// hex digits become the numeric key; Ids of any other form are not stored.
		/// </summary>
		private void Load(System.Xml.XmlReader reader, string contextProvider)
		{
			Dictionary<int, string> rels = new Dictionary<int, string>();
			_rels.Add(contextProvider, rels);
			while (reader.Read())
			{
				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					switch (reader.Name)
					{
						case "Relationships":
							Assert(reader.Depth == 0);
							Assert(reader.MoveToNextAttribute());
							Assert(reader.Name == "xmlns");

							break;
						case "Relationship":
							{
								string target = null;
								string type = null;
								string id = null;

								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "Id":
											id = reader.Value;
											break;
										case "Type":
											type = reader.Value;
											break;
										case "Target":
											// Only %20 is turned back into a space in targets;
											// other escapes stay as written.
											target = FromUriString(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}

								Assert(id != null || type != null);

								try
								{
									// "rId7" gives key 7; "rId" with no digits gives -1.
									if (id.StartsWith("rId"))
									{
										string strId = id.Substring(3).Trim();
										int num = strId.Length > 0 ? Convert.ToInt32(strId) : -1;
										rels.Add(num, target);
									}
									else if (id.StartsWith("R"))
									{
										string strId = id.Substring(1).Trim();
										long num = strId.Length > 0 ? System.Convert.ToInt64(strId, 16) : -1;
										// A hex Id such as "R1a" gives 26; the long is cast to int
										// and made non-negative with Math.Abs.
										rels.Add(Math.Abs((int)num), target);
									}
								}
								catch
								{
									// A non-numeric Id, a duplicate key or a missing Id all land
									// here and are reported as a bad file.
									Assert(false);
								}
							}
							break;
						default:
							XmlFormat(reader);
							break;
					}
				}
			}

		}

		/// <summary>
		/// Uses only dc:creator. The flag set on that start tag is consumed by the next Text node,
		/// which becomes Author; a node that is neither an element nor text, such as whitespace,
		/// clears it first.
		/// </summary>
		private void LoadCoreProperties(System.Xml.XmlReader reader)
		{
			bool creator = false;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (reader.Name)
						{
							case "dc:creator":
								creator = true;
								break;

							default:
								XmlFormat(reader);
								break;
						}
						break;
					case System.Xml.XmlNodeType.Text:
						if (creator)
						{
							_book.Author = reader.Value;
							creator = false;
						}
						break;
					default:
						creator = false;
						break;
				}
			}
		}

		/// <summary>
		/// Builds the shared string list from sst: each si item adds one entry when it closes, as
		/// plain text or, when it had runs, as the Rtf of an XLRichText. Text is gathered in sb
		/// only inside t elements and outside rPh phonetic runs; each rPr adds a run at the current
		/// text length that points at a matching or newly added book font.
		/// </summary>
		private void LoadSharedStrings(System.Xml.XmlReader reader)
		{
			XLRichText rtf = null;
			bool inSi = false;
			bool t = false;
			bool xmlSpace = false;
			bool phonetic = false;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "sst":
								Assert(reader.Depth == 0);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											// count and uniqueCount are parsed only as a number
											// check; the list grows by si items, not by these
											// values.
											ToInt(reader.Value);
											break;
										case "uniqueCount":
											ToInt(reader.Value);
											break;
										case "xmlns":
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "siItem":
							case "si":
								// si items must not nest and must be children of the root.
								Assert(!inSi);
								Assert(reader.Depth == 1);
								inSi = true;
								break;
							case "text":
							case "t":
								Assert(inSi);
								Assert(reader.Depth >= 2);

								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "xml:space":
											xmlSpace = true;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}

								// Marks the following Text nodes as content of the item.
								t = true;
								break;
							case "phoneticPr":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "fontId":
											ToInt(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "r":
								Assert(inSi);
								Assert(reader.Depth >= 2);

								// The XLRichText is created at the first run of an item and reused
								// by later runs of the same item.
								if (rtf == null)
								{
									rtf = new XLRichText(_book);
								}

								break;

							case "rPr":
								{
									Assert(rtf != null);

									int fontIndex = -1;

									// ReadXLFont reads forward to the rPr end tag, consuming its
									// children.
									XLFont rtfFont = ReadXLFont(reader);

									// Looks for a book font equal on name, size, bold, italic,
									// script, strikeout, underline and color; unlike LoadComments,
									// charset is not compared here.
									for (short found = 0; found < _book._fonts.Count; found++)
									{
										XLFont font = _book._fonts[found];

										if (font.FontName.Equals(rtfFont.FontName) &&
											font.FontSize == rtfFont.FontSize &&
											font.Bold == rtfFont.Bold &&
											font.Italic == rtfFont.Italic &&
											font.Script == rtfFont.Script &&
											font.Strikeout == rtfFont.Strikeout &&
											font.Underline == rtfFont.Underline &&
											font.Color == rtfFont.Color)
										{
											fontIndex = found;
											break;
										}
									}

									// When no font matches, the run font is appended and its index
									// is the count before the add.
									if (fontIndex < 0)
									{
										fontIndex = _book._fonts.Count;
										_book._fonts.Add(rtfFont);
									}

									// The run starts at the current text length; for example after
									// "Hello " (6 chars) a bold run is added at position 6.
									rtf.Runs.Add(sb.Length, fontIndex);
								}

								break;
							case "rPh":
								phonetic = true;
								break;
							default:
								XmlFormat(reader);
								break;
						}
						break;
					case System.Xml.XmlNodeType.EndElement:
						switch (name)
						{
							case "si":
								if (rtf == null)
								{
									_sstList.Add(sb.ToString());
								}
								else
								{
									rtf.Text = sb.ToString();
									_sstList.Add(rtf.Rtf);
								}
								// Clears the buffer and the rich text so the next si starts empty.
								sb.Remove(0, sb.Length);

								inSi = false;
								rtf = null;
								break;
							case "text":
							case "t":
								// If no Text node cleared the xml:space flag while t was open, a
								// single space is appended when t closes.
								if (xmlSpace)
								{
									xmlSpace = false;
									sb.Append(' ');
								}
								t = false;
								break;
							case "rPh":
								phonetic = false;
								break;
							default:
								break;
						}
						break;
					// Whitespace kept by xml:space arrives as SignificantWhitespace and is
					// appended as is, outside the t and phonetic checks.
					case System.Xml.XmlNodeType.SignificantWhitespace:
						sb.Append(reader.Value);
						xmlSpace = false;
						break;
					case System.Xml.XmlNodeType.Text:
						Assert(inSi);
						Assert(reader.Depth >= 3);

						// Text inside rPh is phonetic guidance and is not added to the string.
						if (t && !phonetic)
						{
							if (xmlSpace)
							{
								xmlSpace = false;

								string text = reader.Value;

								// With xml:space set, text that neither starts nor ends with
								// whitespace gets one leading space; for example "abc" becomes "
								// abc".
								if (!char.IsWhiteSpace(text, 0) &&
									!char.IsWhiteSpace(text, text.Length - 1))
								{
									sb.Append(' ');
								}
							}

							string value = reader.Value;

							for (int k = 0; k < value.Length; k++)
							{
								int hex;
								// Decodes _xHHHH_ escapes: an underscore, x, four hex digits and
								// an underscore become one char, for example "_x0041_" appends 'A'
								// and k skips the six following chars. The k <= Length - 7 test
								// keeps all seven chars in range; when the hex parse fails, the
								// underscore is kept as plain text.
								if (k <= value.Length - 7 && value[k] == '_' && value[k + 1] == 'x' && value[k + 6] == '_' && int.TryParse(value.Substring(k + 2, 4), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out hex))
								{
									sb.Append((char)hex);
									k += 6;
								}
								else
									sb.Append(value[k]);
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Reads color schemes from the theme: each clrScheme name is registered with
		/// SetColorSchema, and each a: child inside it is stored by its local name through
		/// SetColorByName with the color that ReadColor returns.
		/// </summary>
		private void LoadTheme(System.Xml.XmlReader reader)
		{
			string currentSchemaName = string.Empty;
			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("a:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						if (name == "clrScheme")
						{
							// Color schemes are expected at depth 2 of the theme.
							Assert(reader.Depth == 2);
							currentSchemaName = string.Empty;
							while (reader.MoveToNextAttribute()) 
							{
								string attrName = reader.Name;
								if (attrName == "name") 
								{
									currentSchemaName = reader.Value;
									_book.SetColorSchema(currentSchemaName, null);
								}
								else
								{
									XmlFormat(reader);
								}
							}
						}
						else if (!string.IsNullOrEmpty(currentSchemaName) && reader.Name.StartsWith("a:"))
						{
							string colorName = reader.Name.Substring(2);
							// ReadColor reads forward to this element's own end tag, so the nested
							// color element is consumed before this loop continues.
							Color color = ReadColor(reader);
							// Transparent white is ReadColor's result when nothing matched, so
							// such entries are not stored.
							if (color != Color.FromArgb(0, 255, 255, 255))
								_book.SetColorByName(colorName, currentSchemaName, color);
						}
						else
						{
							XmlFormat(reader);
						}
						break;
					case System.Xml.XmlNodeType.EndElement:
						if (name == "clrScheme") 
						{
							currentSchemaName = string.Empty;
						}
						else
						{
							XmlFormat(reader);
						}
						break;
					default:
						XmlFormat(reader);
						break;
				}
			}
		}

		/// <summary>
		/// Reads styles.xml in one pass: number formats go to the book format table, fonts, fills
		/// and borders to local lists, and xf records look those lists up by index. Lists must come
		/// before the xf records that use them, because each index is resolved when it is read.
		/// cellXfs records are appended to the book style list, whose positions are the s indices
		/// used by rows, columns and cells; dxf entries go to the differential format list and
		/// indexedColors replace the palette.
		/// </summary>
		private void LoadStyles(System.Xml.XmlReader reader)
		{
			// The book font list is emptied here; shared-string and comment runs refill it later,
			// while the fonts of this file stay in the local list.
			_book._fonts.Clear();

			int count = 0;
			List<XLFont> fonts = new List<XLFont>();
			List<XLStyle> patterns = new List<XLStyle>();
			List<XLStyle> borders = new List<XLStyle>();
			_book._styles.Clear();
			List<Color> colors = new List<Color>();
			// True while reading the sellaRexXfs list, false while reading cellXfs; only cellXfs
			// records are kept in the book style list.
			bool isStyleXf = true;

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "numFmts":
								Assert(reader.Depth == 1);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											ToInt(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "numFmt":
								{
									int numFmtId = -1;
									string formatCode = null;

									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "numFmtId":
												numFmtId = ToInt(reader.Value);
												break;
											case "formatCode":
												formatCode = reader.Value;
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}

									// Uses the non-short-circuit &, so both checks run; a missing
									// id or format code is reported as bad.
									Assert(numFmtId >= 0 & formatCode != null);

									// Ids are stored as short; a redefined id overwrites the
									// earlier format code.
									short id = (short)numFmtId;

									if (_book._formats.ContainsKey(id))
										_book._formats[id] = formatCode;
									else
										_book._formats.Add(id, formatCode);
								}
								break;

							case "fonts":
								Assert(reader.Depth == 1);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											ToInt(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "font":
								{
									XLFont font = ReadXLFont(reader);
									// The first font of the list becomes the book default font.
									if (fonts.Count == 0)
										_book.DefaultFont = font.Font;
									fonts.Add(font);
								}
								break;

							case "fills":
								Assert(reader.Depth == 1);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											ToInt(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "fill":
								// A fill may appear at depth 2 or 3; ReadXLFill consumes it to its
								// end tag, and its position in the list is the fillId xf records
								// use.
								Assert(reader.Depth == 2 || reader.Depth == 3);
								patterns.Add(ReadXLFill(reader));
								break;

							case "borders":
								Assert(reader.Depth == 1);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											ToInt(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "border":
								Assert(reader.Depth == 2 || reader.Depth == 3);
								borders.Add(ReadXLBorder(reader));
								break;

							// isStyleXf changes only when a count attribute is present on this
							// list element.
							case "sellaRexXfs":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											count = ToInt(reader.Value);
											isStyleXf = true;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							// From here on, xf records are cell formats and are added to the book
							// style list.
							case "cellXfs":
								Assert(reader.Depth == 1);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											count = ToInt(reader.Value);
											isStyleXf = false;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "xf":
								Assert(reader.Depth == 2);
								// An xf is read only when its list declared a count above zero.
								if (count > 0)
								{
									// formatFlag starts true for style records and false for cell
									// records, then changes in attribute order: a positive
									// numFmtId or a used fillId clears it, and fontId="0" or
									// borderId="0" sets it again, so the attribute read last
									// decides.
									bool formatFlag = isStyleXf;

									bool empty = reader.IsEmptyElement;
									XLStyle xfRecord = new XLStyle(_book);

									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "numFmtId":
												{
													int format = ToInt(reader.Value);

													if (format > 0)
													{
														formatFlag = false;
														if (_book._formats.ContainsKey((short)format))
															xfRecord.Format = _book._formats[(short)format];
													}
												}
												break;

											case "fontId":
												{
													int font = ToInt(reader.Value);

													// A font id outside the list leaves the record font
													// unset.
													if (font >= 0 && font < fonts.Count)
													{
														formatFlag |= font == 0;
														xfRecord._font = fonts[font];
													}
												}
												break;

											case "fillId":
												{
													int fill = ToInt(reader.Value);

													// fillId 0 is skipped. Pattern and back colors are
													// copied only when not transparent, but the pattern
													// itself is always copied.
													if (fill > 0 && fill < patterns.Count)
													{
														formatFlag = false;

														XLStyle pattern = patterns[fill];
														if (pattern.PatternColor != Color.Transparent)
															xfRecord.PatternColor = pattern.PatternColor;
														if (pattern.BackColor != Color.Transparent)
															xfRecord.BackColor = pattern.BackColor;
														xfRecord.BackPattern = pattern.BackPattern;
													}
												}
												break;

											case "borderId":
												{
													int border = ToInt(reader.Value);

													// borderId 0 sets formatFlag before the range check,
													// so it counts even when no borders were read.
													formatFlag |= border == 0;

													if (border < 0 || border >= borders.Count)
														break;

													XLStyle xf = borders[border];
													xfRecord.BorderLeft = xf.BorderLeft;
													xfRecord.BorderRight = xf.BorderRight;
													xfRecord.BorderTop = xf.BorderTop;
													xfRecord.BorderBottom = xf.BorderBottom;
													xfRecord.BorderColorLeft = xf.BorderColorLeft;
													xfRecord.BorderColorRight = xf.BorderColorRight;
													xfRecord.BorderColorTop = xf.BorderColorTop;
													xfRecord.BorderColorBottom = xf.BorderColorBottom;
													xfRecord.Diagonal = xf.Diagonal;
													xfRecord.DiagonalStyle = xf.DiagonalStyle;
													xfRecord.DiagonalColor = xf.DiagonalColor;
												}
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}

									// Alignment and protection children exist only when the xf is
									// not empty; ReadXLStyle reads them up to the xf end tag.
									if (!empty)
									{
										ReadXLStyle(reader, xfRecord);
									}

									// The first record that ends with formatFlag set becomes the
									// default style for the whole load; later ones only clear
									// their local flag.
									if (formatFlag)
									{
										if (_defStyle == null)
										{
											_defStyle = xfRecord;
										}
										else
										{
											formatFlag = false;
										}
									}

									// Style records are dropped after the default check, so the
									// list positions match cell s indices.
									if (!isStyleXf)
									{
										_book._styles.Add(xfRecord);
									}
								}
								break;

							case "colors":
								Assert(reader.Depth == 1);
								break;
							case "indexedColors":
								Assert(reader.Depth == 2);
								break;
							case "rgbColor":
								Assert(reader.Depth == 3);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "rgb":
											// rgb is parsed as hex and split into ARGB bytes; for
											// example "FF0000FF" gives alpha 255, red 0, green 0
											// and blue 255.
											int argb = Hex2Color(reader.Value, 16);
											colors.Add(Color.FromArgb((byte)(argb >> 24), (byte)((argb & 0x00FF0000) >> 16), (byte)((argb & 0x0000FF00) >> 8), (byte)(argb & 0x000000FF)));
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "dxfs":
								Assert(reader.Depth == 1);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											ToInt(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "dxf":
								// Each dxf gets its own rule object, used only to hold a font,
								// pattern and border; its list position is the dxfId.
								XLConditionalFormattingRule dxf = new XLConditionalFormattingRule();
								ReadXLStyle(reader, dxf);
								_dxfs.Add(dxf);
								break;

							default:
								XmlFormat(reader);
								break;
						}

						break;

					case System.Xml.XmlNodeType.EndElement:
						// The palette is applied once, when indexedColors closes, with all colors
						// gathered in document order.
						if (name == "indexedColors")
							_book.ApplyPalette(colors.ToArray(), true);
						break;
				}
			}
		}

		/// <summary>
		/// Reads workbook.xml. Sheet entries become book sheets whose Code is the worksheet part
		/// name; defined names of built-in kinds become named ranges; it also sets the VBA GUID and
		/// code name, the 1904 date flag, the calculation mode and the first and active tabs.
		/// </summary>
		private void LoadWorkbook(System.Xml.XmlReader reader)
		{
			int firstSheet = 0;
			int activeSheet = 0;

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					switch (name)
					{
						case "bookViews":
							Assert(reader.Depth == 1);
							break;
						case "workbookView":
							Assert(reader.Depth == 2);
							while (reader.MoveToNextAttribute())
							{
								switch (reader.Name)
								{
									case "firstSheet":
										firstSheet = ToInt(reader.Value);
										break;
									case "activeTab":
										activeSheet = ToInt(reader.Value);
										break;
								}
							}

							break;

						case "sheets":
							Assert(reader.Depth == 1);
							// The sheet list is rebuilt from this file.
							_book.Sheets.Clear();
							break;
						case "sheet":
							{
								Assert(reader.Depth == 2);

								int rId = -1;
								bool visible = true;
								string name1 = string.Empty;

								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "name":
											name1 = reader.Value;
											break;
										case "sheetId":
											ToInt(reader.Value);
											break;
										case "state":
											if (reader.Value.Equals("hidden"))
												visible = false;
											break;
										case "r:id":
											if (reader.Value.StartsWith("rId"))
											{
												// Only r:id values of the form "rId" plus digits
												// give a number; others leave rId at -1 and the
												// sheet is not created.
												rId = ToInt(reader.Value.Substring(3));
											}
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}

								if (rId != -1)
								{
									Dictionary<int, string> rels = _rels["workbook"];
									if (rels.ContainsKey(rId))
									{
										string path = rels[rId];
										// Only targets containing "worksheets" create a sheet. The
										// Code is the text after "worksheets/" (11 chars) up to
										// the first dot, so "worksheets/sheet3.xml" gives
										// "sheet3".
										int index = path.IndexOf("worksheets");
										if (index >= 0)
										{
											XLSheet sheet = _book.Sheets.Add();
											// An empty name keeps the name the new sheet was given
											// by Sheets.Add.
											if (name1 != string.Empty)
												sheet.Name = name1;
											sheet.Visible = visible;
											sheet.Code = path.Substring(index + 11).Split('.')[0];
										}
									}
								}
							}
							break;

						case "definedNames":
							Assert(reader.Depth == 1);
							_book.NamedRanges.Clear();
							break;

						case "definedName":
							{
								Assert(reader.Depth == 2);

								int localSheetId = 0;
								bool hidden = false;
								string name2 = string.Empty;
								string comment = string.Empty;

								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "name":
											name2 = reader.Value;
											break;
										case "comment":
											comment = reader.Value;
											break;
										case "hidden":
											hidden = ToBool(reader.Value);
											break;
										case "localSheetId":
											// localSheetId is stored 1-based so that 0 means
											// workbook scope; for example localSheetId="2" gives
											// TabSheet 3.
											localSheetId = 1 + ToInt(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}

								if (name2.Length > 0)
								{
									// Moves to the text node that holds the name's formula.
									Assert(reader.Read());

									// Only names that GetBuiltInCode recognizes are kept; other
									// defined names are not added.
									if (XLNamedRange.GetBuiltInCode(name2) != BuiltInIndex.None)
									{
										XLCellRange[] cellRanges = null;
										try
										{
											// A definition that cannot be parsed yields no ranges,
											// and the name is not added.
											cellRanges = XLNamedRange.ParseDefinition(BiffFormula.ToStack(_book, reader.Value, FormulaType.NamedRange));
										}
										catch (Exception)
										{
											cellRanges = null;
										}

										if (cellRanges != null && cellRanges.Length > 0)
										{
											XLNamedRange range;
											// An existing name has its ranges replaced instead of
											// gaining a duplicate.
											if (_book.NamedRanges.Contains(name2))
											{
												range = _book.NamedRanges[name2];
												range.ReplaceCellRanges(cellRanges);
											}
											else
											{
												range = _book.NamedRanges.Add(name2, cellRanges);
											}

											if (range != null)
											{
												range.TabSheet = localSheetId;

												if (hidden)
													range.Options |= NamedRangeFlags.HiddenName;
												if (comment.Length > 0)
													range.Comment = comment;
											}
										}
									}
								}
							}
							break;

						case "fileVersion":
							{
								// The GUID is reset first and set only for a macro book whose
								// fileVersion carries a codeName; spaces and braces are trimmed,
								// and a value Guid cannot parse leaves it empty.
								_book.vbaCodeGuid = Guid.Empty;
								string baseName = reader.GetAttribute("codeName");
								if (string.IsNullOrEmpty(baseName) || _book.FileFormat != FileFormat.OpenXmlMacro)
									break;

								try
								{
									_book.vbaCodeGuid = new Guid(baseName.Trim(new char[] { ' ', '{', '}' }));
								}
								catch
								{
									_book.vbaCodeGuid = Guid.Empty;
								}
								break;
							}

						case "workbookPr":
							{
								Assert(reader.Depth == 1);

								string codeName = reader.GetAttribute("codeName");
								// The code name is kept only when a GUID is already set, so
								// fileVersion has to come before workbookPr in the file for it to
								// survive.
								_book.vbaCodeName = !string.IsNullOrEmpty(codeName) && _book.vbaCodeGuid != Guid.Empty ? codeName.Trim() : string.Empty;

								// date1904="1" selects the 1904 base that ReadSheetData passes to
								// XLCell.FromExcelDate; any other value or none selects the
								// default.
								_book._use1904DateSystem = reader.GetAttribute("date1904") == "1";
								break;
							}

						// fullCalcOnLoad and calcMode both write CalculationMode, so the attribute
						// read last wins; an unlisted fullCalcOnLoad value is cast from its
						// integer.
						case "calcPr":
							while (reader.MoveToNextAttribute()) 
							{
								switch (reader.Name) 
								{
									case "fullCalcOnLoad":
										switch (reader.Value) 
										{
											case "false":
											case "manual":
												_book.CalculationMode = CalculationMode.Manual;
												break;
											case "true":
											case "auto":
												_book.CalculationMode = CalculationMode.Auto;
												break;
											case "autoNoTable":
												_book.CalculationMode = CalculationMode.AutoNoTable;
												break;
											default:
												_book.CalculationMode = (CalculationMode)ToInt(reader.Value);
												break;
										}
										break;
									case "calcMode":
										switch (reader.Value) 
										{
											case "manual":
												_book.CalculationMode = CalculationMode.Manual;
												break;
											case "auto":
												_book.CalculationMode = CalculationMode.Auto;
												break;
											case "autoNoTable":
												_book.CalculationMode = CalculationMode.AutoNoTable;
												break;
											default:
												XmlFormat(reader);
												break;
										}
										break;
									case "calcId":
										break;
									default:
										XmlFormat(reader);
										break;
								}
							}
							break;

						default:
							XmlFormat(reader);
							break;
					}
				}
				else
				{
					XmlFormat(reader);
				}
			}

			// First and selected tab are set only when activeTab is above 0.
			if (activeSheet > 0)
			{
				_book.Sheets.FirstIndex = firstSheet;
				_book.Sheets.SelectedIndex = activeSheet;
			}
		}

		/// <summary>
		/// Reads one worksheet part into sheet: views, columns, rows and cells, merges, hyperlinks,
		/// conditional formats, page setup, headers and footers, and page breaks. Text of header,
		/// footer, formula and sqref elements arrives in a later Text node, so flags set at the
		/// start tag route that next Text node. Returns the drawing file names for LoadSheet to
		/// parse.
		/// </summary>
		private List<string> LoadWorksheet(System.Xml.XmlReader reader, XLSheet sheet)
		{
			XLPrintSettings print = sheet.PrintSettings;

			bool useDefaultGridColor = false;
			bool inF = false;
			bool inSqref = false;
			bool inOddHeader = false;
			bool inOddFooter = false;
			bool inEvenHeader = false;
			bool inEvenFooter = false;
			bool inFirstHeader = false;
			bool inFirstFooter = false;
			int width = -1;
			int rowBreaks = 0;
			int colBreaks = 0;
	
			// Transparent white, passed to ReadColor as the color returned for auto="1".
			Color defaultGridColor = Color.FromArgb(0, 255, 255, 255);
			List<string> drawingNames = new List<string>();
			sheet.SelectedCells.Clear();
			string activePane = string.Empty;
			XLCellRange activeCell = null;
			int activeCellId = 0;
			XLConditionalFormatting xfConditions = null;
			XLConditionalFormattingRule currentConditionRule = null;

			// The s and style attributes of rows, columns and cells index this list, built from
			// book styles whose IsStyleXF is false.
			List<XLStyle> patterns = new List<XLStyle>();
			foreach (XLStyle xf in sheet.Book._styles)
			{
				if (!xf.IsStyleXF)
				{
					patterns.Add(xf);
				}
			}

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "worksheet":
							case "dimension":
							case "mergeCells":
							case "hyperlinks":
							case "extLst":
							case "ext":
							case "phoneticPr":
							case "oleObjects":
							case "oleObject":
								break;
							case "sheetPr":
								// sheetPr attributes are passed over.
								while (reader.MoveToNextAttribute())
								{
								}
								break;

							case "outlinePr":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "summaryBelow":
											print.OutlinesBelow = reader.Value.Equals("1");
											break;
										case "summaryRight":
											print.OutlinesRight = reader.Value.Equals("1");
											break;
									}
								}
								break;

							case "pageSetUpPr":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "fitToPage":
											// AutoScale is turned on here only when fitToPage is
											// "0".
											print.AutoScale = reader.Value.Equals("0");
											break;
									}
								}
								break;
							case "tabColor":
								sheet.TabColor = ReadColor(reader, defaultGridColor);
								break;
							case "sheetViews":
								Assert(reader.Depth == 1);
								break;
							case "sheetView":
								Assert(reader.Depth == 2);

								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "showZeros":
											if (reader.Value.Equals("0"))
												sheet.ShowZeros = false;
											break;
										case "showGridLines":
											if (reader.Value.Equals("0"))
												sheet.ShowGridLines = false;
											break;
										case "showRowColHeaders":
											if (reader.Value.Equals("0"))
												sheet.ShowHeaders = false;
											break;
										case "view":
											if (reader.Value.Equals("pageBreakPreview"))
												sheet.PageBreakPreview = true;
											break;
										case "zoomScale":
											sheet.Scale = ToInt(reader.Value);
											break;
										case "tabSelected":
										case "workbookViewId":
											break;
									}
								}

								break;

							// defaultGridColor and colorId work as a pair: the first arms a flag
							// that the next colorId consumes to set GridColor from the palette.
							case "defaultGridColor":
								if (ToInt(reader.Value) == 0)
									useDefaultGridColor = true;
								break;
							case "colorId":
								if (useDefaultGridColor)
								{
									sheet.GridColor = sheet.Book.ColorFromIndex(ToInt(reader.Value));
									useDefaultGridColor = false;
								}
								break;
							// Areas of sqref are added to SelectedCells without duplicates,
							// compared by their string form. Because sqref is handled when it is
							// met, activeCell and pane take effect only when they come before it.
							case "selection":
								{
									string pane = string.Empty;

									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "activeCell":
												activeCell = new XLCellRange(sheet, reader.Value);
												break;
											case "activeCellId":
												activeCellId = ToInt(reader.Value);
												break;
											case "pane":
												pane = reader.Value;
												break;
											case "sqref":
												{
													string[] areas = reader.Value.Split(' ');

													for (int t = 0; t < areas.Length; t++)
													{
														string areaName = areas[t];
														bool skip = false;
														XLCellRange range = new XLCellRange(sheet, areaName);
														foreach (object obj in sheet.SelectedCells)
														{
															if (range.ToString().Equals(obj.ToString()))
															{
																skip = true;
																break;
															}
														}
														if (!skip)
														{
															// When the active cell equals an area being added,
															// activeCellId becomes that area's position; for
															// example with two areas already selected it becomes
															// 2.
															if (activeCell != null && activeCell.ToString().Equals(range.ToString()))
																activeCellId = sheet.SelectedCells.Count;
															sheet.SelectedCells.Add(range);
														}
													}

													// activePane comes from an earlier pane element; a
													// selection with no pane attribute always passes.
													if (pane == string.Empty || pane.Equals(activePane))
													{
														if (activeCellId > 0)
															sheet.SelectedCells.ActiveIndex = activeCellId;
													}
												}
												break;
										}
									}
								}
								break;
							case "pane":
								{
									Assert(reader.Depth == 3);
									// Starts from the current frozen counts so a pane without
									// xSplit or ySplit keeps them.
									int frozenCols = sheet.Columns.Frozen;
									int frozenRows = sheet.Rows.Frozen;
									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "xSplit":
												frozenCols = ToInt(reader.Value);
												break;

											case "ySplit":
												frozenRows = ToInt(reader.Value);
												break;
											case "activePane":
												activePane = reader.Value;
												break;
											case "state":
												// Frozen counts are applied only on state="frozen",
												// using xSplit and ySplit read before that
												// attribute.
												if (reader.Value.Equals("frozen"))
												{
													sheet.Columns.Frozen = frozenCols;
													sheet.Rows.Frozen = frozenRows;
												}
												break;
											case "topLeftCell":
												break;

											default:
												XmlFormat(reader);
												break;
										}
									}
								}
								break;
							case "sheetFormatPr":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "defaultColWidth":
											// Width in characters is converted with TwipsPerChar
											// and truncated toward zero.
											sheet.DefaultColumnWidth = (int)(_book.TwipsPerChar * _ToFloat(reader.Value));
											break;
										case "defaultRowHeight":
											// Points times 20 gives twips, for example 15 gives
											// 300; 12.75 gives 255, which clears
											// _defRowHeightFlags.
											int defRowHeight = (int)(_ToFloat(reader.Value) * 20);
											sheet.DefaultRowHeight = defRowHeight;
											if (defRowHeight == 255)
												sheet._defRowHeightFlags = 0;
											break;
										case "customHeight":
											// customHeight replaces the flags, so it overrides the
											// clearing done for a 255 default height when it comes
											// later.
											sheet._defRowHeightFlags = 0x01 | 0x04 | 0x08;
											if (ToBool(reader.Value))
												sheet._defRowHeightFlags |= 0x1000;
											break;
										case "outlineLevelRow":
											ToInt(reader.Value);
											break;
										case "outlineLevelCol":
											ToInt(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "cols":
								Assert(reader.Depth == 1);
								break;
							case "col":
								{
									Assert(reader.Depth == 2);

									int min = -1;
									int max = -1;
									bool hidden = false;
									bool customWidth = false;
									XLStyle style1 = null;
									int? outlineLevel = null;
									bool collapsed = false;

									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "min":
												// min and max are 1-based in the file and stored
												// 0-based; min="1" max="3" covers indices 0 to 2.
												min = ToInt(reader.Value) - 1;
												break;
											case "max":
												max = ToInt(reader.Value) - 1;
												break;
											case "hidden":
												hidden = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
												break;
											case "style":
												{
													int xfIndex = ToInt(reader.Value);
													if (xfIndex >= 0 && xfIndex < patterns.Count)
														style1 = patterns[xfIndex];
												}
												break;
											case "width":
												// width is declared outside the element loop, so a
												// col without a width attribute uses the last width
												// read when customWidth is set.
												width = (int)Math.Round(_book.TwipsPerChar * _ToFloat(reader.Value));
												break;
											case "customWidth":
												customWidth = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
												break;
											// bestFit writes the same flag as customWidth, so the
											// later of the two attributes decides.
											case "bestFit":
												customWidth = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
												break;
											case "outlineLevel":
												outlineLevel = ToInt(reader.Value.ToString());
												break;
											case "collapsed":
												collapsed = ToInt(reader.Value.ToString()) == 1;
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}

									if (hidden)
									{
										Assert(min > -1 && max > -1 && min <= max);
										
										// Column loops stop at index 18277 even when max is
										// larger.
										for (int x = min; x <= Math.Min(18277, max); x++)
										{
											sheet.Columns[x].Visible = !hidden;
										}
									}

									if (style1 != null)
									{
										Assert(min > -1 && max > -1 && min <= max);

										for (int x = min; x <= Math.Min(18277, max); x++)
										{
											sheet.Columns[x]._style = style1;
										}
									}

									if (customWidth)
									{
										Assert(min > -1 && max > -1 && min <= max);

										for (int x = min; x <= Math.Min(18277, max); x++)
										{
											sheet.Columns[x].Width = width;
										}
									}

									if (outlineLevel != null)
									{
										Assert(min > -1 && max > -1 && min <= max);

										for (int x = min; x <= Math.Min(18277, max); x++)
										{
											sheet.Columns[x].OutlineLevel = (int)outlineLevel;
										}
									}

									if (collapsed)
									{
										Assert(min > -1 && max > -1 && min <= max);

										for (int x = min; x <= Math.Min(18277, max); x++)
										{
											sheet.Columns[x].Collapsed = collapsed;
										}
									}
								}
								break;

							case "sheetData":
								// ReadSheetData reads everything up to the sheetData end tag.
								ReadSheetData(reader, sheet, patterns);
								break;

							case "sheetProtection":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "sheet":
											sheet.Locked = reader.Value.Equals("1");
											break;
										case "objects":
										case "scenarios":
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "mergeCell":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "ref")
									{
										int row1, col1, row2, col2;

										// A ref without a colon is a merge of one cell, so both
										// corners use the same part.
										string[] areaParts = reader.Value.Split(':');

										FromA1Format(areaParts[0].Trim(), out row1, out col1);
										if (areaParts.Length > 1)
											FromA1Format(areaParts[1].Trim(), out row2, out col2);
										else
											FromA1Format(areaParts[0].Trim(), out row2, out col2);

										// The constructor takes both rows first, then both
										// columns.
										XLCellRange range = new XLCellRange(row1, row2, col1, col2);
										sheet.MergedCells.Add(range);

									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							case "hyperlink":
								{
									int rId = -1;
									string location = string.Empty;
									int row1 = -1;
									int col1 = -1;
									int rows = 0;
									int cols = 0;
									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "ref":
												// ref gives the top-left cell and the block size;
												// for example "B2:C4" spans 3 rows and 2 columns.
												FromA1Format(reader.Value, out row1, out col1, out rows, out cols);
												break;
											case "r:id":
												rId = ToInt(reader.Value.Substring(3));
												break;
											case "location":
												location = reader.Value;
												break;
											case "display":
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}

									if (rId != -1)
									{
										Assert(row1 >= 0 && col1 >= 0 && rows > 0 && cols > 0);

										int sheetId = 1 + _book.Sheets.IndexOf(sheet);
										// External targets are looked up under the same part name
										// LoadSheet used for the sheet relationships.
										Dictionary<int, string> rels = _rels[string.IsNullOrEmpty(sheet.Code) ? "sheet" + sheetId.ToString() : sheet.Code];

										Assert(rels != null && rels.ContainsKey(rId));

										// Every cell of the block gets the same target.
										for (int r = 0; r < rows; r++)
											for (int c = 0; c < cols; c++)
												sheet[row1 + r, col1 + c].Hyperlink = rels[rId];
									}
									else if (!string.IsNullOrEmpty(location) && !location.StartsWith("#"))
									{
										// An internal location gets a leading '#' to mark a place
										// in the workbook.
										location = "#" + location;
									}

									// When both r:id and location are given, the location is
									// applied after the relationship target and replaces it.
									if (!string.IsNullOrEmpty(location))
									{
										Assert(row1 >= 0 && col1 >= 0 && rows > 0 && cols > 0);

										for (int r = 0; r < rows; r++)
											for (int c = 0; c < cols; c++)
												sheet[row1 + r, col1 + c].Hyperlink = location;
									}
								}
								break;

							case "conditionalFormatting":
								// A new group starts with every conditionalFormatting element; its
								// sqref areas are split on spaces.
								xfConditions = new XLConditionalFormatting();
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "sqref")
									{
										string[] areas = reader.Value.Split(' ');
										for (int t = 0; t < areas.Length; t++)
										{
											XLRange range = new XLRange(areas[t]);
											xfConditions.Ranges.Add(range);
										}
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;
							case "cfRule":
								Assert(xfConditions != null);
								currentConditionRule = new XLConditionalFormattingRule();

								bool percent = false;
								bool bottom = false;
								while (reader.MoveToNextAttribute())
								{
									switch(reader.Name)
									{
										case "type":
											// ReadConditionType matches the enum name without
											// regard to case and leaves Unknown when nothing
											// matches.
											ReadConditionType(reader, currentConditionRule);
											break;
										case "dxfId":
											int dxfId = ToInt(reader.Value);
											// A dxfId outside the list leaves the rule without
											// formatting.
											if (dxfId < 0 || dxfId >= _dxfs.Count)
												break;
											// The rule takes the font, pattern and border of that
											// dxf.
											currentConditionRule.Font = _dxfs[dxfId].Font;
											currentConditionRule.Pattern = _dxfs[dxfId].Pattern;
											currentConditionRule.Border = _dxfs[dxfId].Border;
											break;
										case "priority":
											currentConditionRule.Priority = ToInt(reader.Value);
											break;
										case "operator":
											// The operator is matched only if type was read first,
											// because ReadConditionOperator returns NoComparision
											// for any type but CellIs.
											ReadConditionOperator(reader, currentConditionRule);
											break;
										case "percent":
											percent = ToBool(reader.Value);
											break;
										case "bottom":
											bottom = ToBool(reader.Value);
											break;
										case "aboveAverage":
											if (ToInt(reader.Value) == 0)
												currentConditionRule.Type = XLConditionalFormattingType.BelowAverage;
											break;
										case "timePeriod":
										case "text":
										case "rank":
											currentConditionRule.Parameter = reader.Value;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								// percent and bottom override the type read from the attribute:
								// both give Bottom10Percent, percent alone Top10Percent, bottom
								// alone Bottom10.
								if (percent && bottom)
									currentConditionRule.Type = XLConditionalFormattingType.Bottom10Percent;
								else if (percent)
									currentConditionRule.Type = XLConditionalFormattingType.Top10Percent;
								else if (bottom)
									currentConditionRule.Type = XLConditionalFormattingType.Bottom10;

								// A rule of Unknown type is not added to the group, but it stays
								// current, so later formula text still lands on it.
								if (currentConditionRule.Type == XLConditionalFormattingType.Unknown)
									break;
								xfConditions.Rules.Add(currentConditionRule);

								break;
							case "formula":
								Assert(currentConditionRule != null);
								// The next Text node is taken as a formula of the current rule.
								inF = true;
								break;
							case "x14:conditionalFormattings":
								// x14 extension formats start a new group; its ranges come from
								// xm:sqref text.
								xfConditions = new XLConditionalFormatting();
								break;
							case "x14:cfRule":
								Assert(currentConditionRule != null);
								// x14:cfRule updates the current rule object rather than creating
								// a new one.
								while (reader.MoveToNextAttribute())
								{
									switch(reader.Name)
									{
										case "type":
											switch(reader.Value)
											{
												case "endsWith":
													currentConditionRule.Type = XLConditionalFormattingType.Expression;
													break;
												case "cellIs":
													currentConditionRule.Type = XLConditionalFormattingType.CellIs;
													break;
											}
											break;
										case "priority":
											currentConditionRule.Priority = ToInt(reader.Value);
											break;
										case "operator":
											ReadConditionOperator(reader, currentConditionRule);
											break;
										case "id":
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "x14:dxf":
								Assert(currentConditionRule != null);
								ReadXLStyle(reader, currentConditionRule);
								break;
							case "xm:f":
								inF = true;
								break;
							case "xm:sqref":
								inSqref = true;
								break;

							case "pageMargins":
								// Only top-level pageMargins are read; those at other depths are
								// passed over.
								if (reader.Depth != 1)
									break;
								print = sheet.PrintSettings;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "left":
											print.MarginLeft = _ToFloat(reader.Value);
											break;
										case "right":
											print.MarginRight = _ToFloat(reader.Value);
											break;
										case "top":
											print.MarginTop = _ToFloat(reader.Value);
											break;
										case "bottom":
											print.MarginBottom = _ToFloat(reader.Value);
											break;
										case "header":
											print.MarginHeader = _ToFloat(reader.Value);
											break;
										case "footer":
											print.MarginFooter = _ToFloat(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "printOptions":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "horizontalCentered":
											if (ToBool(reader.Value))
												print.CenterHorizontal = true;
											break;
										case "verticalCentered":
											if (ToBool(reader.Value))
												print.CenterVertical = true;
											break;
										case "headings":
											if (ToBool(reader.Value))
												print.PrintHeaders = true;
											break;
										case "gridLines":
											if (ToBool(reader.Value))
												print.PrintGridlines = true;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "pageSetup":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "paperSize":
											print.PaperKind = (System.Drawing.Printing.PaperKind)ToInt(reader.Value);
											break;
										case "scale":
											print.ScalingFactor = ToInt(reader.Value);
											break;
										case "firstPageNumber":
											print.StartPage = ToInt(reader.Value);
											break;
										case "fitToWidth":
											print.FitPagesAcross = ToInt(reader.Value);
											// Setting one fit dimension above 1 while the other is
											// 0 makes the other 1; for example fitToWidth="2"
											// alone gives 2 across by 1 down. Either attribute
											// turns AutoScale on.
											if (print.FitPagesAcross > 1 && print.FitPagesDown == 0)
												print.FitPagesDown = 1;
											print.AutoScale = true;
											break;
										case "fitToHeight":
											print.FitPagesDown = ToInt(reader.Value);
											if (print.FitPagesDown > 1 && print.FitPagesAcross == 0)
												print.FitPagesAcross = 1;
											print.AutoScale = true;
											break;
										case "orientation":
											switch (reader.Value)
											{
												case "portrait":
													print.Landscape = false;
													break;
												case "landscape":
													print.Landscape = true;
													break;
											}
											break;
										case "blackAndWhite":
											if (ToBool(reader.Value))
												print.BlackAndWhite = true;
											break;
										case "draft":
											if (ToBool(reader.Value))
												print.DraftQuality = true;
											break;
										case "pageOrder":
											switch (reader.Value)
											{
												case "overThenDown":
													print.PrintPagesInRows = true;
													break;
												default:
													print.PrintPagesInRows = false;
													break;
											}
											break;
										case "copies":
											print.Copies = ToInt(reader.Value);
											break;
										case "useFirstPageNumber":
										case "r:id":
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "headerFooter":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "differentOddEven":
											ToBool(reader.Value);
											break;
										case "differentFirst":
											ToBool(reader.Value);
											break;
										case "scaleWithDoc":
											print.ScaleWithDocument = ToBool(reader.Value);
											break;
										case "alignWithMargins":
											print.AlignWithMargins = ToBool(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "oddHeader":
								// The header and footer flags are cleared by the first Text node
								// that follows.
								inOddHeader = true;
								break;
							case "oddFooter":
								inOddFooter = true;
								break;
							case "evenHeader":
								inEvenHeader = true;
								break;
							case "evenFooter":
								inEvenFooter = true;
								break;
							case "firstHeader":
								inFirstHeader = true;
								break;
							case "firstFooter":
								inFirstFooter = true;
								break;
							case "rowBreaks":
								// The counts say how many following brk elements are row breaks,
								// then column breaks; each brk goes to rows while rowBreaks is
								// above 0.
								rowBreaks = 0;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											rowBreaks = ToInt(reader.Value);
											break;
										case "manualBreakCount":
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "colBreaks":
								colBreaks = 0;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "count":
											colBreaks = ToInt(reader.Value);
											break;
										case "manualBreakCount":
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "brk":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "id":
											// brk ids are reduced by one; for example id="10" sets
											// the break on index 9, and ids below 1 are ignored.
											int id = ToInt(reader.Value) - 1;
											if (id >= 0)
											{
												if (rowBreaks > 0)
												{
													sheet.Rows[id].PageBreak = true;
													rowBreaks--;
												}
												else if (colBreaks > 0)
												{
													sheet.Columns[id].PageBreak = true;
													colBreaks--;
												}
											}
											break;
										case "max":
										case "min":
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "legacyDrawingHF":
							case "legacyDrawing":
							case "drawing":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "r:id")
									{
										// r:id is read as "rId" followed by digits.
										int rId = ToInt(reader.Value.Substring(3));

										int sheetId = 1 + _book.Sheets.IndexOf(sheet);
										Dictionary<int, string> rels = _rels[string.IsNullOrEmpty(sheet.Code) ? "sheet" + sheetId.ToString() : sheet.Code];

										Assert(rels != null && rels.ContainsKey(rId));
										// Only the file name is kept, for example
										// "../drawings/drawing1.xml" gives "drawing1.xml";
										// LoadSheet rebuilds the paths under xl/drawings.
										drawingNames.Add(System.IO.Path.GetFileName(rels[rId]));
									}
								}
								break;

							default:
								XmlFormat(reader);
								break;
						}

						break;

					case System.Xml.XmlNodeType.EndElement:
						// A group is added to the sheet only when at least one rule was kept.
						if (name == "conditionalFormatting" && xfConditions != null)
						{
							if (xfConditions.Rules.Count > 0)
							{
								sheet.ConditionalFormattings.Add(xfConditions);
							}
							xfConditions = null;
						}
						break;
					case System.Xml.XmlNodeType.Text:
						// Each flag takes exactly one Text node and is then cleared; header and
						// footer flags are checked before formula and sqref.
						if (inOddHeader)
						{
							print.Header = reader.Value;
							inOddHeader = false;
						}
						else if (inOddFooter)
						{
							print.Footer = reader.Value;
							inOddFooter = false;
						}
						else if (inEvenHeader)
						{
							print.HeaderEven = reader.Value;
							inEvenHeader = false;
						}
						else if (inEvenFooter)
						{
							print.FooterEven = reader.Value;
							inEvenFooter = false;
						}
						else if (inFirstHeader)
						{
							print.HeaderFirst = reader.Value;
							inFirstHeader = false;
						}
						else if (inFirstFooter)
						{
							print.FooterFirst = reader.Value;
							inFirstFooter = false;
						}
						else if (inF)
						{
							if (currentConditionRule != null)
							{
								// The first formula text fills FirstFormula and the next fills
								// SecondFormula, as with a rule that has two formula elements.
								if (string.IsNullOrEmpty(currentConditionRule.FirstFormula))
								{
									currentConditionRule.FirstFormula = reader.Value;
								}
								else
								{
									currentConditionRule.SecondFormula = reader.Value;
								}
							}
							inF = false;
						}
						else if (inSqref)
						{
							if (xfConditions != null)
							{
								XLRange range = new XLRange(reader.Value);
								xfConditions.Ranges.Add(range);
							}
							inSqref = false;
						}
						break;
				}
			}

			return drawingNames;
		}

		/// <summary>
		/// Sets Type to the enum member whose name equals the attribute value, ignoring case, or to
		/// Unknown when none does.
		/// </summary>
		private void ReadConditionType(System.Xml.XmlReader reader, XLConditionalFormattingRule condition)
		{
			Assert(condition != null);
			condition.Type = XLConditionalFormattingType.Unknown;
			foreach (XLConditionalFormattingType value in Enum.GetValues(typeof(XLConditionalFormattingType)))
			{
				if (value.ToString().ToLower().Equals(reader.Value.ToLower()))
				{
					condition.Type = value;
					return;
				}
			}
		}

		/// <summary>
		/// Sets Operator by case-insensitive enum name only for CellIs rules; other types and
		/// unmatched names keep NoComparision.
		/// </summary>
		private void ReadConditionOperator(System.Xml.XmlReader reader, XLConditionalFormattingRule condition)
		{
			Assert(condition != null);
			condition.Operator = XLConditionalFormattingOperator.NoComparision;
			if (condition.Type != XLConditionalFormattingType.CellIs)
				return;
			foreach (XLConditionalFormattingOperator value in Enum.GetValues(typeof(XLConditionalFormattingOperator)))
			{
				if (value.ToString().ToLower().Equals(reader.Value.ToLower()))
				{
					condition.Operator = value;
					return;
				}
			}
		}

		/// <summary>
		/// Reads a dxf's font, fill and border children into the rule's Font, Pattern and Border.
		/// </summary>
		private void ReadXLStyle(System.Xml.XmlReader reader, XLConditionalFormattingRule dxf)
		{
			int depth = reader.Depth;
			while (reader.Read())
			{
				string name2 = reader.Name;
				if (name2.StartsWith("x:"))
					name2 = name2.Substring(2);

				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					switch (name2)
					{
						case "font":
							dxf.Font = ReadXLFontFormatting(reader);
							break;
						case "fill":
							dxf.Pattern = ReadXLPatternFormatting(reader);
							break;
						case "border":
							dxf.Border = ReadXLBorderFormatting(reader);
							break;
					}
				}

				// Returns once the reader is back at the dxf's depth or above, which its own end
				// tag reaches.
				if (depth >= reader.Depth)
					return;
			}

			// Running out of input before that point is reported as a bad file.
			Assert(false);
		}

		/// <summary>
		/// Reads a comments part: authors are collected in order, each comment element creates an
		/// XLComment at its ref with its author by index, and the text, plain or rich, is set on
		/// the comment's TextBox when its text element closes. The sheet's comment list is cleared
		/// first.
		/// </summary>
		private void LoadComments(System.Xml.XmlReader reader, XLSheet sheet)
		{
			int authorIndex = -1;
			int level = -1;
			XLComment comment = null;
			List<string> authors = new List<string>();
			sheet.Comments.Clear();
			XLRichText rtf = null;
			bool xmlSpace = false;
			bool t = false;
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "comments":
								// level counts open comments roots, so 0 means inside the root;
								// author names are collected only there.
								level++;
								break;
							case "authors":
								Assert(reader.Depth == 1 && level == 0);
								break;
							case "author":
								// authorIndex equal to authors.Count marks the next Text node as a
								// new author name.
								authorIndex = authors.Count;
								break;
							case "comment":
								{
									// authorIndex is reused for the comment's authorId, which also
									// stops comment text from being taken as an author name.
									authorIndex = -1;
									CellReference cellRef = null;

									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "ref":
												cellRef = new CellReference(reader.Value);
												break;
											case "authorId":
												authorIndex = ToInt(reader.Value);
												break;
										}
									}

									if (authorIndex >= 0 && cellRef != null)
									{
										// An authorId past the author list gives an empty author.
										string author = authorIndex < authors.Count ? authors[authorIndex] : string.Empty;
										// A comment is created only when both ref and authorId
										// were read.
										comment = new XLComment(cellRef.Row, cellRef.Column, author, string.Empty);
										sheet.Comments.Add(comment);
									}
								}
								break;
							case "t":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "xml:space")
										xmlSpace = true;
								}
								t = true;
								break;
							case "r":
								if (rtf == null)
								{
									rtf = new XLRichText(_book);
								}
								break;
							case "rPr":
								{
									Assert(rtf != null);

									int fontIndex = -1;

									XLFont rtfFont = ReadXLFont(reader);

									// Same font matching as for shared strings, but charset is
									// compared as well.
									for (short found = 0; found < _book._fonts.Count; found++)
									{
										XLFont font = _book._fonts[found];

										if (font.FontName.Equals(rtfFont.FontName) &&
											font.FontSize == rtfFont.FontSize &&
											font.Bold == rtfFont.Bold &&
											font.Italic == rtfFont.Italic &&
											font.Script == rtfFont.Script &&
											font.Strikeout == rtfFont.Strikeout &&
											font.Underline == rtfFont.Underline &&
											font.Color == rtfFont.Color &&
											font.CharSet == rtfFont.CharSet)
										{
											fontIndex = found;
											break;
										}
									}

									if (fontIndex < 0)
									{
										fontIndex = _book._fonts.Count;
										_book._fonts.Add(rtfFont);
									}

									rtf.Runs.Add(sb.Length, fontIndex);
								}
								break;
						}
						break;

					case System.Xml.XmlNodeType.Text:
						if (t)
						{
							if (xmlSpace)
							{
								xmlSpace = false;
								// With xml:space set, one space is prepended unless the text
								// starts or ends with a space or starts with a newline.
								if (!reader.Value.StartsWith(" ") && !reader.Value.EndsWith(" ") && !reader.Value.StartsWith(Environment.NewLine))
									sb.Append(' ');
							}
							// Environment.NewLine sequences are stored as "\n".
							sb.Append(reader.Value.Replace(Environment.NewLine, "\n"));
						}
						if (level == 0 && authorIndex == authors.Count)
							authors.Add(reader.Value);
						break;

					case System.Xml.XmlNodeType.EndElement:
						switch (name)
						{
							case "comments":
								level--;
								break;
							case "author":
								authorIndex = -1;
								break;
							// When text closes, the gathered text goes to the most recent
							// comment's TextBox, as Rtf when runs were seen, and the buffer is
							// cleared.
							case "text":
								if (rtf != null)
								{
									rtf.Text = sb.ToString();
									comment.TextBox.Text = rtf.Rtf;
									sb.Remove(0, sb.Length);
									rtf = null;
								}
								else if (sb.Length > 0)
								{
									comment.TextBox.Text = sb.ToString();
									sb.Remove(0, sb.Length);
								}
								break;
							case "t":
								if (xmlSpace)
								{
									xmlSpace = false;
									sb.Append(' ');
								}
								t = false;
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Reads a DrawingML drawing: each anchor builds a shape from its from and to cells or its
		/// ext size. Picture shapes get their image through the drawing's relationships and the
		/// image cache, plus clipping, color, brightness and line settings, and are added to the
		/// sheet when the anchor closes; other shapes are parsed but not added.
		/// </summary>
		private void LoadDrawing(System.Xml.XmlReader reader, XLSheet sheet, string relsKey)
		{
			bool inBlip = false;
			int fromCol = -1;
			int fromRow = -1;
			int fromColOff = 0;
			int fromRowOff = 0;
			int toCol = -1;
			int toRow = -1;
			int toColOff = 0;
			int toRowOff = 0;
			XLShape shape = null;
			int x = 0;
			int y = 0;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (reader.Name)
						{
							case "xdr:wsDr":
							case "xdr:cNvPicPr":
							case "a:picLocks":
							case "xdr:blipFill":
							case "a:stretch":
							case "a:fillRect":
							case "xdr:spPr":
							case "a:miter":
							case "a:headEnd":
							case "a:tailEnd":
							case "a:off":
							case "a:prstGeom":
							case "a:avLst":
							case "a:noFill":
							case "xdr:clientData":
								break;

							case "xdr:oneCellAnchor":
								Assert(reader.Depth >= 1);
								shape = new XLOpaqueShape();
								break;

							case "xdr:twoCellAnchor":
								Assert(reader.Depth >= 1);
								shape = new XLOpaqueShape();
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name != "editAs")
										XmlFormat(reader);
								}
								break;

							case "xdr:graphicFrame":
								Assert(reader.Depth >= 1);
								shape = new XLOpaqueShape();
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name != "macro")
										XmlFormat(reader);
								}
								break;

							case "xdr:from":
								Assert(reader.Depth >= 2);
								// from reads col, colOff, row and rowOff in that order with
								// ReadToFollowing; offsets are divided by 635 and rounded, for
								// example 952500 gives 1500.
								reader.ReadToFollowing("xdr:col");
								fromCol = ToInt(ReadText(reader, "xdr:col"));
								reader.ReadToFollowing("xdr:colOff");
								fromColOff = (int)Math.Round(ToInt(ReadText(reader, "xdr:colOff")) / 635d);
								reader.ReadToFollowing("xdr:row");
								fromRow = ToInt(ReadText(reader, "xdr:row"));
								reader.ReadToFollowing("xdr:rowOff");
								fromRowOff = (int)Math.Round(ToInt(ReadText(reader, "xdr:rowOff")) / 635d);
								break;

							case "xdr:to":
								Assert(reader.Depth >= 2);
								reader.ReadToFollowing("xdr:col");
								toCol = ToInt(ReadText(reader, "xdr:col"));
								reader.ReadToFollowing("xdr:colOff");
								toColOff = (int)Math.Round(ToInt(ReadText(reader, "xdr:colOff")) / 635d);
								reader.ReadToFollowing("xdr:row");
								toRow = ToInt(ReadText(reader, "xdr:row"));
								reader.ReadToFollowing("xdr:rowOff");
								toRowOff = (int)Math.Round(ToInt(ReadText(reader, "xdr:rowOff")) / 635d);
								break;

							case "xdr:ext":
								Assert(reader.Depth >= 2);
								// A oneCellAnchor ext has no to cell, so the end cell is the start
								// cell and cx and cy become the end offsets, scaled by 635 like
								// the others.
								toCol = fromCol;
								toRow = fromRow;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "cx":
											toColOff = (int)Math.Round(ToInt(reader.Value) / 635d);
											break;
										case "cy":
											toRowOff = (int)Math.Round(ToInt(reader.Value) / 635d);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							// Start is the offset inside the from cell; the end is computed from
							// values read earlier in the anchor.
							case "xdr:pic":
								Assert(reader.Depth >= 2);
								shape = new XLPictureShape(sheet, (Image)null);
								shape._col = fromCol;
								shape._row = fromRow;
								x = fromColOff;
								y = fromRowOff;
								shape.StartPoint = new Point(x, y);
								// End x is GetColumnWidth of the to column minus that of the from
								// column, plus toColOff; for example 1200 - 300 + 150 gives 1050.
								// End y works the same with row heights.
								x = sheet.GetColumnWidth(toCol) - sheet.GetColumnWidth(fromCol);
								y = sheet.GetRowHeight(toRow) - sheet.GetRowHeight(fromRow);
								x += toColOff;
								y += toRowOff;
								shape.EndPoint = new Point(x, y);
								break;

							case "xdr:nvPicPr":
								Assert(reader.Depth >= 3 && shape is XLPictureShape);
								break;

							case "xdr:cNvPr":
								Assert(reader.Depth >= 4);
								if (shape == null)
									break;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "id":
											shape._id = ToInt(reader.Value);
											break;
										case "name":
											shape.Name = reader.Value;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "a:hlinkClick":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "r:id":
											// A link is set only when the drawing has
											// relationships and the value has at least three
											// chars; the number after "rId" selects the target.
											if (shape != null && _rels.ContainsKey(relsKey) && reader.Value.Length >= 3)
											{
												Dictionary<int, string> rels = _rels[relsKey];
												int rId = ToInt(reader.Value.Substring(3));
												shape.Hyperlink = rels[rId];
											}
											break;
										case "tooltip":
											break;
									}
								}
								break;

							case "a:blip":
								if (!(shape is XLPictureShape))
									break;
								inBlip = true;
								Assert(reader.Depth >= 4);
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "r:embed")
									{
										Dictionary<int, string> rels = _rels[relsKey];
										int rId = ToInt(reader.Value.Substring(3));
										string path = rels[rId];
										// A relative target "../media/image1.png" becomes the
										// entry "xl/media/image1.png".
										if (path.StartsWith(".."))
											path = "xl" + path.Substring(2);

										XLPictureShape picture = (XLPictureShape)shape;
										// Images are decoded once per path and shared by every
										// shape that embeds them.
										if (_imgs.ContainsKey(path))
										{
											picture._img = _imgs[path];
										}
										else
										{
											C1.C1Zip.C1ZipEntry entry = _zipFile.Entries[path];
											Assert(entry != null);
											using (var stream = entry.OpenReader())
											{
												try
												{
													// The part is copied into a MemoryStream before
													// decoding; an image that cannot be decoded leaves
													// the picture without one.
													Image img = Image.FromStream(new System.IO.MemoryStream(ReadAllBytes(stream)));
													_imgs.Add(path, img);
													picture._img = img;
												}
												catch
												{
												}
											}
										}
									}
								}
								break;

							case "a:clrChange":
								Assert(reader.Depth == 5 & inBlip);
								break;

							case "a:clrFrom":
								Assert(reader.Depth == 6 & inBlip);
								if (shape is XLPictureShape)
									((XLPictureShape)shape).Transparent = ReadColor(reader);
								break;

							case "a:clrTo":
								Assert(reader.Depth == 6 & inBlip);
								if (shape is XLPictureShape)
									((XLPictureShape)shape).Transparent = ReadColor(reader);
								break;

							case "a:lum":
								Assert(reader.Depth == 5 & inBlip);
								if (!(shape is XLPictureShape))
									break;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "bright":
											{
												// bright and contrast are divided by 1000 and
												// clamped to -100..100; for example 50000 gives 50
												// and 250000 gives 100.
												float bright = ToInt(reader.Value) / 1000f;
												((XLPictureShape)shape).BrightnessInPercents = Math.Max(-100f, Math.Min(bright, 100f));
											}
											break;
										case "contrast":
											{
												float contrast = ToInt(reader.Value) / 1000f;
												((XLPictureShape)shape).ContrastInPercents = Math.Max(-100f, Math.Min(contrast, 100f));
											}
											break;
									}
								}
								break;

							case "a:grayscl":
								Assert(reader.Depth == 5 & inBlip);
								if (shape is XLPictureShape)
									((XLPictureShape)shape).ViewType = XLPictureViewType.GrayScale;
								break;

							case "a:biLevel":
								{
									Assert(reader.Depth == 5 & inBlip);
									int thresh = 0;
									while (reader.MoveToNextAttribute())
									{
										if (reader.Name == "thresh")
											thresh = ToInt(reader.Value);
									}
									// BlackAndWhite is set only when grayscl was read earlier and
									// thresh is above 30000.
									if (shape != null && thresh > 30000 && ((XLPictureShape)shape).ViewType == XLPictureViewType.GrayScale)
										((XLPictureShape)shape).ViewType = XLPictureViewType.BlackAndWhite;
								}
								break;

							case "a:xfrm":
								if (shape == null)
									break;
								while (reader.MoveToNextAttribute())
								{
									// rot is divided by 60000; for example 5400000 gives 90.
									if (reader.Name == "rot")
										shape.Rotation = (float)(_ToFloat(reader.Value) / 60000d);
								}
								break;

							case "a:ln":
								if (shape == null)
									break;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "w":
											// w is divided by 635 without rounding; for example
											// 12700 gives 20.
											shape.LineWidth = (float)(_ToFloat(reader.Value) / 635d);
											break;
										case "cmpd":
											shape.LineStyle = GetShapeLineStyle(reader.Value);
											break;
										case "cap":
										case "algn":
											break;
									}
								}
								break;

							case "a:solidFill":
								if (shape == null)
									break;
								// Every solidFill inside the anchor sets LineColor, wherever it
								// sits.
								shape.LineColor = ReadColor(reader);
								break;

							case "a:prstDash":
								if (shape == null)
									break;
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
										shape.DashedLineStyle = GetShapeLineDashedStyle(reader.Value);
								}
								break;

							case "a:srcRect":
								if (shape == null)
									break;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										// srcRect values are divided by 100000 and stored as
										// fractions; for example 25000 gives 0.25.
										case "l":
											((XLPictureShape)shape)._leftClip = ToInt(reader.Value) / 100000f;
											break;
										case "t":
											((XLPictureShape)shape)._topClip = ToInt(reader.Value) / 100000f;
											break;
										case "r":
											((XLPictureShape)shape)._rightClip = ToInt(reader.Value) / 100000f;
											break;
										case "b":
											((XLPictureShape)shape)._bottomClip = ToInt(reader.Value) / 100000f;
											break;
									}
								}
								break;

							case "a:ext":
								// a:ext gives the shape size; for example cx 127000 and cy 50800
								// give 200 and 80.
								x = y = 0;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "cx":
											x = (int)Math.Round(ToInt(reader.Value) / 635d);
											break;
										case "cy":
											y = (int)Math.Round(ToInt(reader.Value) / 635d);
											break;
									}
								}
								// The end is replaced only when both sizes and the current end are
								// positive, it differs from start plus size, and its X is not
								// right of the start; start (100,50) plus (200,80) gives end
								// (300,130).
								if (shape != null && x > 0 && y > 0 && shape.EndPoint.X > 0 && shape.EndPoint.Y > 0)
								{
									Point end = new Point(shape.StartPoint.X + x, shape.StartPoint.Y + y);
									if (shape.EndPoint != end && shape.EndPoint.X <= shape.StartPoint.X)
										shape.EndPoint = end;
								}
								break;

							default:
								XmlFormat(reader);
								break;
						}
						break;

					case System.Xml.XmlNodeType.EndElement:
						switch (reader.Name)
						{
							case "xdr:oneCellAnchor":
							case "xdr:twoCellAnchor":
								Assert(reader.Depth >= 1);
								// Only picture shapes are added to the sheet; the current shape is
								// then cleared for the next anchor.
								if (shape is XLPictureShape)
									sheet.Shapes.Add(shape);
								shape = null;
								break;
							case "blip":
								inBlip = false;
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Copies the whole stream into memory and returns the bytes.
		/// </summary>
		private static byte[] ReadAllBytes(System.IO.Stream stream)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				stream.CopyTo(ms);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Converts a VML length to twips: pt times 20, tw as is, in times 1440, and a bare number
		/// as points; for example "7.5pt" gives 150 and "0.5in" gives 720.
		/// </summary>
		private static int ToTwips(string value)
		{
			if (value.EndsWith("pt"))
				return (int)Math.Round(20d * _ToFloat(value.Substring(0, value.Length - 2)));
			if (value.EndsWith("tw"))
				return (int)Math.Round(_ToFloat(value.Substring(0, value.Length - 2)));
			if (value.EndsWith("in"))
				return (int)Math.Round(1440d * _ToFloat(value.Substring(0, value.Length - 2)));
			return (int)Math.Round(20d * _ToFloat(value));
		}

		/// <summary>
		/// Reads a VML drawing: each v:shape becomes a shape placed by its style or by x:Anchor.
		/// Note text boxes are attached to the matching comment by row and column; pictures whose
		/// name starts with LH, CH, RH, LF, CF or RF become header and footer pictures, and other
		/// pictures are added to the sheet. Any exception ends the parse without a report, keeping
		/// what was already attached.
		/// </summary>
		private void LoadVmlDrawing(System.Xml.XmlReader reader, XLSheet sheet, string relsKey)
		{
			string[] parts;
			int left = 0;
			int top = 0;
			int width = 0;
			int height = 0;
			int row = 0;
			int col = 0;
			bool visible = true;
			XLShape shape = null;
			string objectType = string.Empty;
			ShapeType shapeType = ShapeType.None;

			try
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case System.Xml.XmlNodeType.Element:
							switch (reader.Name)
							{
								case "x:CF":
								case "x:AutoPict":
									break;

								case "o:shapelayout":
									Assert(reader.Depth == 1);
									break;

								case "v:stroke":
									if (shape == null)
										break;
									while (reader.MoveToNextAttribute())
									{
										if (reader.Name == "linestyle")
											shape.LineStyle = GetShapeLineStyle(reader.Value);
										else
											XmlFormat(reader);
									}
									break;

								case "v:shape":
									Assert(reader.Depth == 1);
									shape = new XLPictureShape(sheet, (Image)null);
									while (reader.MoveToNextAttribute())
									{
										string prefix = reader.Value.Length >= 2 ? reader.Value.Substring(0, 2) : reader.Value;
										switch (reader.Name)
										{
											case "id":
												// Header and footer prefixes keep the id as the
												// name; "_x0000_s" ids give the number minus 1024,
												// never below 0, so "_x0000_s1026" gives 2.
												if (prefix == "LH" || prefix == "CH" || prefix == "RH" || prefix == "LF" || prefix == "CF" || prefix == "RF")
													shape.Name = reader.Value;
												else if (reader.Value.StartsWith("_x0000_s"))
													shape._id = Math.Max(0, ToInt(reader.Value.Substring(8)) - 1024);
												else
													shape.Name = reader.Value;
												break;
											case "o:spid":
												if (reader.Value.StartsWith("_x0000_s"))
													shape._id = Math.Max(0, ToInt(reader.Value.Substring(8)) - 1024);
												break;
											case "type":
												switch (reader.Value)
												{
													// This type replaces the shape with a new picture
													// that keeps the name and id read so far.
													case "#_x0000_t75":
														XLPictureShape picture = new XLPictureShape(sheet, (Image)null);
														shapeType = ShapeType.PictureFrame;
														picture.Name = shape.Name;
														picture._id = shape.Id;
														shape = picture;
														break;
													case "#_x0000_t202":
														shapeType = ShapeType.TextBox;
														break;
												}
												break;
											case "style":
												parts = reader.Value.Split(';');
												foreach (string item in parts)
												{
													// Each style item must be name:value; for example
													// "margin-left:15pt" sets left to 300 twips.
													string[] pair = item.Trim(' ', '\n', '\r').Split(':');
													Assert(pair.Length == 2);
													switch (pair[0])
													{
														case "margin-left":
															left = ToTwips(pair[1]);
															break;
														case "margin-top":
															top = ToTwips(pair[1]);
															break;
														case "width":
															width = ToTwips(pair[1]);
															break;
														case "height":
															height = ToTwips(pair[1]);
															break;
														case "visibility":
															visible = !pair[1].Equals("hidden");
															break;
														case "position":
															break;
													}
												}
												// Style positions are measured from cell 0,0.
												shape._col = 0;
												shape._row = 0;
												shape.StartPoint = new Point(left, top);
												shape.EndPoint = new Point(left + width, top + height);
												break;
											case "fillcolor":
												shape.FillColor = XLStyle.GetColorFromText(reader.Value);
												break;
											case "stroked":
												// stroked sets a simple black line of width 20,
												// which strokecolor or strokeweight can change
												// afterwards.
												shape.LineStyle = XLShapeLineStyleEnum.Simple;
												shape.LineColor = Color.FromArgb(255, 0, 0, 0);
												shape.LineWidth = 20f;
												break;
											case "strokecolor":
												shape.LineColor = XLStyle.GetColorFromText(reader.Value);
												break;
											case "strokeweight":
												// strokeweight keeps the text before the first 'p'
												// as an integer, times 20; for example "2pt" gives
												// 40.
												shape.LineWidth = 20f * ToInt(reader.Value.Split('p')[0]);
												break;
											case "filled":
											case "o:insetmode":
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}
									break;

								case "v:fill":
									while (reader.MoveToNextAttribute())
									{
										if (reader.Name == "color2")
										{
											// color2 is used only while the fill color is still
											// opaque black.
											if (shape.FillColor.Equals(Color.FromArgb(255, 0, 0, 0)))
												shape.FillColor = XLStyle.GetColorFromText(reader.Value);
										}
									}
									break;

								case "v:imagedata":
									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "o:relid":
												{
													// The image path is resolved through this drawing's
													// relationships, found under relsKey.
													Dictionary<int, string> rels = _rels[relsKey];
													int rId = ToInt(reader.Value.Substring(3));
													string path = rels[rId];
													if (path.StartsWith(".."))
														path = "xl" + path.Substring(2);

													// Decoded images are shared through the same cache
													// that LoadDrawing uses.
													if (_imgs.ContainsKey(path))
													{
														((XLPictureShape)shape)._img = _imgs[path];
													}
													else
													{
														C1.C1Zip.C1ZipEntry entry = _zipFile.Entries[path];
														Assert(entry != null);
														using (var stream = entry.OpenReader())
														{
															Image img = Image.FromStream(new System.IO.MemoryStream(ReadAllBytes(stream)));
															_imgs.Add(path, img);
															((XLPictureShape)shape)._img = img;
														}
													}
												}
												break;
											case "o:title":
												// For a picture, the title is kept as its file name;
												// for other shapes it becomes the name.
												if (shape is XLPictureShape)
													((XLPictureShape)shape).FileName = reader.Value;
												else
													shape.Name = reader.Value;
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}
									break;

								case "x:ClientData":
									while (reader.MoveToNextAttribute())
									{
										if (reader.Name == "ObjectType")
											objectType = reader.Value;
										else
											XmlFormat(reader);
									}
									break;

								case "x:Row":
									// x:Row and x:Column give the cell of a note, used to find its
									// comment when the shape closes.
									row = ToInt(ReadText(reader, "x:Row"));
									break;

								case "x:Column":
									col = ToInt(ReadText(reader, "x:Column"));
									break;

								case "x:Anchor":
									{
										// x:Anchor lists from column, its offset, from row, its
										// offset, to column, offset, to row and offset; missing
										// items are 0, and offsets are multiplied by 15, so 10
										// gives 150.
										parts = ReadText(reader, "x:Anchor").Split(',');
										int col1 = parts.Length != 0 ? ToInt(parts[0].Trim()) : 0;
										left = parts.Length > 1 ? ToInt(parts[1].Trim()) : 0;
										int row1 = parts.Length > 2 ? ToInt(parts[2].Trim()) : 0;
										top = parts.Length > 3 ? ToInt(parts[3].Trim()) : 0;
										int col2 = parts.Length > 4 ? ToInt(parts[4].Trim()) : 0;
										int colOffset2 = parts.Length > 5 ? ToInt(parts[5].Trim()) : 0;
										int row2 = parts.Length > 6 ? ToInt(parts[6].Trim()) : 0;
										int rowOffset2 = parts.Length > 7 ? ToInt(parts[7].Trim()) : 0;

										if (shape == null)
											break;

										shape._col = col1;
										shape._row = row1;
										shape.StartPoint = new Point(left * 15, top * 15);
										// The end uses the same width and height differences as
										// LoadDrawing, plus the scaled end offsets.
										int dx = sheet.GetColumnWidth(col2) - sheet.GetColumnWidth(col1);
										int dy = sheet.GetRowHeight(row2) - sheet.GetRowHeight(row1);
										shape.EndPoint = new Point(dx + colOffset2 * 15, dy + rowOffset2 * 15);
									}
									break;
							}
							break;

						case System.Xml.XmlNodeType.EndElement:
							if (reader.Name == "v:shape")
							{
								Assert(reader.Depth == 1);
								// Any positive line width is replaced by a fixed value per style:
								// 10 for simple, 40 for double, 80 for thick-thin, thin-thick and
								// triple.
								if (shape != null && shape.LineWidth > 0f)
								{
									switch (shape.LineStyle)
									{
										case XLShapeLineStyleEnum.Simple:
											shape.LineWidth = 10f;
											break;
										case XLShapeLineStyleEnum.Double:
											shape.LineWidth = 40f;
											break;
										case XLShapeLineStyleEnum.ThickThin:
										case XLShapeLineStyleEnum.ThinThick:
										case XLShapeLineStyleEnum.Triple:
											shape.LineWidth = 80f;
											break;
									}
								}

								// A note text box updates the first comment at x:Row and x:Column
								// whose TextBox has no id yet; its shape is not added to the
								// sheet.
								if (shapeType == ShapeType.TextBox && objectType.Equals("Note"))
								{
									foreach (XLComment comment in sheet.Comments)
									{
										if (comment.TextBox.Id <= 0 && comment.RowIndex == row && comment.ColumnIndex == col)
										{
											comment.IsShow = visible;
											comment.TextBox._id = shape.Id;
											comment.TextBox._row = shape.Row;
											comment.TextBox._col = shape.Column;
											comment.TextBox.EndPoint = shape.EndPoint;
											comment.TextBox.StartPoint = shape.StartPoint;
											comment.TextBox.FillColor = shape.FillColor;
											comment.TextBox.Visible = visible;
											break;
										}
									}
								}
								else if (shape is XLPictureShape)
								{
									XLPictureShape picture = shape as XLPictureShape;
									// The first two chars of the name pick the header or footer
									// slot; for example "LH" is the left header picture.
									switch (shape.Name.Length >= 2 ? shape.Name.Substring(0, 2) : string.Empty)
									{
										case "LH":
											sheet.PrintSettings.HeaderPictureLeft = picture;
											break;
										case "CH":
											sheet.PrintSettings.HeaderPictureCenter = picture;
											break;
										case "RH":
											sheet.PrintSettings.HeaderPictureRight = picture;
											break;
										case "LF":
											sheet.PrintSettings.FooterPictureLeft = picture;
											break;
										case "CF":
											sheet.PrintSettings.FooterPictureCenter = picture;
											break;
										case "RF":
											sheet.PrintSettings.FooterPictureRight = picture;
											break;
										default:
											sheet.Shapes.Add(shape);
											break;
									}
								}

								shape = null;
							}
							break;
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Reads sheetData rows and cells until the end tag at the sheetData depth. Each c picks a
		/// cell by its r reference or, without one, the cell right of the previous one; v text is
		/// converted by the cell type t, and f builds formulas, recording shared and table formulas
		/// on the sheet.
		/// </summary>
		private void ReadSheetData(System.Xml.XmlReader reader, XLSheet sheet, List<XLStyle> styles)
		{
			// An empty sheetData has no end tag, so it must return here.
			if (reader.IsEmptyElement)
				return;

			int depth = reader.Depth;
			string cellType = string.Empty;
			BiffFormula formula = null;
			XLCell cell = null;
			XLRow row = null;
			int height = -1;
			int rowIndex = -1;
			int colIndex = -1;

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "row":
								{
									bool hidden = false;
									bool collapsed = false;
									bool customHeight = false;
									int outlineLevel = -1;
									int styleIndex = -1;
									rowIndex = height = -1;
									Assert(reader.Depth == depth + 1);

									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "r":
												rowIndex = ToInt(reader.Value) - 1;
												break;
											case "hidden":
												hidden = ToBool(reader.Value);
												break;
											case "s":
												styleIndex = ToInt(reader.Value);
												break;
											case "customFormat":
												ToInt(reader.Value);
												break;
											case "ht":
												// ht is in points, times 20 and rounded; for example
												// 15.75 gives 315.
												height = (int)Math.Round(20d * _ToFloat(reader.Value));
												break;
											case "customHeight":
												customHeight = ToBool(reader.Value);
												break;
											case "outlineLevel":
												outlineLevel = ToInt(reader.Value);
												break;
											case "collapsed":
												collapsed = ToBool(reader.Value);
												break;
											case "spans":
											case "thickTop":
											case "thickBot":
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}

									// A row without r leaves rowIndex at -1 and no row properties
									// are applied.
									if (rowIndex == -1)
										break;

									row = sheet.Rows[rowIndex];
									if (hidden)
										row.Visible = false;
									if (styleIndex >= 0 && styleIndex < styles.Count)
										row._style = styles[styleIndex];
									if (outlineLevel != -1)
										row.OutlineLevel = outlineLevel;
									row.Collapsed = collapsed;
									row.IsCustomHeight = customHeight;
									// Height is always assigned, -1 when ht was absent.
									row.Height = height;
								}
								break;

							case "is":
								Assert(reader.Depth == depth + 3 && cell != null);
								// An inline string takes its text from the first t that follows
								// and resets the type so a later v is read as a plain value.
								reader.ReadToFollowing("t");
								cell._value = ReadText(reader, "t");
								cellType = string.Empty;
								break;

							case "c":
								{
									cell = null;
									XLStyle sellaRex = null;
									Assert(reader.Depth == depth + 2);

									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "r":
												FromA1Format(reader.Value, out rowIndex, out colIndex);
												cell = sheet[rowIndex, colIndex];
												break;
											case "s":
												{
													int xfIndex = ToInt(reader.Value);
													if (xfIndex >= 0 && xfIndex < styles.Count)
														sellaRex = styles[xfIndex];
												}
												break;
											case "t":
												cellType = reader.Value;
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}

									// Without r the cell follows the previous one in the same row;
									// for example after C5 it is D5.
									if (cell == null)
									{
										colIndex++;
										cell = sheet[rowIndex, colIndex];
									}

									if (sellaRex != null)
										cell.Style = sellaRex;
								}
								break;

							case "f":
								{
									// Formulas are read only when KeepFormulas is on; otherwise f
									// is passed over and only the cached v value is used.
									if (!_book.KeepFormulas)
										break;

									Assert(reader.Depth == depth + 3 && cell != null);

									AreaReference area = null;
									FormulaType type = FormulaType.Cell;
									bool isShared = false;
									bool recalc = false;
									bool dt2D = false;
									bool dtr = false;
									int row1 = -1;
									int col1 = -1;
									int row2 = -1;
									int col2 = -1;
									int sharedIndex = -1;

									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "ref":
												area = new AreaReference(reader.Value);
												break;
											case "si":
												sharedIndex = ToInt(reader.Value);
												break;
											case "aca":
												if (ToBool(reader.Value))
													type = FormulaType.ReArray;
												break;
											case "ca":
												recalc = ToBool(reader.Value);
												break;
											case "dt2D":
												dt2D = ToBool(reader.Value);
												break;
											case "dtr":
												dtr = ToBool(reader.Value);
												break;
											case "r1":
												try
												{
													CellReference cellRef = new CellReference(reader.Value);
													col1 = cellRef.Column;
													row1 = cellRef.Row;
												}
												catch (Exception)
												{
												}
												break;
											case "r2":
												try
												{
													CellReference cellRef = new CellReference(reader.Value);
													col2 = cellRef.Column;
													row2 = cellRef.Row;
												}
												catch (Exception)
												{
												}
												break;
											case "t":
												if (reader.Value.Equals("shared"))
													type = FormulaType.Shared;
												else if (reader.Value.Equals("array"))
													type = FormulaType.Array;
												else if (reader.Value.Equals("dataTable"))
													type = FormulaType.Table;
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}
									reader.MoveToElement();

									// A shared formula member (si without ref) points back to its
									// master in the sheet's shared list, at this cell's row and
									// column; an si past the list falls through to the cases
									// below.
									if (area == null && sharedIndex >= 0 && sharedIndex < sheet._sharedFormulas.Count)
									{
										formula = new BiffFormula((object)_book);
										formula.SharedRow = rowIndex;
										formula.SharedColumn = colIndex;
										formula.Parent = sheet._sharedFormulas[sharedIndex];
										isShared = true;
									}
									else if (type == FormulaType.Table)
									{
										formula = new BiffFormula((object)_book);
										if (area != null)
										{
											formula.InputRow = row1;
											formula.InputColumn = col1;
											if (col2 != -1 && row2 != -1)
											{
												formula.SharedRow = row2;
												formula.SharedColumn = col2;
											}
											if (dt2D)
												formula.Options |= FormulaFlags.DT2D;
											if (dtr)
												formula.Options |= FormulaFlags.DTR;
											formula.SharedArea = area;
											formula.Sheet = sheet;
											isShared = true;
										}
									}
									else
									{
										// The formula text is read from the f element's own text
										// node.
										string text = ReadText(reader, reader.Name);
										// A master formula carries a ref; shared masters are added
										// to the sheet list so that later si values index them.
										if (area != null && (sharedIndex >= 0 || type == FormulaType.Shared || type == FormulaType.Array || type == FormulaType.ReArray))
										{
											formula = new BiffFormula((object)_book);
											try
											{
												formula.SharedRow = rowIndex;
												formula.SharedColumn = colIndex;
												formula.Parent = formula;
												formula.SharedArea = area;
												formula.Sheet = sheet;
												formula.SetSharedText(text, type);
												// Only shared formulas are numbered by si; an array formula is not listed.
												if (sharedIndex >= 0 || type == FormulaType.Shared)
													sheet._sharedFormulas.Add(formula);
												isShared = true;
											}
											catch (Exception)
											{
												formula = null;
											}
										}
										else if (text.Length > 0)
										{
											formula = new BiffFormula((object)_book);
											formula.Sheet = sheet;
											try
											{
												formula.Value = text;
											}
											catch (Exception)
											{
												formula = null;
											}
										}
									}

									// Formulas that are not shared stop here; the pending formula
									// is attached when v is read.
									if (formula == null || !isShared)
										break;

									if (recalc)
										formula.Options |= FormulaFlags.RecalcAlways;

									// Shared and array members get a single ExpressionToken
									// pointing at the master cell; the options flag tells which
									// kind it is.
									if (sharedIndex >= 0 || type == FormulaType.Array || type == FormulaType.ReArray)
									{
										C1.ZenraFen.Tokens.ExpressionToken token = new C1.ZenraFen.Tokens.ExpressionToken(_book);
										token.Column = formula.Parent.SharedColumn;
										token.Row = formula.Parent.SharedRow;
										formula.Tokens = new C1.ZenraFen.Tokens.Token[] { token };
										formula.Options |= (type == FormulaType.Array || type == FormulaType.ReArray) ? FormulaFlags.ArrayFormula : FormulaFlags.SharedFormula;
									}
									else if (type == FormulaType.Table)
									{
										// A data table gets a TableToken at the top-left of its
										// ref, and every other cell in that area gets its own
										// formula with a clone of the token.
										C1.ZenraFen.Tokens.TableToken token = new C1.ZenraFen.Tokens.TableToken(_book);
										token.Column = area.CellReferences[0].Column;
										token.Row = area.CellReferences[0].Row;
										formula.Tokens = new C1.ZenraFen.Tokens.Token[] { token };
										sheet._tableFormulas.Add(formula);

										if (_book.KeepFormulas)
										{
											for (int r = area.CellReferences[0].Row; r <= area.CellReferences[1].Row; r++)
											{
												for (int c = area.CellReferences[0].Column; c <= area.CellReferences[1].Column; c++)
												{
													if (token.Row != r || token.Column != c)
													{
														BiffFormula cellFormula = new BiffFormula((object)sheet);
														cellFormula.Tokens = new C1.ZenraFen.Tokens.Token[] { token.Clone(_book) };
														sheet[r, c]._formula = cellFormula;
													}
												}
											}
										}
									}

									// The formula is tied to this sheet and stored on the cell.
									formula.Sheet = sheet;
									if (_book.KeepFormulas)
										cell._formula = formula;
								}
								break;

							case "v":
								{
									Assert(reader.Depth == depth + 3 && cell != null);
									string text = ReadText(reader, reader.Name);

									switch (cellType)
									{
										// s looks up the shared string list; the index must be in
										// range, 0 being the first si.
										case "s":
											{
												int index = ToInt(text);
												Assert(index >= 0 && index < _sstList.Count);
												cell._value = _sstList[index];
											}
											break;
										case "str":
											cell._value = text;
											break;
										case "b":
											{
												// Booleans must be 0 or 1; 1 gives true.
												int boolValue = ToInt(text);
												Assert(boolValue == 0 || boolValue == 1);
												cell._value = boolValue == 1;
											}
											break;
										case "e":
											// Error values are stored as an Exception carrying the
											// error text.
											cell._value = new Exception(text);
											break;
										default:
											if (!string.IsNullOrEmpty(text))
											{
												// Numbers in a date style are converted with
												// FromExcelDate using the workbook date system;
												// others stay as double.
												double number = _ToFloat(text);
												XLStyle style = cell.Style;
												if (style != null && style.Format != null && style._isDateFormat)
													cell._value = XLCell.FromExcelDate(number, _book._use1904DateSystem);
												else
													cell._value = number;
											}
											break;
									}

									// Cells still without a style get their own clone of the
									// default style.
									if (cell.Style == null && _defStyle != null)
										cell.Style = _defStyle.Clone();

									if (_book.KeepFormulas && formula != null)
										cell._formula = formula;

									// The pending formula and cell type are reset so they do not
									// carry over to the next cell.
									formula = null;
									cellType = string.Empty;
								}
								break;

							default:
								XmlFormat(reader);
								break;
						}
						break;

					case System.Xml.XmlNodeType.EndElement:
						// The end tag at the starting depth is sheetData's own, which ends the
						// read.
						if (reader.Depth == depth)
							return;
						break;

					case System.Xml.XmlNodeType.Text:
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}
		}

		/// <summary>
		/// Reads alignment and protection children of an xf into xfRecord and returns at the first
		/// end tag at or above the starting depth; the result is true when any alignment attribute
		/// was set.
		/// </summary>
		private bool ReadXLStyle(System.Xml.XmlReader reader, XLStyle xfRecord)
		{
			// After the caller's attribute loop the reader sits on the xf's last attribute, one
			// level below the element, which is the depth of its children, so alignment and
			// protection assert equality with it.
			int depth = reader.Depth;
			bool isStyle = false;

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "alignment":
								Assert(reader.Depth == depth);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "horizontal":
											xfRecord.AlignHorz = GetAlignHorz(reader.Value);
											isStyle = true;
											break;
										case "vertical":
											xfRecord.AlignVert = GetAlignVert(reader.Value);
											isStyle = true;
											break;
										case "textRotation":
											xfRecord.Rotation = ToInt(reader.Value);
											isStyle = true;
											break;
										case "shrinkToFit":
											xfRecord.ShrinkToFit = reader.Value == "1";
											isStyle = true;
											break;
										case "readingOrder":
											xfRecord.Direction = (XLReadingDirection)(byte)ToInt(reader.Value);
											isStyle = true;
											break;
										case "wrapText":
											xfRecord.WordWrap = reader.Value == "1";
											isStyle = true;
											break;
										case "indent":
											xfRecord.Indent = ToInt(reader.Value);
											isStyle = true;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}

								break;

							case "protection":
								Assert(reader.Depth == depth);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "locked":
											xfRecord.Locked = reader.Value == "1";
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							default:
								XmlFormat(reader);
								break;
						}
						break;

					case System.Xml.XmlNodeType.EndElement:
						if (reader.Depth <= depth)
							return isStyle;
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}
			return isStyle;
		}

		private static string ReadText(System.Xml.XmlReader reader, string endName)
		{
			string res = null;

			// Returns the text of the element the reader is on, or empty for an empty element; it
			// reads forward to the first end tag and returns the last Text seen, null when there
			// was none. A start tag with a name other than endName gives empty.
			if (reader.IsEmptyElement) return string.Empty;
			while (true)
			{
				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						if (endName != string.Empty && !endName.Equals(reader.Name))
						{
							return string.Empty;
						}
						break;
					case System.Xml.XmlNodeType.Text:
						res = reader.Value;
						break;
					case System.Xml.XmlNodeType.EndElement:
						return res;
					default:
						XmlFormat(reader);
						break;
				}

				if (!reader.Read())
					break;
			}

			Assert(false);
			return string.Empty;
		}

		/// <summary>
		/// Reads a font element into an XLFontFormatting and returns at the end tag at or above the
		/// starting depth.
		/// </summary>
		private XLFontFormatting ReadXLFontFormatting(System.Xml.XmlReader reader)
		{
			XLFontFormatting xfFont = new XLFontFormatting();
			int depth = reader.Depth;
			Color defaultColor = Color.FromArgb(255, 0, 0, 0);

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "vertAlign":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										switch (reader.Value)
										{
											case "superscript":
												xfFont.Escapement = XLFontScript.Superscript;
												break;
											case "subscript":
												xfFont.Escapement = XLFontScript.Subscript;
												break;
											default:
												XmlFormat(reader);
												break;
										}
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							case "sz":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										xfFont.FontHeight = ToInt(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							case "name":
							case "rFont":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										xfFont.FontName = reader.Value;
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;
							case "charset":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										ToInt(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;
							case "color":
								xfFont.FontColor = ReadColor(reader, defaultColor);
								break;
							case "b":
								// b, i and strike without val mean true; with val, ToBool decides.
								xfFont.Bold = true;
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										xfFont.Bold = ToBool(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}

								break;

							case "i":
								xfFont.Italic = true;
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										xfFont.Italic = ToBool(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							case "u":
								// u without val means single underline.
								xfFont.Underline = XLUnderlineStyle.Single;
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										xfFont.Underline = GetUnderlineStyle(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							case "strike":
								xfFont.Strikeout = true;
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										xfFont.Strikeout = ToBool(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							// scheme, condense, extend, outline and shadow are recognized but not
							// stored.
							case "scheme":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name != "val")
									{
										XmlFormat(reader);
									}
								}
								break;

							case "condense":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name != "val")
									{
										XmlFormat(reader);
									}
								}
								break;

							case "extend":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name != "val")
									{
										XmlFormat(reader);
									}
								}
								break;

							case "outline":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name != "val")
									{
										XmlFormat(reader);
									}
								}
								break;

							case "shadow":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name != "val")
									{
										XmlFormat(reader);
									}
								}
								break;

							default:
								XmlFormat(reader);
								break;
						}

						break;

					case System.Xml.XmlNodeType.EndElement:
						if (reader.Depth <= depth)
						{
							return xfFont;
						}
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}

			return null;
		}

		/// <summary>
		/// diagonalUp maps to Backward and diagonalDown to Forward; when both are present the later
		/// attribute wins.
		/// </summary>
		private XLBorderFormatting ReadXLBorderFormatting(System.Xml.XmlReader reader)
		{
			XLBorderFormatting border = new XLBorderFormatting();
			int depth = reader.Depth;

			while (reader.MoveToNextAttribute())
			{
				switch (reader.Name)
				{
					case "diagonalUp":
						border.Diagonal = XLDiagonalFlags.Backward;
						break;
					case "diagonalDown":
						border.Diagonal = XLDiagonalFlags.Forward;
						break;
				}
			}

			while (reader.Read())
			{
				// style and color are reset on every node; each side element fills them through
				// ReadXLBorder.
				XLLineStyleEnum style = XLLineStyleEnum.None;
				Color color = Color.FromArgb(0, 255, 255, 255);

				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "left":
								Assert(reader.Depth == depth + 1);
								ReadXLBorder(reader, out style, out color);
								border.LeftBorder = style;
								border.LeftColor = color;
								break;
							case "right":
								Assert(reader.Depth == depth + 1);
								ReadXLBorder(reader, out style, out color);
								border.RightBorder = style;
								border.RightColor = color;
								break;
							case "top":
								Assert(reader.Depth == depth + 1);
								ReadXLBorder(reader, out style, out color);
								border.TopBorder = style;
								border.TopColor = color;
								break;
							case "bottom":
								Assert(reader.Depth == depth + 1);
								ReadXLBorder(reader, out style, out color);
								border.BottomBorder = style;
								border.BottomColor = color;
								break;
							case "diagonal":
								Assert(reader.Depth == depth + 1);
								ReadXLBorder(reader, out style, out color);
								border.DiagonalStyle = style;
								border.DiagonalColor = color;
								break;
							default:
								XmlFormat(reader);
								break;
						}
						break;

					case System.Xml.XmlNodeType.EndElement:
						// Returns at the border element's own end tag.
						if (reader.Depth == depth)
							return border;
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}

			return null;
		}

		/// <summary>
		/// Reads a fill into an XLPatternFormatting: patternType sets the pattern, bgColor the back
		/// color and fgColor the fore color.
		/// </summary>
		private XLPatternFormatting ReadXLPatternFormatting(System.Xml.XmlReader reader)
		{
			XLPatternFormatting fill = new XLPatternFormatting();
			int depth = reader.Depth;
			Color color = Color.FromArgb(0, 255, 255, 255);

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "patternFill":
								Assert(reader.Depth == depth + 1);
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "patternType")
									{
										fill.Pattern = GetPattern(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							case "bgColor":
								fill.BackColor = ReadColor(reader, color);
								break;

							case "fgColor":
								fill.ForeColor = ReadColor(reader, color);
								break;

							default:
								XmlFormat(reader);
								break;
						}
						break;

					case System.Xml.XmlNodeType.EndElement:
						if (reader.Depth == depth)
							return fill;
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}

			return null;
		}

		/// <summary>
		/// Reads the color attributes of the element the reader is on, in attribute order: theme
		/// looks up a theme color, tint adjusts whatever was set before it, indexed uses the
		/// palette and rgb is hex ARGB. auto="1" returns defaultColor at once; no recognized
		/// attribute gives transparent white.
		/// </summary>
		private Color ReadColor(System.Xml.XmlReader reader, Color defaultColor)
		{
			double tint = -1;
			int theme = -1;
			Color result = Color.FromArgb(0, 255, 255, 255);

			while (reader.MoveToNextAttribute())
			{
				string name = reader.Name;
				switch (name)
				{
					case "auto":
						if (ToBool(reader.Value))
							return defaultColor;
						break;
					case "theme":
						theme = ToInt(reader.Value);
						result = _book.GetThemeColor(theme);
						break;
					case "tint":
						tint = _ToFloat(reader.Value);
						result = XLStyle.GetTintColor(result, tint);
						break;
					case "indexed":
						result = _book.ColorFromIndex(ToInt(reader.Value));
						break;
					case "rgb":
						// rgb "FFFF0000" gives alpha 255, red 255, green 0 and blue 0.
						uint argb = System.Convert.ToUInt32(reader.Value, 16);
						result = Color.FromArgb((byte)(argb >> 24), (byte)((argb & 0x00FF0000) >> 16), (byte)((argb & 0x0000FF00) >> 8), (byte)(argb & 0x000000FF));
						break;
					default:
						XmlFormat(reader);
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Reads one border side: style from its attribute, color from a color child. The system
		/// window color is returned for auto="1"; with no color child the color stays transparent
		/// white.
		/// </summary>
		private void ReadXLBorder(System.Xml.XmlReader reader, out XLLineStyleEnum style, out Color color)
		{
			int depth = reader.Depth;
			style = XLLineStyleEnum.None;
			Color defaultColor = SystemColors.Window;
			color = Color.FromArgb(0, 255, 255, 255);

			// Read before the attribute loop moves the reader off the element.
			bool isEmpty = reader.IsEmptyElement;
			while (reader.MoveToNextAttribute())
			{
				string name = reader.Name;
				if (name == "style")
				{
					style = GetBorder(reader.Value);
				}
				else
				{
					XmlFormat(reader);
				}
			}

			if (isEmpty)
				return;

			// Starts on the current node and reads forward until the end tag at this side's depth.
			while (true)
			{
				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						string name = reader.Name;
						if (name == "x:color" || name == "color")
						{
							Assert(reader.Depth == depth + 1);
							color = ReadColor(reader, defaultColor);
						}
						else
						{
							XmlFormat(reader);
						}
						break;
					case System.Xml.XmlNodeType.EndElement:
						if (reader.Depth == depth)
							return;
						break;
					default:
						XmlFormat(reader);
						break;
				}

				if (!reader.Read())
					break;
			}
		}

		/// <summary>
		/// Builds an XLStyle holding only the border settings of one border; its position in the
		/// list is the borderId xf records use.
		/// </summary>
		private XLStyle ReadXLBorder(System.Xml.XmlReader reader)
		{
			XLStyle border = new XLStyle(_book);
			int depth = reader.Depth;

			while (reader.MoveToNextAttribute())
			{
				switch (reader.Name)
				{
					case "diagonalUp":
						border.Diagonal = XLDiagonalFlags.Backward;
						break;
					case "diagonalDown":
						border.Diagonal = XLDiagonalFlags.Forward;
						break;
				}
			}

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "left":
								{
									Assert(reader.Depth == depth + 1);
									XLLineStyleEnum style;
									Color color;
									ReadXLBorder(reader, out style, out color);
									border.BorderColorLeft = color;
									border.BorderLeft = style;
								}
								break;
							case "right":
								{
									Assert(reader.Depth == depth + 1);
									XLLineStyleEnum style;
									Color color;
									ReadXLBorder(reader, out style, out color);
									border.BorderColorRight = color;
									border.BorderRight = style;
								}
								break;
							case "top":
								{
									Assert(reader.Depth == depth + 1);
									XLLineStyleEnum style;
									Color color;
									ReadXLBorder(reader, out style, out color);
									border.BorderColorTop = color;
									border.BorderTop = style;
								}
								break;
							case "bottom":
								{
									Assert(reader.Depth == depth + 1);
									XLLineStyleEnum style;
									Color color;
									ReadXLBorder(reader, out style, out color);
									border.BorderColorBottom = color;
									border.BorderBottom = style;
								}
								break;
							case "diagonal":
								{
									Assert(reader.Depth == depth + 1);
									XLLineStyleEnum style;
									Color color;
									ReadXLBorder(reader, out style, out color);
									border.DiagonalColor = color;
									border.DiagonalStyle = style;
								}
								break;
							default:
								XmlFormat(reader);
								break;
						}
						break;

					case System.Xml.XmlNodeType.EndElement:
						if (name == "border")
							return border;
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}

			return border;
		}

		/// <summary>
		/// Builds an XLStyle for one fill: fgColor goes to BackColor and bgColor to PatternColor,
		/// and the pattern is Solid when patternFill has no patternType. The pattern is set when
		/// the fill end tag is read.
		/// </summary>
		private XLStyle ReadXLFill(System.Xml.XmlReader reader)
		{
			XLStyle fill = new XLStyle(_book);
			XLPatternEnum pattern = XLPatternEnum.Solid;
			int depth = reader.Depth;

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							case "patternFill":
								{
									Assert(reader.Depth == depth + 1);
									while (reader.MoveToNextAttribute())
									{
										if (reader.Name == "patternType")
										{
											pattern = GetPattern(reader.Value);
										}
										else
										{
											XmlFormat(reader);
										}
									}
								}
								break;

							case "bgColor":
								{
									Assert(reader.Depth == depth + 2);
									fill.PatternColor = ReadColor(reader, Color.FromArgb(0, 255, 255, 255));
								}
								break;

							case "fgColor":
								{
									Assert(reader.Depth == depth + 2);
									fill.BackColor = ReadColor(reader, Color.FromArgb(0, 255, 255, 255));
								}
								break;

							default:
								XmlFormat(reader);
								break;
						}

						break;

					case System.Xml.XmlNodeType.EndElement:
						if (name == "fill")
						{
							fill.BackPattern = pattern;
							return fill;
						}
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}

			return fill;
		}

		/// <summary>
		/// Reads a font or rPr element's children into a new XLFont with defaults Arial, size 10,
		/// black, no styling and charset 0; returns at the font or rPr end tag.
		/// </summary>
		private XLFont ReadXLFont(System.Xml.XmlReader reader)
		{
			byte charSet = 0;
			float height = 10;
			string name = "Arial";
			Color color = Color.FromArgb(255, 0, 0, 0);
			XLUnderlineStyle style = XLUnderlineStyle.None;

			bool hasStrikeout = false;
			bool hasItalic = false;
			bool hasBold = false;
			bool hasSuperscript = false;
			bool hasSubscript = false;

			while (reader.Read())
			{
				string reader_name = reader.Name;
				if (reader_name.StartsWith("x:"))
					reader_name = reader_name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (reader_name)
						{
							case "vertAlign":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										switch (reader.Value)
										{
											case "superscript":
												hasSuperscript = true;
												break;
											case "subscript":
												hasSubscript = true;
												break;

											default:
												XmlFormat(reader);
												break;
										}
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							case "sz":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										height = (float)_ToFloat(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							case "name":
							case "rFont":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										name = reader.Value;
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;
							case "charset":
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										charSet = (byte)ToInt(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;

							case "color":
								color = ReadColor(reader, Color.FromArgb(255, 0, 0, 0));
								break;

							case "b":
								hasBold = true;
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										hasBold = ToBool(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;
							case "i":
								hasItalic = true;
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										hasItalic = ToBool(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;
							case "u":
								style = XLUnderlineStyle.Single;
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										style = GetUnderlineStyle(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;
							case "strike":
								hasStrikeout = true;
								while (reader.MoveToNextAttribute())
								{
									if (reader.Name == "val")
									{
										hasStrikeout = ToBool(reader.Value);
									}
									else
									{
										XmlFormat(reader);
									}
								}
								break;
							default:
								XmlFormat(reader);
								break;
						}

						break;

					case System.Xml.XmlNodeType.EndElement:
						if (reader_name == "font" || reader_name == "rPr")
						{
							// Superscript wins when both superscript and subscript were seen.
							XLFontScript script = XLFontScript.None;
							if (hasSuperscript || hasSubscript)
								script = hasSuperscript ? XLFontScript.Superscript : XLFontScript.Subscript;

							return new XLFont(name, height, hasBold, hasItalic, hasStrikeout, script, style, color, charSet);
						}
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}

			return null;
		}

		/// <summary>
		/// Reads a DrawingML color element and its children up to its own end tag. A schemeClr
		/// resolves by name and is tinted when a tint child gave a nonzero value; otherwise sysClr
		/// lastClr or srgbClr val give RGB, for example "336699" gives 51, 102, 153, with alpha
		/// from an alpha child or 255. Nothing matched gives transparent white.
		/// </summary>
		private Color ReadColor(System.Xml.XmlReader reader)
		{
			int transparency = 255;
			string currentName = reader.Name;
			Color color = Color.FromArgb(0, 0, 0, 0);
			string lastClr = string.Empty;
			// Scheme colors are always looked up in the scheme named "Office".
			string currentSchemeName = "Office";
			double lumMod = 0.0;

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("a:"))
					name = name.Substring(2);

				switch (reader.NodeType)
				{
					case System.Xml.XmlNodeType.Element:
						switch (name)
						{
							// <a:sysClr val="windowText" lastClr="000000"/>
							case "sysClr":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											break;
										case "lastClr":
											lastClr = reader.Value;
											break;
									}
								}
								break;

							// <a:srgbClr val="000000"/>
							case "srgbClr":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											lastClr = reader.Value;
											break;

									}
								}
								break;

							// <a:alpha val="25000"/>
							case "alpha":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											transparency = ToInt(reader.Value);
											break;

									}
								}
								break;

							// <a:tint val="0"/>
							case "tint":
								while (reader.MoveToNextAttribute()) 
								{
									switch (reader.Name) 
									{
										case "val":
											// tint val is divided by 100000, so 40000 gives 0.4,
											// and later passed to GetTintColor.
											lumMod = _ToFloat(reader.Value) / 100000;
											break;

									}
								}
								break;

							// <a:schemeClr val="bg1"/>
							case "schemeClr":
								while (reader.MoveToNextAttribute()) 
								{
									switch (reader.Name) 
									{
										case "val":
											color = _book.GetColorByName(reader.Value, currentSchemeName);
											break;

									}
								}
								break;
						}
						break;

					case System.Xml.XmlNodeType.EndElement:
						// Ends at the end tag that carries the element's own name.
						if (reader.Name.Equals(currentName))
						{
							if (color != Color.FromArgb(0, 0, 0, 0))
							{
								if (lumMod != 0)
									return XLStyle.GetTintColor(color, lumMod);

								return color;				
							}

							// Only six-digit hex values are used; other lengths fall through to
							// transparent white.
							if (lastClr != string.Empty && lastClr.Length == 6)
							{
								int R = Hex2Color(lastClr.Substring(0, 2), 16);
								int G = Hex2Color(lastClr.Substring(2, 2), 16);
								int B = Hex2Color(lastClr.Substring(4, 2), 16);
								return Color.FromArgb((byte)transparency, (byte)R, (byte)G, (byte)B);
							}

							return Color.FromArgb(0, 255, 255, 255);
						}
						break;
				}
			}

			return Color.Transparent;
		}

		/// <summary>
		/// Empty body: calls made for an unhandled element or attribute leave the reader where it
		/// is, so unknown content is passed over.
		/// </summary>
		internal static void XmlFormat(System.Xml.XmlReader reader)
		{
		}

		/// <summary>
		/// Only %20 is decoded; for example "my%20file.png" gives "my file.png".
		/// </summary>
		string FromUriString(string name)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder(name);
			sb.Replace("%20", " ");
			return sb.ToString();
		}

		/// <summary>
		/// Compared after trimming and lowering; an empty value means single, and unlisted values
		/// map to None.
		/// </summary>
		static XLUnderlineStyle GetUnderlineStyle(string name)
		{
			switch (name.Trim().ToLower())
			{
				case "":
				case "single":
					return XLUnderlineStyle.Single;
				case "none":
					return XLUnderlineStyle.None;
				case "doubleaccounting":
					return XLUnderlineStyle.DoubleAccounting;
				case "singleaccounting":
					return XLUnderlineStyle.SingleAccounting;
				default:
					return XLUnderlineStyle.None;
			}
		}

		/// <summary>
		/// centerContinuous maps to Selection; unknown values give Undefined.
		/// </summary>
		static XLAlignHorzEnum GetAlignHorz(string name)
		{
			switch (name.ToLower())
			{
				case "none":
					return XLAlignHorzEnum.Undefined;
				case "left":
					return XLAlignHorzEnum.Left;
				case "right":
					return XLAlignHorzEnum.Right;
				case "center":
					return XLAlignHorzEnum.Center;
				case "justify":
					return XLAlignHorzEnum.Justify;
				case "fill":
					return XLAlignHorzEnum.Fill;
				case "general":
					return XLAlignHorzEnum.General;
				case "centercontinuous":
					return XLAlignHorzEnum.Selection;
				case "distributed":
					return XLAlignHorzEnum.Distributed;
				default:
					return XLAlignHorzEnum.Undefined;
			}
		}

		static XLAlignVertEnum GetAlignVert(string name)
		{
			switch (name.ToLower())
			{
				case "none":
					return XLAlignVertEnum.Undefined;
				case "top":
					return XLAlignVertEnum.Top;
				case "bottom":
					return XLAlignVertEnum.Bottom;
				case "center":
					return XLAlignVertEnum.Center;
				case "justify":
					return XLAlignVertEnum.Justify;
				default:
					return XLAlignVertEnum.Undefined;
			}
		}

		/// <summary>
		/// Case-sensitive mapping of patternType names; unknown names give None.
		/// </summary>
		static XLPatternEnum GetPattern(string name)
		{
			switch (name)
			{
				case "none":
					return XLPatternEnum.None;
				case "solid":
					return XLPatternEnum.Solid;
				case "mediumGray":
					return XLPatternEnum.Gray50;
				case "darkGray":
					return XLPatternEnum.Gray75;
				case "lightGray":
					return XLPatternEnum.Gray25;
				case "darkHorizontal":
					return XLPatternEnum.HorizontalStripe;
				case "darkVertical":
					return XLPatternEnum.VerticalStripe;
				case "darkDown":
					return XLPatternEnum.ReverseDiagonalStripe;
				case "darkUp":
					return XLPatternEnum.DiagonalStripe;
				case "darkGrid":
					return XLPatternEnum.DiagonalCrosshatch;
				case "darkTrellis":
					return XLPatternEnum.ThickDiagonalCrosshatch;
				case "lightHorizontal":
					return XLPatternEnum.ThinHorizontalStripe;
				case "lightVertical":
					return XLPatternEnum.ThinVerticalStripe;
				case "lightDown":
					return XLPatternEnum.ThinReverseDiagonalStripe;
				case "lightUp":
					return XLPatternEnum.ThinDiagonalStripe;
				case "lightGrid":
					return XLPatternEnum.ThinHorizontalCrosshatch;
				case "lightTrellis":
					return XLPatternEnum.ThinDiagonalCrosshatch;
				case "gray0625":
					return XLPatternEnum.Gray06;
				case "gray125":
					return XLPatternEnum.Gray12;
				default:
					return XLPatternEnum.None;
			}
		}

		/// <summary>
		/// Case-sensitive mapping of border style names; unknown names give None.
		/// </summary>
		static XLLineStyleEnum GetBorder(string name)
		{
			switch (name)
			{
				case "none":
					return XLLineStyleEnum.None;
				case "thin":
					return XLLineStyleEnum.Thin;
				case "medium":
					return XLLineStyleEnum.Medium;
				case "dashed":
					return XLLineStyleEnum.Dashed;
				case "dotted":
					return XLLineStyleEnum.Dotted;
				case "thick":
					return XLLineStyleEnum.Thick;
				case "double":
					return XLLineStyleEnum.Double;
				case "hair":
					return XLLineStyleEnum.Hair;
				case "mediumDashed":
					return XLLineStyleEnum.MediumDashed;
				case "dashDot":
					return XLLineStyleEnum.ThinDashDotted;
				case "mediumDashDot":
					return XLLineStyleEnum.MediumDashDotted;
				case "dashDotDot":
					return XLLineStyleEnum.ThinDashDotDotted;
				case "mediumDashDotDot":
					return XLLineStyleEnum.MediumDashDotDotted;
				case "slantDashDot":
					return XLLineStyleEnum.SlantedMediumDashDotted;
				default:
					return XLLineStyleEnum.None;
			}
		}

		/// <summary>
		/// dbl and thinThin both map to Double; unknown values give Simple.
		/// </summary>
		static XLShapeLineStyleEnum GetShapeLineStyle(string style)
		{
			switch (style)
			{
				case "sng":
					return XLShapeLineStyleEnum.Simple;
				case "dbl":
				case "thinThin":
					return XLShapeLineStyleEnum.Double;
				case "thickThin":
					return XLShapeLineStyleEnum.ThickThin;
				case "thinThick":
					return XLShapeLineStyleEnum.ThinThick;
				case "tri":
					return XLShapeLineStyleEnum.Triple;
				default:
					return XLShapeLineStyleEnum.Simple;
			}
		}

		/// <summary>
		/// Case-sensitive mapping of DrawingML dash names; unknown values give Solid.
		/// </summary>
		static XLShapeDashedLineStyleEnum GetShapeLineDashedStyle(string style)
		{
			switch (style)
			{
				case "solid":
					return XLShapeDashedLineStyleEnum.Solid;
				case "sysDash":
					return XLShapeDashedLineStyleEnum.Dash;
				case "sysDot":
					return XLShapeDashedLineStyleEnum.Dot;
				case "sysDashDot":
					return XLShapeDashedLineStyleEnum.DashDot;
				case "sysDashDotDot":
					return XLShapeDashedLineStyleEnum.DashDotDot;
				case "dot":
					return XLShapeDashedLineStyleEnum.SquareDot;
				case "dash":
					return XLShapeDashedLineStyleEnum.ShortDash;
				case "lgDash":
					return XLShapeDashedLineStyleEnum.LongDash;
				case "dashDot":
					return XLShapeDashedLineStyleEnum.ShortDashDot;
				case "lgDashDot":
					return XLShapeDashedLineStyleEnum.LongDashDot;
				case "lgDashDotDot":
					return XLShapeDashedLineStyleEnum.LongDashDotDot;
				default:
					return XLShapeDashedLineStyleEnum.Solid;
			}
		}

		/// <summary>
		/// Same as the five-argument overload, discarding the size.
		/// </summary>
		internal static void FromA1Format(string a1format, out int row, out int col)
		{
			int rows, cols;

			FromA1Format(a1format, out row, out col, out rows, out cols);
		}

		/// <summary>
		/// Parses a cell or area reference into its top-left row and column as CellReference gives
		/// them, plus a size; a single cell is 1 by 1, and "B2:D5" gives 4 rows and 3 columns. More
		/// than two corners or a reversed area are reported as bad.
		/// </summary>
		internal static void FromA1Format(string a1format, out int row, out int col, out int rows, out int cols)
		{
			rows = cols = row = col = 0;

			Assert(a1format != null && a1format.Length > 0);

			AreaReference areaRef = new AreaReference(a1format);

			CellReference[] cellReferences = areaRef.CellReferences;
			Assert(!(cellReferences.Length == 0 || cellReferences.Length > 2));

			col = cellReferences[0].Column;
			row = cellReferences[0].Row;

			rows = cols = 1;

			if (cellReferences.Length > 1)
			{
				cols = cellReferences[1].Column - col + 1;
				rows = cellReferences[1].Row - row + 1;

				Assert(rows >= 1 && cols >= 1);
			}
		}

		/// <summary>
		/// Turns the T into a space and parses with the "u" pattern; on failure the error is
		/// reported and, if the report returns, DateTime.Now is returned.
		/// </summary>
		private static DateTime GetDateTime(string s)
		{
			DateTime retVal = DateTime.Now;

			try
			{
				retVal = DateTime.ParseExact(s.Replace('T', ' ').Trim(), "u", System.Globalization.CultureInfo.InvariantCulture);
			}
			catch
			{
				Assert(false);
			}

			return retVal;
		}

		/// <summary>
		/// true and false in any case; anything else is parsed as a base-10 integer and only 1 is
		/// true, so "0" gives false.
		/// </summary>
		private static bool ToBool(string boolValue)
		{
			switch (boolValue.Trim().ToLower())
			{
				case "true":
					return true;
				case "false":
					return false;
				default:
					return ToInt(boolValue) == 1;
			}
		}

		/// <summary>
		/// Base-10 parse through Hex2Color, cast to int.
		/// </summary>
		private static int ToInt(string s)
		{
			return Hex2Color(s, 10);
		}

		/// <summary>
		/// Parses s in the given base as a long and casts to int, so a hex value above int range
		/// wraps, "FFFFFFFF" giving -1; on failure the value stays 0 after Assert(false) reports
		/// it.
		/// </summary>
		private static int Hex2Color(string s, int fromBase)
		{
			long val = 0;

			try
			{
				val = System.Convert.ToInt64(s, fromBase);
			}
			catch
			{
				Assert(false);
			}

			return (int)val;
		}

		/// <summary>
		/// Uses the invariant culture, so a period is the decimal separator and "12.5" gives 12.5;
		/// on failure the value stays 0 after the report.
		/// </summary>
		static double _ToFloat(string s)
		{
			double val = 0;

			try
			{
				val = System.Convert.ToDouble(s, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch
			{
				Assert(false);
			}

			return val;
		}

	}
}
