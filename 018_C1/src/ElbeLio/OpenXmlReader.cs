/*
 * Reads a WordprocessingML (.docx) package from a C1 zip archive into an ElbeLioDocument with
 * forward-only XmlReader passes. Load reads the parts in dependency order, with relationships,
 * styles, theme, fonts and numbering before the body, so every lookup the body makes is already
 * filled. ReadSection walks the body and sends each element through ReadObject to the paragraph,
 * run, table, hyperlink, bookmark and drawing readers, which call one another recursively and
 * return Rtf objects. These readers share state: _relationships and _domain resolve relationship
 * ids, _merges gathers cell spans until a table closes, and the document's current font and
 * alignment carry over from one element to the next.
 */
using System;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Xml;
using System.Resources;
using System.IO;
using Microsoft.Win32;
using C1.ElbeLio.Objects;
using C1.ElbeLio.Canvas;
using C1.C1Zip;

namespace C1.ElbeLio
{
	/// <summary>
	/// Represents OpenXmlReader,
	/// </summary>

	internal class OpenXmlReader
	{
		/// <summary>
		/// Namespace URIs of the relationships schema and the main WordprocessingML schema. The
		/// readers in this class match elements by prefixed name through GetName, not by namespace.
		/// </summary>
		internal const string Relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
		internal const string WordMain = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

		/// <summary>
		/// Maps a relationship domain to the targets in its .rels part, keyed by the number in each
		/// Id. The domain is an empty string for _rels/.rels and "document" for the main document.
		/// For a header or footer part it is that part's file name without extension.
		/// </summary>
		private Dictionary<string, Dictionary<int, string>> _relationships;
		/// <summary>
		/// _extensions holds the Default entries of [Content_Types].xml (extension to content
		/// type). _relations holds the Override entries (part name to content type).
		/// </summary>
		private Dictionary<string, string> _extensions;
		private Dictionary<string, string> _relations;
		/// <summary>
		/// Maps theme colour slot names to the colours LoadThemes read, plus the bg1, bg2, tx1 and
		/// tx2 aliases of the light and dark slots. ReadDrawingColor looks schemeClr values up
		/// here.
		/// </summary>
		private Dictionary<string, Color> _clrSchema;
		/// <summary>
		/// Holds the span of each merge-starting cell of the table being read, packed as a row
		/// count in the upper 32 bits and a column count in the low bits. ReadCell fills it and
		/// ReadTable applies it at the table's end tag.
		/// </summary>
		private Dictionary<RtfCell, long> _merges;
		private List<string> _bookmarks;
		/// <summary>
		/// The archive from the last Load call. LoadImage and LoadHeaderFooter read more entries
		/// from it while the body is parsed, so it has to stay open until Load returns.
		/// </summary>
		private C1ZipFile _zipFile;
		/// <summary>
		/// The default run font name from rPrDefault in styles.xml. ReadTextProperties falls back
		/// to it when a run names no font.
		/// </summary>
		private string _fontName;
		/// <summary>
		/// Starts as the UI culture and is replaced by any lang value that LoadStyles reads itself.
		/// </summary>
		private CultureInfo _ci;
		private ElbeLioDocument _document;

		/// <summary>
		/// Selects which entry of _relationships resolves relationship ids. LoadHeaderFooter
		/// switches it to a header or footer part name while that part is read, then sets it back
		/// to "document".
		/// </summary>
		private string _domain;

		/// <summary>
		/// Sets up empty lookup tables for loading into the given document. A second Load on the
		/// same instance would add the empty and "document" relationship domains again, and
		/// Dictionary.Add rejects those with an ArgumentException.
		/// </summary>
		public OpenXmlReader(ElbeLioDocument document)
		{
			_relations = new Dictionary<string, string>();
			_extensions = new Dictionary<string, string>();
			_relationships = new Dictionary<string, Dictionary<int, string>>();
			_clrSchema = new Dictionary<string, Color>();
			_bookmarks = new List<string>();
			_merges = new Dictionary<RtfCell, long>();
			_ci = CultureInfo.CurrentUICulture;
			_document = document;
			_domain = "document";
		}

		public void Load(string fileName)
		{
			// The archive is disposed when this overload returns. By then the whole document has
			// been loaded, including the images and header parts that are read on demand.
			using (C1ZipFile zipFile = new C1ZipFile(fileName))
			{
				zipFile.CompressionLevel = CompressionLevelEnum.BestCompression;
				this.Load(zipFile);
			}
		}

		/// <summary>
		/// Reads the parts in dependency order. Relationships come before word/document.xml because
		/// images, hyperlinks and headers resolve their r:id through _relationships. styles.xml
		/// comes before the body so pStyle and tblStyle lookups find their styles. Parts guarded by
		/// a DocxTest check are required, and a missing one fails that check; core properties,
		/// settings, web settings, theme and numbering are optional.
		/// </summary>
		public void Load(C1ZipFile zipFile)
		{
			var parts = new List<string>();
			_zipFile = zipFile;

			ElbeLioDocument.DocxTest(zipFile.Entries["[Content_Types].xml"] != null);
			var zipEntry = zipFile.Entries["[Content_Types].xml"];
			using (Stream stream = zipEntry.OpenReader())
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					LoadContextType(reader);
				}
			}

			// GetZipEntry also accepts archives that store their paths with backslashes.
			zipEntry = GetZipEntry(zipFile, "_rels/.rels");
			ElbeLioDocument.DocxTest(zipEntry != null);
			using (Stream stream = zipEntry.OpenReader())
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					// Package-level relationships go under the empty domain, which every
					// relationship lookup in this class skips.
					LoadRelationships(reader, string.Empty);
				}
			}

			zipEntry = GetZipEntry(zipFile, "word/_rels/document.xml.rels");
			ElbeLioDocument.DocxTest(zipEntry != null);
			using (Stream stream = zipEntry.OpenReader())
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					// Body relationships go under "document", the domain the id lookups prefer
					// while _domain has its default value.
					LoadRelationships(reader, "document");
				}
			}

			zipEntry = GetZipEntry(zipFile, "docProps/core.xml");
			if (zipEntry != null)
			{
				using (Stream stream = zipEntry.OpenReader())
				{
					using (XmlReader reader = XmlReader.Create(stream))
					{
						LoadCoreProperties(reader);
					}
				}
			}

			zipEntry = GetZipEntry(zipFile, "word/settings.xml");
			if (zipEntry != null)
			{
				using (Stream stream = zipEntry.OpenReader())
				{
					using (XmlReader reader = XmlReader.Create(stream))
					{
					}
				}
			}

			zipEntry = GetZipEntry(zipFile, "word/webSettings.xml");
			if (zipEntry != null)
			{
				using (Stream stream = zipEntry.OpenReader())
				{
					using (XmlReader reader = XmlReader.Create(stream))
					{
					}
				}
			}

			// LoadStyles clears the document's fonts and styles. LoadFontTable, which runs after
			// it, clears the font list once more before filling it.
			zipEntry = GetZipEntry(zipFile, "word/styles.xml");
			ElbeLioDocument.DocxTest(zipEntry != null);
			using (Stream stream = zipEntry.OpenReader())
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					LoadStyles(reader);
				}
			}

			// The theme is optional; without it _clrSchema keeps the empty table made by the
			// constructor.
			zipEntry = GetZipEntry(zipFile, "word/theme/theme1.xml");
			if (zipEntry != null)
			{
				using (Stream stream = zipEntry.OpenReader())
				{
					using (XmlReader reader = XmlReader.Create(stream))
					{
						LoadThemes(reader);
					}
				}
			}

			zipEntry = GetZipEntry(zipFile, "word/fontTable.xml");
			ElbeLioDocument.DocxTest(zipEntry != null);
			using (Stream stream = zipEntry.OpenReader())
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					LoadFontTable(reader);
				}
			}

			// LoadNumbering starts by setting the document's list table to null. If numbering.xml
			// is missing, the list table is not touched.
			zipEntry = GetZipEntry(zipFile, "word/numbering.xml");
			if (zipEntry != null)
			{
				using (Stream stream = zipEntry.OpenReader())
				{
					using (XmlReader reader = XmlReader.Create(stream))
					{
						LoadNumbering(reader);
					}
				}
			}

			// The body is read last, when every lookup it needs is in place.
			zipEntry = GetZipEntry(zipFile, "word/document.xml");
			ElbeLioDocument.DocxTest(zipEntry != null);
			using (Stream stream = zipEntry.OpenReader())
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					LoadDocument(reader);
				}
			}
		}

		/// <summary>
		/// Looks an entry up by its forward-slash path and, failing that, by the same path with
		/// backslashes. Returns null when neither form exists, and each caller decides whether that
		/// is fatal.
		/// </summary>
		private static C1ZipEntry GetZipEntry(C1ZipFile zip, string path)
		{
			C1ZipEntry entry = zip.Entries[path];
			if (entry == null)
				entry = zip.Entries[path.Replace('/', '\\')];
			return entry;
		}

		#region Load('[Content_Types].xml')

		/// <summary>
		/// Reads [Content_Types].xml. Default elements add extension-to-type pairs to _extensions,
		/// and Override elements add part-name-to-type pairs to _relations. A repeated extension or
		/// part name makes Dictionary.Add throw an ArgumentException.
		/// </summary>
		private void LoadContextType(XmlReader reader)
		{
			string extension;
			string contentType;
			string partName;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (reader.Name)
					{
					case "Types":
						break;
					case "Default":
						extension = null;
						contentType = null;
						while (reader.MoveToNextAttribute())
						{
							switch (reader.Name)
							{
							case "Extension":
								extension = reader.Value;
								break;
							case "ContentType":
								contentType = reader.Value;
								break;
							}
						}

						DocxTest(extension != null || contentType != null);
						_extensions.Add(extension, contentType);
						break;

					case "Override":
						contentType = null;
						partName = null;
						while (reader.MoveToNextAttribute())
						{
							switch (reader.Name)
							{
							case "PartName":
								partName = reader.Value;
								break;
							case "ContentType":
								contentType = reader.Value;
								break;
							}
						}

						DocxTest(partName != null || contentType != null);
						_relations.Add(partName, contentType);
						break;
					}

					break;
				}
			}
		}

		#endregion

		#region Load('word_rels/*.xml.rels')

		/// <summary>
		/// Reads one .rels part into a new table and registers it under domain before any element
		/// is read. A domain that is already present makes that Add throw, which is why
		/// LoadHeaderFooter removes a header's domain first. Each Relationship maps the number
		/// after the first three characters of its Id to its Target, so Id "rId7" becomes key 7.
		/// </summary>
		private void LoadRelationships(XmlReader reader, string domain)
		{
			string id;
			string type;
			string target;
			var relationships = new Dictionary<int, string>();
			_relationships.Add(domain, relationships);

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (reader.Name)
					{
					case "Relationships":
						// The root must be at depth 0 and its first attribute must be xmlns;
						// anything else fails as a malformed package.
						DocxTest(reader.Depth == 0);
						DocxTest(reader.MoveToNextAttribute());
						DocxTest(reader.Name == "xmlns");
						break;
					case "Relationship":
						id = null;
						type = null;
						target = null;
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
								target = reader.Value;
								break;
							case "TargetMode":
								break;
							}
						}

						DocxTest(id != null || type != null);
						// Every failure here is turned into the same FormatException through
						// DocxTest. That covers a missing Id, an Id shorter than three characters,
						// a non-numeric suffix, and a number already in the table.
						try
						{
							int key = Convert.ToInt32(id.Substring(3));
							relationships.Add(key, target);
						}
						catch
						{
							DocxTest(false);
						}

						break;
					}

					break;
				}
			}
		}

		#endregion

		#region Load('docProps/core.xml')

		/// <summary>
		/// Reads docProps/core.xml into _document.Info. A recognised element only raises a flag.
		/// The next Text node is stored in the matching property and clears that flag. Any node
		/// that is neither an element nor text, such as an end tag or whitespace, clears every
		/// flag.
		/// </summary>
		private void LoadCoreProperties(XmlReader reader)
		{
			bool title = false;
			bool author = false;
			bool description = false;
			bool subject = false;
			bool keyword = false;
			bool revision = false;
			bool modify = false;
			bool create = false;
			
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (reader.Name)
					{
					case "dc:creator":
						author = true;
						break;
					case "dc:title":
						title = true;
						break;
					case "dc:subject":
						subject = true;
						break;
					case "cp:keywords":
						keyword = true;
						break;
					case "dc:description":
						description = true;
						break;
					case "cp:lastModifiedBy":
						revision = true;
						break;
					case "dcterms:created":
						create = true;
						break;
					case "dcterms:modified":
						modify = true;
						break;
					}
					break;

				case XmlNodeType.Text:
					if (author)
					{
						_document.Info.Author = reader.Value;
						author = false;
					}
					else if (title)
					{
						_document.Info.Title = reader.Value;
						title = false;
					}
					else if (subject)
					{
						_document.Info.Subject = reader.Value;
						subject = false;
					}
					else if (keyword)
					{
						// Keywords are split at both commas and semicolons, and the pieces keep
						// their surrounding spaces.
						_document.Info.Keywords = reader.Value.Split(',', ';');
						keyword = false;
					}
					else if (description)
					{
						_document.Info.Comment = reader.Value;
						description = false;
					}
					else if (revision)
					{
						_document.Info.Operator = reader.Value;
						revision = false;
					}
					else if (create)
					{
						// Timestamps must match the universal sortable pattern once their T is
						// replaced by a space; otherwise ToDateTimeFromUniversal throws
						// FormatException.
						_document.Info.CreationTime = ToDateTimeFromUniversal(reader.Value);
						create = false;
					}
					else if (modify)
					{
						_document.Info.RevisionTime = ToDateTimeFromUniversal(reader.Value);
						modify = false;
					}

					break;
				default:
					create = false;
					modify = false;
					revision = false;
					keyword = false;
					subject = false;
					description = false;
					author = false;
					title = false;
					break;
				}
			}
		}

		#endregion

		#region Load('word/media/image*.???')

		/// <summary>
		/// Loads the image named by a relationship id. The digits of the id give the relationship
		/// number, the current domain's table gives the target under word\, and the entry's bytes
		/// are copied into memory before RtfPicture.LoadImage decodes them. For example, id "rId9"
		/// with target "media/image1.png" reads word\media/image1.png, or word/media/image1.png if
		/// the first form is missing.
		/// </summary>
		private Image LoadImage(string id)
		{
			var buffer = new StringBuilder();
			// Every digit is kept wherever it appears in the id. An id with no digits leaves an
			// empty string, and int.Parse then throws a FormatException.
			foreach (char ch in id)
				if (char.IsDigit(ch))
					buffer.Append(ch);
			var index = int.Parse(buffer.ToString());

			var mainPart = string.Empty;
			// Chooses the relationship table. Keys are scanned in dictionary order and empty keys
			// are skipped. The first other key is taken for now and is replaced by a key whose
			// lower-cased form equals _domain. With keys "", "document" and "header1" and _domain
			// "header1", the result is "header1".
			foreach (var key in _relationships.Keys)
			{
				if (string.IsNullOrEmpty(key))
					continue;
				if (string.IsNullOrEmpty(mainPart) || key.ToLower().Equals(_domain))
					mainPart = key;
			}

			var dict = _relationships[mainPart];
			// The indexer throws KeyNotFoundException when the number is not in the chosen table.
			var path = @"word\" + dict[index];
			var entry = _zipFile.Entries[path];
			if (entry == null)
				entry = _zipFile.Entries[path.Replace('\\', '/')];
			ElbeLioDocument.DocxTest(entry != null);
			byte[] poster;
			using (var stream = entry.OpenReader())
			{
				using (var content = new MemoryStream())
				{
					stream.CopyTo(content);
					poster = content.ToArray();
				}
			}

			// This MemoryStream is disposed when the method returns, so the stream given to
			// RtfPicture.LoadImage is open only during that call.
			using (var memory = new MemoryStream(poster))
			{
				return RtfPicture.LoadImage(memory, path);
			}
		}

		#endregion

		#region Load('word/theme.xml')

		/// <summary>
		/// Reads word/theme/theme1.xml into _clrSchema. Inside an a:clrScheme, which must sit at
		/// depth 2, each a:-prefixed element is a named slot. ReadDrawingColor reads the slot's
		/// colour from its children and stops on the slot's end tag. A schemeClr inside a slot can
		/// only use entries stored earlier. For a dk1 with sysClr lastClr 000000, both dk1 and tx1
		/// get opaque black.
		/// </summary>
		private void LoadThemes(XmlReader reader)
		{
			var scheme = string.Empty;
			_clrSchema.Clear();

			while (reader.Read())
			{
				string name;

				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					name = reader.Name;
					if (name == "a:clrScheme")
					{
						DocxTest(reader.Depth == 2);
						scheme = string.Empty;
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							if (name == "name")
								scheme = reader.Value;
						}
					}
					else if (!string.IsNullOrEmpty(scheme) && reader.Name.StartsWith("a:"))
					{
						// scheme is non-empty only between the start and end of an a:clrScheme
						// that has a name. Elements outside such a scheme, or inside one without a
						// name, are not read.
						string key = reader.Name.Substring(2);
						var color = this.ReadDrawingColor(reader);
						// Slots that resolve to nothing come back transparent and are skipped. The
						// first colour stored for a key wins, and the four light and dark slots
						// are also stored under the background and text names used by schemeClr
						// values.
						if (!RtfColor.IsTransparent(color))
						{
							if (!_clrSchema.ContainsKey(key))
							{
								_clrSchema.Add(key, color);
								switch (key)
								{
									case "lt1":
										_clrSchema.Add("bg1", color);
										break;
									case "lt2":
										_clrSchema.Add("bg2", color);
										break;
									case "dk1":
										_clrSchema.Add("tx1", color);
										break;
									case "dk2":
										_clrSchema.Add("tx2", color);
										break;
								}
							}
						}
					}
					break;

				case XmlNodeType.EndElement:
					name = reader.Name;
					if (name == "a:clrScheme")
						scheme = string.Empty;
					break;
				}
			}
		}

		#endregion

		#region Load('word/styles.xml')

		/// <summary>
		/// Reads word/styles.xml. docDefaults come first and no style exists yet, so the rFonts,
		/// sz, szCs and lang children of rPrDefault reach the generic cases below and set the
		/// locals. Those locals become the document font when rPrDefault closes. Each style element
		/// then creates an Rtf style by type, and that style receives the name, uiPriority,
		/// basedOn, pPr, rPr and table elements that follow.
		/// </summary>
		private void LoadStyles(XmlReader reader)
		{
			// main styles
			string fontName = string.Empty;
			float fontSize = 0;
			RtfStyle style = null;
			string styleType = string.Empty;
			string styleId = string.Empty;
			_document.Inner.Fonts.Clear();
			_document.Inner.Styles.Clear();

			while (reader.Read())
			{
				string name;

				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					name = GetName(reader);
					switch (name)
					{
					case "docDefaults":
						break;

					case "rPrDefault":
						fontName = string.Empty;
						// rPrDefault resets the collected default to no name and 12 points before
						// its children are read.
						fontSize = 12;
						break;

					case "rFonts":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "ascii")
								fontName = reader.Value;
						}

						break;

					// Sizes are in half-points, so val 22 gives 11 points. szCs is handled the
					// same way here, and whichever of the two comes last wins.
					case "sz":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
								fontSize = ToInteger(reader.Value) / 2.0f;
						}

						break;

					case "szCs":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
								fontSize = ToInteger(reader.Value) / 2.0f;
						}

						break;

					case "lang":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							// new CultureInfo throws CultureNotFoundException for a tag the
							// runtime does not know.
							if (name == "val")
								_ci = new CultureInfo(reader.Value);
						}

						break;

					case "latentStyles":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
						}

						break;

					case "lsdException":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
						}

						break;

					case "style":
						// A style element needs both a type and a styleId; without them no style
						// is created.
						styleType = styleId = string.Empty;
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "type":
								styleType = reader.Value;
								break;
							case "default":
								int defaultStyle = ToInteger(reader.Value);
								break;
							case "styleId":
								styleId = reader.Value;
								break;
							}
						}

						if (styleType == string.Empty || styleId == string.Empty)
							break;

						// A type other than paragraph, character, table or numbering leaves style
						// null, so the elements up to the next style are not applied.
						style = null;
						switch (styleType)
						{
						case "paragraph":
							style = new RtfParagraphStyle(_document.Inner.Styles);
							break;
						case "character":
							style = new RtfCharacterStyle(_document.Inner.Styles);
							break;
						case "table":
							style = new RtfTableStyle(_document.Inner.Styles);
							break;
						case "numbering":
							style = new RtfListStyle(_document.Inner.Styles);
							break;
						}

						// The style's Name takes the styleId, and a later name element sets its
						// Title.
						if (style != null)
						{
							_document.Inner.Styles.Add(style);
							style.Name = styleId;
						}

						styleType = string.Empty;
						break;

					case "name":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val" && style != null)
								style.Title = reader.Value;
						}

						break;

					case "uiPriority":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val" && style != null)
								style.Priority = ToInteger(reader.Value);
						}

						break;

					case "qFormat":
						break;

					// The base style is looked up by id when basedOn is read, so it is found only
					// if it was added earlier in the file.
					case "basedOn":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val" && style != null)
							{
								var baseStyle = _document.Inner.Styles[reader.Value];
								style.BaseStyle = baseStyle;
							}
						}

						break;

					case "pPr":
						if (style is RtfParagraphStyle)
							ReadParagraphProperties(reader, ((RtfParagraphStyle) style).Paragraph);
						break;

					// Run properties of a paragraph or character style also become
					// _document.DefaultFont. The last such style in the file therefore decides
					// that value.
					case "rPr":
						if (style is RtfParagraphStyle)
						{
							var rtfStyle = (RtfParagraphStyle) style;
							this.ReadTextProperties(reader, rtfStyle.String);
							_document.DefaultFont = rtfStyle.String.Font;
						}
						else if (style is RtfCharacterStyle)
						{
							var rfCharacterStyle = (RtfCharacterStyle) style;
							ReadTextProperties(reader, rfCharacterStyle.String);
							_document.DefaultFont = rfCharacterStyle.String.Font;
						}

						break;

					// A table style indent is applied only when it is positive.
					case "tblInd":
						float indent = 0;
						string unit = string.Empty;
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "w":
								indent = ToCoordinate(reader.Value);
								break;
							case "type":
								unit = reader.Value;
								break;
							}
						}

						if (style is RtfTableStyle && indent > 0)
							((RtfTableStyle) style).Table.Indent = indent;
						break;

					case "tblCellMar":
						// Cell margins and borders of a table style go to its template cell and
						// template table through the same readers that body tables use.
						if (style is RtfTableStyle)
							ReadCellMargins(reader, ((RtfTableStyle) style).Cell);
						break;

					case "tblBorders":
						if (style is RtfTableStyle)
							ReadBorder(reader, ((RtfTableStyle) style).Table);
						break;
					}

					break;

				case XmlNodeType.EndElement:
					name = GetName(reader);
					switch (name)
					{
					case "docDefaults":
						break;

					// At the end of rPrDefault the collected values become the document font. A
					// named font with size 0 gets 12 points, and a size with no name is applied
					// with the fixed fallback font name. The name is also kept in _fontName for
					// runs that name no font.
					case "rPrDefault":
						if (!string.IsNullOrEmpty(fontName))
						{
							fontSize = fontSize == 0 ? 12 : fontSize;
							_document.SetFont(new Font(fontName, fontSize), false);
							_fontName = fontName;
							break;
						}
						if (fontSize != 0)
						{
							_document.SetFont(new Font("Times New Roman", fontSize), false);
							break;
						}
						break;
					}

					break;
				}
			}
		}

		#endregion

		#region Load('word/fontTable.xml')

		/// <summary>
		/// Reads word/fontTable.xml. Each font element starts an RtfFont, and its children give the
		/// panose, charset and family. When the font closes it is set as the document font and then
		/// the previous current font is set back, so each entry passes through SetFont without
		/// changing CurrentFont. Reading stops at the closing fonts tag.
		/// </summary>
		private void LoadFontTable(XmlReader reader)
		{
			// fonts
			RtfFont font = null;
			_document.Inner.Fonts.Clear();

			while (reader.Read())
			{
				string name;

				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					name = GetName(reader);
					switch (name)
					{
					case "fonts":
						break;

					case "font":
						font = new RtfFont();
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "name")
								font.Name = reader.Value;
						}

						break;

					case "panose1":
						// The child elements need an open font element, or the check throws.
						DocxTest(font != null);
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
								font.RtfPanose = reader.Value;
						}

						break;

					case "charset":
						DocxTest(font != null);
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "val":
								// The charset is hexadecimal, so "CC" gives 204. A value that is
								// not hex makes Convert.ToByte throw a FormatException directly.
								font.CharSet = Convert.ToByte(reader.Value, 16);
								break;
							case "characterSet":
								break;
							}
						}

						break;

					case "family":
						DocxTest(font != null);
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
								font.RtfFamily = reader.Value;
						}

						break;

					case "sig":
						DocxTest(font != null);
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "usb0":
								break;
							case "usb1":
								break;
							case "usb2":
								break;
							case "usb3":
								break;
							case "csb0":
								break;
							case "csb1":
								break;
							}
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					name = GetName(reader);
					switch (name)
					{
					case "font":
						DocxTest(font != null);
						Font currentFont = _document.CurrentFont;
						_document.SetFont((Font) font, false);
						_document.SetFont(currentFont, false);
						font = null;
						break;

					case "fonts":
						return;
					}

					break;
				}
			}
		}

		#endregion

		#region Load('word/numbering.xml')

		/// <summary>
		/// Reads word/numbering.xml into a new RtfListTable that replaces the document's list
		/// table. Each abstractNum becomes an RtfListTemplate, and its lvl children become
		/// RtfListLevel entries. Paragraphs refer to lists by numId while levels are defined under
		/// abstractNumId, so each num element links its numId to a template. templates keeps the
		/// first template seen for each abstractNumId so that link can be made.
		/// </summary>
		private void LoadNumbering(XmlReader reader)
		{
			var curNumId = -1;
			RtfListTable listTable = null;
			RtfListTemplate listTemplate = null;
			RtfListLevel listLevel = null;
			var templates = new Dictionary<int, RtfListTemplate>();

			_document.Inner.ListTable = null;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (GetName(reader))
					{
					case "numbering":
						listTable = new RtfListTable(_document.Inner);
						_document.Inner.ListTable = listTable;
						break;
					case "abstractNum":
						DocxTest(listTable != null);
						listTemplate = new RtfListTemplate(listTable);
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							if (name == "abstractNumId")
							{
								// Ids are parsed with ToInteger(value, true), which reads
								// digits-only text as decimal and anything else as hexadecimal.
								listTemplate.NumId = ToInteger(reader.Value, true);
								if (!templates.ContainsKey(listTemplate.NumId))
									templates.Add(listTemplate.NumId, listTemplate);
								// A template is added to the table only when it carries an
								// abstractNumId attribute.
								listTable.Add(listTemplate);
							}
						}

						break;
					case "multiLevelType":
						DocxTest(listTable != null);
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							// IsHybrid belongs to the whole table, so the value of the last
							// multiLevelType read is the one kept.
							if (name == "val" && listTable != null)
								listTable.IsHybrid = reader.Value.Equals("hybridMultilevel");
						}

						break;
					case "tmpl":
						DocxTest(listTemplate != null);
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							if (name == "val" && listTemplate != null)
								listTemplate.TemplateId = ToInteger(reader.Value, true);
						}

						break;
					case "lvl":
						DocxTest(listTemplate != null);
						listLevel = new RtfListLevel(listTemplate);
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							switch (name)
							{
							case "ilvl":
								// A level joins its template only when it has an ilvl attribute.
								// The value has to parse, or FormatException is thrown, and levels
								// join in file order.
								ToInteger(reader.Value, true);
								listTemplate.Add(listLevel);
								break;
							case "tplc":
								break;
							}
						}

						break;
					case "start":
						DocxTest(listLevel != null);
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							if (name == "val" && listLevel != null)
								listLevel.StartAt = ToInteger(reader.Value, true);
						}

						break;
					case "numFmt":
						DocxTest(listLevel != null);
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							if (name == "val" && listLevel != null)
								listLevel.ListType = GetListType(reader.Value);
						}

						break;
					case "lvlText":
						DocxTest(listLevel != null);
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							// GetListText turns each %n placeholder into the character whose code
							// is n − 1.
							if (name == "val" && listLevel != null)
								listLevel.LevelText = GetListText(reader.Value);
						}

						break;
					case "lvlJc":
						DocxTest(listLevel != null);
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							if (name == "val" && listLevel != null)
								listLevel.Alignment = GetAlignment(reader.Value);
						}

						break;
					case "pPr":
						DocxTest(listLevel != null);
						ReadParagraphProperties(reader, listLevel.Paragraph);
						break;
					case "rPr":
						DocxTest(listLevel != null);
						if (listLevel == null)
							break;
						ReadTextProperties(reader, listLevel.Text);
						break;
	
					case "numPicBullet":
						// Picture bullet definitions are skipped whole.
						this.ReadIgnored(reader);
						break;
					// A num element sets curNumId, and its abstractNumId child then gives the
					// matching template ListId = curNumId. For numId 3 with abstractNumId val 1,
					// template 1 gets ListId 3. A numId of 0 or less links nothing, and an
					// abstractNumId with no template is ignored.
					case "num":
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							if (name == "numId")
								curNumId = ToInteger(reader.Value, true);
						}

						break;

					case "abstractNumId":
						while (reader.MoveToNextAttribute())
						{
							var name = GetName(reader);
							if (name == "val")
							{
								var id = ToInteger(reader.Value, true);
								if (curNumId > 0)
								{
									if (templates.ContainsKey(id))
										templates[id].ListId = curNumId;
								}
							}
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					switch (GetName(reader))
					{
					// Closing a level or template clears it. A level property met while no level
					// is open then fails its DocxTest check.
					case "lvl":
						listLevel = null;
						break;
					case "abstractNum":
						listTemplate = null;
						break;
					}

					break;
				}
			}
		}

		#endregion

		#region Load('word/document.xml')

		/// <summary>
		/// Walks word/document.xml to the body element and hands the reader to ReadSection with the
		/// main section; ReadSection consumes the body up to its end tag. The document element may
		/// sit at depth 0 or 1, and the body at depth 2 at most.
		/// </summary>
		private void LoadDocument(XmlReader reader)
		{
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (GetName(reader))
					{
					case "document":
						DocxTest(reader.Depth <= 1);
						break;
					case "body":
						DocxTest(reader.Depth <= 2);
						ReadSection(reader, _document.MainSection);
						break;
					}

					break;
				}
			}
		}

		/// <summary>
		/// Loads a header or footer part referenced from a section. The id is resolved to a target
		/// through the current relationship domain. The part's own .rels file, if there is one, is
		/// loaded under the part's file name, and _domain is switched so images and hyperlinks
		/// inside resolve against it. For target "header1.xml" the part is word\header1.xml and its
		/// relationships are in word/_rels/header1.xml.rels.
		/// </summary>
		private void LoadHeaderFooter(RtfSection section, string id, string tag)
		{
			var buffer = new StringBuilder();
			foreach (char ch in id)
				if (char.IsDigit(ch))
					buffer.Append(ch);
			var index = int.Parse(buffer.ToString());

			var mainPart = string.Empty;
			foreach (var key in _relationships.Keys)
			{
				if (string.IsNullOrEmpty(key))
					continue;
				if (string.IsNullOrEmpty(mainPart) || key.ToLower().Equals(_domain))
					mainPart = key;
			}

			var dict = _relationships[mainPart];
			var path = @"word\" + dict[index];
			var fileName = Path.GetFileNameWithoutExtension(path);
			var entry = GetZipEntry(_zipFile, string.Format("word/_rels/{0}.xml.rels", fileName));
			if (entry != null)
			{
				using (var stream = entry.OpenReader())
				{
					using (XmlReader reader = XmlReader.Create(stream))
					{
						// A part referenced by more than one section would otherwise be registered
						// twice under the same domain, and Dictionary.Add rejects that.
						_relationships.Remove(fileName);
						this.LoadRelationships(reader, fileName);
					}
				}

				// _domain changes only when a .rels file exists. Without one, ids inside the part
				// resolve against the domain already in effect.
				_domain = fileName;
			}

			// The part must exist in one of the two slash forms, or the check below fails.
			entry = _zipFile.Entries[path];
			if (entry == null)
				entry = _zipFile.Entries[path.Replace('\\', '/')];
			ElbeLioDocument.DocxTest(entry != null);
			using (Stream stream = entry.OpenReader())
			{
				using (XmlReader reader = XmlReader.Create(stream))
				{
					ReadHeaderFooter(reader, section, tag);
				}
			}

			_domain = "document";
		}

		/// <summary>
		/// Fills a section's header or footer from a part. The hdr root selects section.Header and
		/// the ftr root selects section.Footer. sdt blocks are skipped whole, and every other
		/// element goes through ReadObject. Only IDocumentContent results are kept, and only once a
		/// root has been seen. Elements that ReadObject does not know stay unconsumed, so their
		/// children are met later as ordinary elements.
		/// </summary>
		private void ReadHeaderFooter(XmlReader reader, RtfSection section, string tag)
		{
			RtfHeaderFooter header = null; 
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					var name = GetName(reader);
					switch (name)
					{
					case "hdr":
						header = section.Header;
						// continue goes on with the outer while loop, so these elements never
						// reach ReadObject.
						continue;
					case "ftr":
						header = section.Footer;
						continue;
					case "sdt":
						this.ReadIgnored(reader);
						continue;
					}

					var obj = ReadObject(reader, header);
					if (obj is IDocumentContent && header != null)
						header.Content.Add(obj);
					break;
				}
			}
		}

		#endregion

		/// <summary>
		/// Collects tab stop positions up to the closing tabs tag. Each pos is divided by 20, so
		/// 720 gives 36. Only tabs whose val is left or start are kept. val must come before pos
		/// among the attributes, because the alignment is tested when pos is read.
		/// </summary>
		private float[] ReadTabIndents(XmlReader reader)
		{
			var result = new List<float>();
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					var name = GetName(reader);
					if (name == "tab")
					{
						string align = string.Empty;
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
								case "val":
									align = reader.Value.Trim().ToLower();
									break;
								case "pos":
									var index = (float)(ToDouble(reader.Value) / 20);
									if (align.Equals("left") || align.Equals("start"))
										result.Add(index);
									break;
							}
						}
					}

					break;

				case XmlNodeType.EndElement:
					name = GetName(reader);
					if (name == "tabs")
						return result.ToArray();
					break;
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// Overload for callers that do not need the paragraph alignment.
		/// </summary>
		private RtfSection ReadParagraphProperties(XmlReader reader, RtfParagraph paragraph)
		{
			RtfHorizontalAlignment alignment;
			return this.ReadParagraphProperties(reader, paragraph, out alignment);
		}

		/// <summary>
		/// Reads a pPr element into paragraph and reports its jc value through alignment, which
		/// stays Undefined when jc is absent. Returns null normally. If the pPr holds a sectPr and
		/// the paragraph belongs directly to a section, that section takes the properties and a new
		/// section owned by the main section is returned. The reader is then left on the sectPr end
		/// tag, still inside the paragraph.
		/// </summary>
		private RtfSection ReadParagraphProperties(XmlReader reader, RtfParagraph paragraph, out RtfHorizontalAlignment alignment)
		{
			alignment = RtfHorizontalAlignment.Undefined;

			// An empty pPr has no end tag to stop at, so the method returns at once.
			if (reader.IsEmptyElement)
				return null;
			int depth = reader.Depth;
			RtfListText item = null;
			while (reader.Read())
			{
				var name = reader.Name;
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					name = GetName(reader);
					switch (name)
					{
					case "widowControl":
						break;
					// numPr adds a list marker to the paragraph, and ilvl and numId fill it in.
					// The first end tag after that calls Fill to resolve the marker against the
					// document's lists. Because ilvl and numId are normally empty elements, that
					// end tag is normally the closing numPr.
					case "numPr":
						item = new RtfListText(paragraph);
						paragraph.Add(item);
						break;
					case "ilvl":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val" && item != null)
								item.ListLevel = ToInteger(reader.Value);
						}

						break;
					case "numId":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val" && item != null)
								item.ListId = ToInteger(reader.Value);
						}

						break;
					case "spacing":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "before":
								// Spacing is in twentieths of a point, so before="240" gives 12
								// points.
								paragraph.SpacesBefore = ToCoordinate(reader.Value);
								break;
							case "after":
								paragraph.SpacesAfter = ToCoordinate(reader.Value);
								break;
							}
						}

						break;
					case "outlineLvl":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
						}

						break;
					case "pStyle":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
							{
								// A style id that does not name a paragraph style is ignored. A
								// paragraph style's paragraph font is passed to the document
								// through SetFont.
								var style = _document.Inner.Styles[reader.Value];
								if (style is RtfParagraphStyle)
								{
									paragraph.Style = (RtfParagraphStyle) style;
									_document.SetFont(paragraph.Style.Paragraph.Font, false);
								}
							}
						}

						break;
					case "jc":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
								alignment = GetAlignment(reader.Value);
						}

						break;
					case "tabs":
						// ReadTabIndents consumes the whole tabs element.
						paragraph.TabIndents = this.ReadTabIndents(reader);
						break;
					case "ind":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "left":
								paragraph.LeftIndent = ToCoordinate(reader.Value);
								break;
							case "right":
								paragraph.RightIndent = ToCoordinate(reader.Value);
								break;
							}
						}

						break;
					case "sectPr":
						// A sectPr here ends a section only for a paragraph owned directly by a
						// section. In a cell or text box it is passed over, and its children match
						// no case below.
						var section = paragraph.Owner as RtfSection;
						if (section == null)
							break;
						ReadSectionProperies(reader, section);
						// The new section is only returned here. ReadSection adds it to the main
						// section and sends all later content to it.
						return new RtfSection(paragraph.DocumentOwner.MainSection);
					case "rPr":
						// Paragraph-mark run properties are read into a scratch string. Only its
						// font is kept, and only when it differs from the paragraph's font.
						var tmpStyle = new RtfString(paragraph);
						ReadTextProperties(reader, tmpStyle);
						if (!tmpStyle.Font.Equals(paragraph.Font))
							paragraph.Font = tmpStyle.Font;
						break;
					}

					break;

				case XmlNodeType.EndElement:
					if (item != null)
					{
						var nextSibling = paragraph.Owner;
						item.Fill(_document);
						item = null;
					}
						
					// Returns at the pPr's own end tag; deeper end tags are passed over.
					if (reader.Depth <= depth)
					{
						return null;
					}
					break;
				}
			}
			return null;
		}

		/// <summary>
		/// Reads a p element into a new RtfParagraph owned by owner; ReadHyperlink also hands its
		/// hyperlink element here. pPr sets properties and may end the section. Other children are
		/// dispatched through ReadObject, and alignment and language are applied at the closing
		/// tag. If the input ends before that tag, DocxTest throws.
		/// </summary>
		private RtfObject ReadParagraph(XmlReader reader, RtfObject owner)
		{
			int depth = reader.Depth;
			string name = reader.Name;
			var result = new RtfParagraph(owner);
			// An empty paragraph is returned as it is, with no properties read.
			if (reader.IsEmptyElement)
				return result;
			var backColor = Color.FromArgb(0, 0, 0, 0);
			var fontName = string.Empty;
			var curCulture = _document.CurrentCulture;
			// Alignment starts from the document's current alignment, which table and row jc
			// elements set. A pPr replaces it with its own jc, or with Undefined when it has none.
			var align = _document.CurrentAlignment;
			var style = new RtfString(result);
			RtfListText listText = null;
			while (reader.Read())
			{
				name = GetName(reader);
				// A numPr outside pPr is handled here for both its start and its end tag: the
				// start adds a list marker and the end fills it.
				if (name == "numPr")
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						listText = new RtfListText(result);
						result.Add(listText);
					}
					else
					{
						listText.Fill(_document);
						listText = null;
					}
				}
				else
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							name = GetName(reader);
							switch (name)
							{
								case "pPr":
									var section = ReadParagraphProperties(reader, result, out align);
									// A non-null section means the pPr ended a section, and it is
									// returned in place of the paragraph.
									if (section != null)
										return section;
									break;
								case "rPr":
									RtfString rtfString = new RtfString(result);
									ReadTextProperties(reader, rtfString);
									// A direct rPr child contributes only its background colour,
									// which becomes the paragraph's BackFilling.
									result.BackFilling = rtfString.BackColor;
									break;
								case "shd":
									while (reader.MoveToNextAttribute())
									{
										name = GetName(reader);
										switch (name)
										{
											case "color":
												ToRgbColor(reader.Value, 255);
												break;
											case "after":
												result.BackFilling = ToRgbColor(reader.Value, 255);
												break;
										}
									}

									break;
								case "rFonts":
									while (reader.MoveToNextAttribute())
									{
										name = GetName(reader);
										if (name == "ascii")
											fontName = reader.Value;
									}

									break;
								case "lang":
									while (reader.MoveToNextAttribute())
									{
										name = GetName(reader);
										if (name == "val")
											curCulture = CultureInfo.GetCultureInfo(reader.Value);
									}

									break;
								case "jc":
									while (reader.MoveToNextAttribute())
									{
										name = GetName(reader);
										if (name == "val")
											align = GetAlignment(reader.Value);
									}

									break;
								case "textAlignment":
									while (reader.MoveToNextAttribute())
									{
										name = GetName(reader);
										if (name == "val")
											GetAlignment(reader.Value);
									}

									break;
								case "ilvl":
									while (reader.MoveToNextAttribute())
									{
										name = GetName(reader);
										if (name == "val")
											listText.ListLevel = ToInteger(reader.Value);
									}

									break;
								case "numId":
									while (reader.MoveToNextAttribute())
									{
										name = GetName(reader);
										if (name == "val")
											listText.ListId = ToInteger(reader.Value);
									}

									break;
								case "sdt":
									this.ReadIgnored(reader);
									break;
								case "oMath":
									this.ReadIgnored(reader);
									break;
								default:
									// Objects are placed by kind. A drawing canvas goes to the
									// paragraph owner's container, not the paragraph, and is
									// dropped when the owner is not a container.
									// RtfParagraphContent, which ReadText returns for fields, is
									// unpacked item by item. Other paragraph content is added
									// directly. Anything else, such as null for an unknown
									// element, is not added.
									RtfObject obj = ReadObject(reader, result);
									if (obj == null)
										break;
									if (obj is RtfDrawingCanvas)
									{
										IRtfContainer container = result.Owner as IRtfContainer;
										if (container == null)
											break;
										container.Add(obj);
										break;
									}
									if (obj is RtfParagraphContent)
									{
										foreach (RtfObject item in (RtfParagraphContent) obj)
											result.Add(item);
										break;
									}
									if (obj is IParagraphContent)
									{
										result.Add(obj);
										break;
									}
									break;
							}

							break;

						case XmlNodeType.EndElement:
							// On the paragraph's own end tag a defined alignment is set on the
							// paragraph. For a paragraph inside a cell it also replaces the
							// horizontal part of the cell's alignment. A language that differs
							// from the document culture is applied to every RtfString in the
							// paragraph.
							if (reader.Depth <= depth)
							{
								if (align != RtfHorizontalAlignment.Undefined)
								{
									result.Alignment = align;
									var cell = result.Owner as RtfCell;
									if (cell != null)
										cell.Alignment = SetAlingment(cell.Alignment, align);
								}

								if (curCulture != _document.CurrentCulture)
								{
									foreach (var item in result.Content)
									{
										if (item is RtfString)
											((RtfString)item).Culture = curCulture;
									}
								}

								return result;
							}

							break;
					}
				}
			}

			DocxTest(false);
			return null;
		}

		/// <summary>
		/// Reads an rPr element into str. Flags, name and size are collected, and the Font is built
		/// once at the rPr end tag. Underline, baseline, colours and culture are set on str as they
		/// are read. The name falls back from ascii to hAnsi, then to _fontName, then to the
		/// current font's name. The size falls back from sz to szCs, then to the current font size,
		/// then to 12.
		/// </summary>
		private void ReadTextProperties(XmlReader reader, RtfString str)
		{
			// An empty rPr leaves str untouched, font included.
			if (reader.IsEmptyElement)
				return;
			int depth = reader.Depth;
			var fontName = string.Empty;
			var fontSize = 0.0f;
			var isBold = false;
			var isItalic = false;
			var isStrike = false;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					string name = GetName(reader);
					switch (name)
					{
					case "rStyle":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
							{
								var charStyle = _document.Inner.Styles[reader.Value];
								var ch = charStyle as RtfCharacterStyle;
							}
						}

						break;
					case "rFonts":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "ascii":
								fontName = reader.Value;
								break;
							case "hAnsi":
								if (!string.IsNullOrEmpty(fontName))
									break;
								fontName = reader.Value;
								break;
							case "hint":
								str.IsEastAsia = reader.Value.Equals("eastAsia");
								break;
							}
						}

						break;
					case "sz":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							// Sizes are in half-points, so val 24 gives 12 points. szCs counts
							// only when no sz was read before it.
							if (name == "val")
								fontSize = ToInteger(reader.Value) / 2.0f;
						}

						break;
					case "szCs":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val" && fontSize == 0)
								fontSize = ToInteger(reader.Value) / 2.0f;
						}

						break;
					// The presence of b, i, bCs, iCs or strike turns the matching style on.
					case "b":
						isBold = true;
						break;
					case "i":
						isItalic = true;
						break;
					case "bCs":
						isBold = true;
						break;
					case "iCs":
						isItalic = true;
						break;
					case "strike":
						isStrike = true;
						break;
					case "u":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
								str.Underline = GetUnderline(reader.Value);
						}

						break;
					case "vertAlign":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
							{
								var baseline = reader.Value.Trim().ToLower();
								switch (baseline)
								{
								case "subscript":
									str.Subscript = true;
									break;
								case "superscript":
									str.Superscript = true;
									break;
								}
							}
						}

						break;
					case "spacing":
						if (string.IsNullOrEmpty(reader.Value))
							break;
						str.Expand = ToInteger(reader.Value) / 20.0f;
						break;
					case "vanish":
						// vanish hides the text by giving it a fully transparent foreground.
						str.ForeColor = Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
						break;
					case "color":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
							{
								// A value that is not six hex digits, such as auto, gives
								// transparent white.
								str.ForeColor = ToRgbColor(reader.Value, 255);
							}
						}

						break;
					case "shd":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "fill")
								str.BackColor = ToRgbColor(reader.Value, 255);
						}

						break;
					case "lang":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
								str.Culture = CultureInfo.GetCultureInfo(reader.Value);
						}

						break;
					case "highlight":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							// Highlight names go through ToNamedColor, and a name it does not know
							// gives transparent white.
							if (name == "val")
								str.BackColor = ToNamedColor(reader.Value);
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					if (reader.Depth <= depth)
					{
						// The collected flags are combined into one FontStyle, so bold and italic
						// together give Bold | Italic.
						FontStyle style = FontStyle.Regular;
						if (isBold)
							style |= FontStyle.Bold;
						if (isItalic)
							style |= FontStyle.Italic;
						if (isStrike)
							style |= FontStyle.Strikeout;
						if (string.IsNullOrEmpty(fontName))
							fontName = string.IsNullOrEmpty(_fontName)
								? _document.CurrentFont.Name
								: _fontName;

						if (fontSize == 0)
							fontSize = _document.CurrentFont != null ? _document.CurrentFont.Size : 12;
						str.Font = new Font(fontName, fontSize, style);
						return;
					}

					break;
				}
			}

			DocxTest(false);
		}

		/// <summary>
		/// Reads a w:r run and returns what it produced. That is an RtfString with the run's text,
		/// a line or page break, a picture or drawing, or an RtfParagraphContent holding a field.
		/// Text from t, tab, significant whitespace and sym builds up in buffer and is written to
		/// the string at the run's end tag. While a field is open, the loop keeps reading past run
		/// end tags until the field ends.
		/// </summary>
		private RtfObject ReadText(XmlReader reader, RtfObject owner)
		{
			int depth = reader.Depth;
			var str = new RtfString(owner);
			var buffer = new StringBuilder();
			bool isNewLine = false;
			RtfParagraphContent paraContent = null;
			bool hasField = false;
			bool hasFieldContext = false;
			string symFont = string.Empty;
			int symValue = -1;

			while (reader.Read())
			{
				string name;
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					name = GetName(reader);
					switch (name)
					{
					case "r":
						// A further run starts only when an open field has kept the loop going
						// past the first run's end tag, and its text starts afresh.
						buffer.Remove(0, buffer.Length);
						break;
					case "rPr":
						this.ReadTextProperties(reader, str);
						break;
					case "br":
						isNewLine = true;
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "type":
								name = reader.Value;
								switch (name)
								{
								case "page":
									// A page break is returned at once and the rest of the run is
									// left to the caller's loop. Column and text-wrapping breaks
									// become line breaks at the run's end.
									return new RtfPageBreak(owner);
								case "column":
									break;
								case "textWrapping":
									break;
								}

								break;
							case "clear":
								name = reader.Value;
								break;
							}
						}

						break;
					case "tab":
						buffer.Append('\t');
						break;
					case "sym":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "font":
								symFont = reader.Value;
								break;
							case "char":
								// The symbol code is hexadecimal. At the run's end it is appended
								// as one character, in the named font at the current size and
								// style.
								symValue = ToInteger(reader.Value, 16);
								break;
							}
						}

						break;
					case "t":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader, "xml");
							// xml:space="preserve" adds one space to the buffer before the text
							// node is read. A following text node then drops its own leading
							// whitespace, and a whitespace-only text replaces that space.
							if (name == "space" && reader.Value.ToLower().Equals("preserve"))
								buffer.Append(' ');
						}

						break;
					case "fldChar":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							// begin sets hasField and instrText sets hasFieldContext. separate
							// clears hasField, so the result text that follows is not taken as an
							// instruction. end clears hasFieldContext, which lets the next end tag
							// of a run return the collected content.
							if (name == "fldCharType")
							{
								name = reader.Value;
								switch (name)
								{
								case "begin":
									hasField = true;
									break;
								case "separate":
									hasField = false;
									break;
								case "end":
									hasFieldContext = false;
									break;
								}
							}
						}

						break;
					case "instrText":
						hasFieldContext = true;
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader, "xml");
							if (name == "space" && reader.Value.ToLower().Equals("preserve"))
								buffer.Append(' ');
						}

						break;
					case "pict":
						// A pict element ends the run: ReadPicture's result is returned directly.
						return ReadPicture(reader, owner);
					case "drawing":
						var cavas = ReadDrawingCanvas(reader, owner);
						do
						{
							reader.Read();
						} while (reader.Depth > depth);

						return cavas;

					// GetName removes only the w prefix by default, so this label keeps mc. As
					// with drawing, the rest of the run is skipped by reading until the depth is
					// back at the run's level.
					case "mc:AlternateContent":
						var alternateCanvas = ReadDrawingCanvas(reader, owner);
						do
						{
							reader.Read();
						} while (reader.Depth > depth);

						return alternateCanvas;

					case "object":
						var res = ReadOleObject(reader, owner);
						if (res != null)
							return res;
						break;
					}

					break;

				case XmlNodeType.SignificantWhitespace:
					// Replaces the single space added for xml:space=preserve with the actual
					// whitespace, so a text of three spaces gives exactly three.
					if (buffer.Length > 0 && buffer[buffer.Length - 1] == ' ')
						buffer.Remove(buffer.Length - 1, 1);
					buffer.Append(reader.Value);
					break;
				case XmlNodeType.Text:
					// Inside a field's instruction part the whole text node is compared,
					// case-sensitively and spaces included, with the listed names. A match starts
					// an RtfParagraphContent that holds any text buffered so far and then the
					// field, and a fresh string takes the text after it.
					if (hasField && hasFieldContext) // parse field
					{
						RtfField field = null;
						name = reader.Value;
						switch (name)
						{
						case "PAGE":
							field = new RtfPageField(owner);
							break;
						case "NUMPAGES":
							field = new RtfNumPagesField(owner);
							break;
						case "DATE":
							field = new RtfDateField(owner);
							break;
						case "TIME":
							field = new RtfPageField(owner);
							break;
						case "FILENAME":
							field = new RtfFileNameField(owner);
							break;
						}
						if (field != null)
						{
							paraContent = new RtfParagraphContent(owner);
							if (buffer.Length > 0)
							{
								str.Text = buffer.ToString();
								buffer.Remove(0, buffer.Length);
								paraContent.Add(str);
							}
							// The field's paragraph owner, when there is one, takes the run's font
							// and colour.
							if (field.ParagraphOwner != null)
							{
								field.ParagraphOwner.Font = str.Font;
								field.ParagraphOwner.ForeColor = str.ForeColor;
							}
							paraContent.Add(field);
							str = new RtfString(owner);
							break;
						}
					}
					// If the buffer already ends in whitespace, the new text loses its leading
					// whitespace so the two do not double up.
					if (buffer.Length > 0 && char.IsWhiteSpace(buffer[buffer.Length - 1]))
						buffer.Append(reader.Value.TrimStart());
					else
						buffer.Append(reader.Value);
					break;

				case XmlNodeType.EndElement:
					if (reader.Depth <= depth)
					{
						// The field content is returned only after the end fldChar has been seen;
						// until then the loop moves on to the next run.
						if (paraContent != null && !hasFieldContext)
							return paraContent;
						if (symValue >= 0)
						{
							if (!string.IsNullOrEmpty(symFont))
							{
								var font = str.Font;
								str.Font = new Font(symFont, font.Size, font.Style);
							}

							buffer.Append((char) symValue);
						}

						str.Text = buffer.ToString();
						// A break with no text is returned as a line break object. With text, the
						// break is added to the owning paragraph now, before the caller adds the
						// returned string.
						if (isNewLine)
						{
							if (buffer.Length == 0)
								return new RtfLineBreak(owner);
							var paragraph = owner as RtfParagraph;
							if (paragraph != null)
								paragraph.Content.Add(new RtfLineBreak(owner));
						}

						// While a field is open nothing is returned. Text read while hasField is
						// set is added to the field content, and result text between separate and
						// end is not.
						if (hasField || hasFieldContext)
						{
							if (paraContent != null & hasField)
								if (str.Text.Length > 0)
									paraContent.Add(str);
						}
						else
							return str;
					}

					break;
				}
			}

			// Input that ends inside a run fails through DocxTest.
			DocxTest(false);
			return null;
		}

		/// <summary>
		/// Reads a hyperlink element. history and the relationship id come from its attributes,
		/// with w: or r: prefixes removed. The id is resolved to Target through the current
		/// relationship domain, as LoadImage does. The child runs are read by ReadParagraph, whose
		/// content, foreground colour and background then move onto the hyperlink. A hyperlink with
		/// no id keeps its default Target.
		/// </summary>
		private RtfHyperlink ReadHyperlink(XmlReader reader, RtfObject owner)
		{
			int depth = reader.Depth;
			string name = GetName(reader);
			var uri = string.Empty;
			var result = new RtfHyperlink(owner);
			string wName;

			while (reader.MoveToNextAttribute())
			{
				wName = GetName(reader, "w", "r");
				switch (wName)
				{
				case "history":
					result.History = ToInteger(reader.Value) == 1;
					break;
				case "id":
					uri = reader.Value;
					break;
				}
			}

			if (!string.IsNullOrEmpty(uri))
			{
				var buffer = new StringBuilder();
				foreach (char ch in uri)
					if (char.IsDigit(ch))
						buffer.Append(ch);
				var index = int.Parse(buffer.ToString());

				var mainPart = string.Empty;
				foreach (var key in _relationships.Keys)
				{
					if (string.IsNullOrEmpty(key))
						continue;
					if (string.IsNullOrEmpty(mainPart) || key.ToLower().Equals(_domain))
						mainPart = key;
				}

				var dict = _relationships[mainPart];
				result.Target = dict[index];
			}

			var para = ReadParagraph(reader, owner) as RtfParagraph;
			if (para != null)
			{
				var rf = para.Font;
				result.ForeColor = para.ForeColor;
				result.BackColor = para.BackFilling;
				foreach (var obj in para.Content)
					result.Content.Add(obj);
			}

			return result;
		}

		/// <summary>
		/// Reads a tbl element into an RtfTable in one pass. Flags record whether the reader is
		/// inside tblPr or its tblCellMar, and rows come from ReadRow. At the closing tbl tag the
		/// spans in _merges are applied to their cells, and cells still without a width take their
		/// grid column width.
		/// </summary>
		private RtfTable ReadTable(XmlReader reader, RtfObject owner)
		{
			var name = GetName(reader);
			if (!name.Equals("tbl"))
				return null;
			var table = new RtfTable(owner);
			// _merges is instance state, so it is emptied before this table's cells register their
			// spans.
			_merges.Clear();
			var borderType = string.Empty;
			var borderSch = string.Empty;
			var isTableProperty = false;
			var isCellMargin = false;
			var backColor = Color.FromArgb(0, 0, 0, 0);
			var fontName = string.Empty;
			var curCulture = _document.CurrentCulture;
			var align = RtfHorizontalAlignment.Undefined;
			while (reader.Read())
			{
				name = GetName(reader);
				switch (name)
				{
				case "tblPr":
					isTableProperty = reader.NodeType == XmlNodeType.Element;
					break;
				case "tblCellMar":
					// tblCellMar counts only inside tblPr. Its left and right children then set
					// the document indents with their raw values.
					isCellMargin = isTableProperty && reader.NodeType == XmlNodeType.Element;
					break;
				case "tblGrid":
					switch (reader.NodeType)
					{
					case XmlNodeType.Element:
						break;
					case XmlNodeType.EndElement:
						break;
					}

					break;
				default:
					switch (reader.NodeType)
					{
					case XmlNodeType.Element:
						name = GetName(reader);
						switch (name)
						{
						case "tblBorders":
							if (!isTableProperty)
								break;
							ReadBorder(reader, table);
							break;
						case "tblpPr":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								switch (name)
								{
								case "leftFromText":
									break;
								case "rightFromText":
									break;
								case "horzAnchor":
									break;
								case "tblpX":
									break;
								case "tblpY":
									break;
								}
							}

							break;
						case "tblW":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								switch (name)
								{
								case "w":
									table.Width = (float)ToCoordinate(reader.Value);
									break;
								case "type":
									// type="auto" sets the width to 0, and it overrides w only
									// when it comes after it.
									if (reader.Value.Equals("auto"))
										table.Width = 0;
									break;
								}
							}

							break;
						case "tblOverlap":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
							}

							break;
						case "tblLayout":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
							}

							break;
						case "tblInd":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								switch (name)
								{
								case "w":
									table.Indent = ToCoordinate(reader.Value);
									break;
								case "type":
									if (reader.Value.Equals("auto"))
										table.Indent = 0;
									break;
								}
							}

							break;
						case "left":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								switch (name)
								{
								case "w":
									if (isCellMargin)
										_document.LeftIndent = (float)ToDouble(reader.Value);
									break;
								case "type":
									break;
								}
							}

							break;
						case "right":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								switch (name)
								{
								case "w":
									if (isCellMargin)
										_document.RightIndent = (float)ToDouble(reader.Value);
									break;
								case "type":
									break;
								}
							}

							break;
						case "jc":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								if (name == "val")
								{
									// Table jc also changes the document's current alignment,
									// which later paragraphs start from.
									_document.CurrentAlignment = GetAlignment(reader.Value);
									table.Alignment = SetAlingment(table.Alignment, _document.CurrentAlignment);
								}
							}

							break;
						case "tblStyle":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								// A style id that does not name a table style leaves Style null.
								if (name == "val")
									table.Style = _document.Inner.Styles[reader.Value] as RtfTableStyle;
							}

							break;
						case "gridCol":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								// Grid widths are in twentieths of a point, so 2880 gives 144.
								if (name == "w")
									table.Widths.Add(ToCoordinate(reader.Value));
							}

							break;
						case "tr":
							RtfRow row = ReadRow(reader, table, align);
							if (row == null)
								break;
							table.Rows.Add(row);
							break;
						}

						break;

					case XmlNodeType.EndElement:
						if (GetName(reader).Equals("tbl"))
						{
							// Each span is unpacked from its long: rows from the upper 32 bits and
							// columns from the low 20 bits, so (2L << 32) + 3 means two rows by
							// three columns. Cells already merged, and spans of one row by one
							// column, are left alone.
							foreach (var cell in _merges.Keys)
							{
								var value = _merges[cell];
								if (cell.IsMerged) 
									continue;
								var rows = (int)(value >> 32);
								var cols = (int)(value & 0xFFFFF);
								if (rows > 1 || cols > 1)
									cell.SetMerged(rows, cols);
							}

							// Grid widths fill cells that are visible, not merged and still of
							// zero width, column by column. This stops after the first row in
							// which at least one cell was filled; x counts the filled cells.
							if (table.Widths.Count > 0)
							{
								var x = 0;
								for (var j = 0; j < table.Rows.Count; j++)
								{
									for (var i = 0; i < table.Widths.Count; i++)
									{
										var cell = table[j, i];
										if (cell == null || !cell.IsVisible || (int) cell.Merge != 0 || cell.Width != 0) 
											continue;
										cell.Width = table.Widths[i];
										x++;
									}

									if (x > 0)
										break;
								}
							}

							return table;
						}

						break;
					}

					break;
				}
			}

			DocxTest(false);
			return null;
		}

		/// <summary>
		/// Reads a tr element into a new RtfRow of table and returns it at the closing tr tag.
		/// tblPrEx and its tblCellMar are tracked as flags, so top and bottom widths count as row
		/// cell spacing only inside them. Cells come from ReadCell.
		/// </summary>
		private RtfRow ReadRow(XmlReader reader, RtfTable table, RtfHorizontalAlignment align = RtfHorizontalAlignment.Undefined)
		{
			var name = GetName(reader);
			if (!name.Equals("tr"))
				return null;
			var row = new RtfRow(table.Rows);

			var isRowProperty = false;
			var isCellMargin = false;
			var backColor = Color.FromArgb(0, 0, 0, 0);
			var fontName = string.Empty;
			var curCulture = _document.CurrentCulture;
			var widths = new List<float>();
			while (reader.Read())
			{
				name = GetName(reader);
				switch (name)
				{
				case "tblPrEx":
					isRowProperty = reader.NodeType == XmlNodeType.Element;
					break;
				case "tblCellMar":
					isCellMargin = isRowProperty && reader.NodeType == XmlNodeType.Element;
					break;
				case "trPr":
					switch (reader.NodeType)
					{
					case XmlNodeType.Element:
						break;
					case XmlNodeType.EndElement:
						break;
					}

					break;
				default:
					switch (reader.NodeType)
					{
					case XmlNodeType.Element:
						name = GetName(reader);
						switch (name)
						{						
						case "top":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								switch (name)
								{
								case "w":
									// Cell spacing values are stored as given, without unit
									// conversion.
									if (isCellMargin)
										row.TopCellSpacing = (float)ToDouble(reader.Value);
									break;
								case "type":
									break;
								}
							}

							break;
						case "bottom":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								switch (name)
								{
								case "w":
									if (isCellMargin)
										row.BottomCellSpacing = (float)ToDouble(reader.Value);
									break;
								case "type":
									break;
								}
							}

							break;
						case "trHeight":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								// Row height is in twentieths of a point, so 400 gives 20.
								if (name == "val")
									row.Height = ToCoordinate(reader.Value);
							}

							break;
						case "jc":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								if (name == "val")
								{
									// Row jc also sets the document's current alignment.
									_document.CurrentAlignment = GetAlignment(reader.Value);
									row.Alignment = SetAlingment(row.Alignment, _document.CurrentAlignment);
								}
							}

							break;

						case "tc":
							var cell = ReadCell(reader, row);
							if (cell == null)
								break;
							row.Cells.Add(cell);
							break;
						}

						break;

					case XmlNodeType.EndElement:
						if (GetName(reader).Equals("tr"))
							return row;
						break;
					}

					break;
				}
			}

			DocxTest(false);
			return null;
		}

		/// <summary>
		/// Reads a tc element into a new RtfCell of row and returns it at the closing tc tag.
		/// Borders, margins and width count only inside tcPr. gridSpan and vMerge register spans in
		/// _merges for ReadTable to apply. vAlign moves the vertical part of the cell alignment,
		/// and p, pict, r and tbl children go through ReadObject into the cell content.
		/// </summary>
		private RtfCell ReadCell(XmlReader reader, RtfRow row)
		{
			var name = GetName(reader);
			if (!name.Equals("tc"))
				return null;
			RtfCell cell = new RtfCell(row.Cells);
			var borderType = string.Empty;
			var isCellProperty = false;
			var isCellMargin = false;
			var backColor = Color.FromArgb(0, 0, 0, 0);
			var fontName = string.Empty;
			var curCulture = _document.CurrentCulture;
			var widths = new List<float>();
			while (reader.Read())
			{
				name = GetName(reader);
				switch (name)
				{
				case "tcPr":
					isCellProperty = reader.NodeType == XmlNodeType.Element;
					break;
				case "tblCellMar":
					if (isCellProperty)
						isCellMargin = reader.NodeType == XmlNodeType.Element;
					break;
				case "tblGrid":
					isCellProperty = reader.NodeType == XmlNodeType.Element;
					break;
				default:
					switch (reader.NodeType)
					{
					case XmlNodeType.Element:
						name = GetName(reader);
						switch (name)
						{
						case "tcBorders":
							if (!isCellProperty)
								break;
							ReadBorder(reader, cell);
							break;
						case "tcMar":
							if (!isCellProperty)
								break;
							ReadCellMargins(reader, cell);
							break;
						case "tcW":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								switch (name)
								{
								case "w":
									if (isCellProperty)
										cell.Width = ToCoordinate(reader.Value);
									break;
								case "type":
									if (reader.Value.Equals("auto"))
										cell.Width = 0;
									break;
								}
							}

							break;
						case "gridSpan":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								if (name == "val")
								{
									// gridSpan registers one row by val columns, so gridSpan 3
									// stores (1L << 32) + 3. A val of 0 or less registers nothing.
									var merges = ToInteger(reader.Value);
									if (merges > 0)
										_merges.Add(cell, (1L << 32) + merges);
								}
							}

							break;
						case "vMerge":
							bool newMerge = false;
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								if (name == "val")
									newMerge = reader.Value.Equals("restart");
							}

							if (newMerge)
							{
								// A restart on a cell that gridSpan has already registered keeps
								// that entry and its column count.
								if (!_merges.ContainsKey(cell))
									_merges.Add(cell, (1L << 32) + 1);
							}
							else
							{
								// This is a vertical-merge continuation. It looks for the merge
								// whose row range ends exactly at the row now being read, in this
								// cell's column, and adds one to that merge's row count. The
								// current row is not yet in table.Rows, so Rows.Count equals its
								// index, nor the cell in row.Cells, so Cells.Count is its column.
								// For example, a restart cell in row 2 with rows = 1 matches when
								// Rows.Count is 3, and its value becomes rows = 2. The column span
								// is kept.
								foreach (var item in _merges)
								{
									var index = item.Key.Row.Index;
									var value = item.Value;
									var rows = (int) (value >> 32);
									if (index + rows == cell.Table.Rows.Count && item.Key.Index == row.Cells.Count)
									{
										var cols = (int) (value & 0xFFFFF);
										_merges[item.Key] = ((((long) rows) + 1) << 32) + cols;
										break;
									}
								}
							}

							break;
						case "vAlign":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								if (name == "val")
								{
									// Only center and bottom move the cell, and each keeps the
									// horizontal part of the current alignment, so TopRight with
									// center becomes MiddleRight. Other values, top included,
									// leave the alignment as it is.
									var baseline = reader.Value.Trim().ToLower();
									var align = cell.Alignment;
									switch (baseline)
									{
									case "center":
										align = cell.Alignment;
										switch (align)
										{
										case ContentAlignment.TopLeft:
										case ContentAlignment.MiddleLeft:
										case ContentAlignment.BottomLeft:
											cell.Alignment = ContentAlignment.MiddleLeft;
											break;
										case ContentAlignment.TopCenter:
										case ContentAlignment.MiddleCenter:
										case ContentAlignment.BottomCenter:
											cell.Alignment = ContentAlignment.MiddleCenter;
											break;
										case ContentAlignment.TopRight:
										case ContentAlignment.MiddleRight:
										case ContentAlignment.BottomRight:
											cell.Alignment = ContentAlignment.MiddleRight;
											break;
										}

										break;
									case "bottom":
										align = cell.Alignment;
										switch (align)
										{
										case ContentAlignment.TopLeft:
										case ContentAlignment.MiddleLeft:
										case ContentAlignment.BottomLeft:
											cell.Alignment = ContentAlignment.BottomLeft;
											break;
										case ContentAlignment.TopCenter:
										case ContentAlignment.MiddleCenter:
										case ContentAlignment.BottomCenter:
											cell.Alignment = ContentAlignment.BottomCenter;
											break;
										case ContentAlignment.TopRight:
										case ContentAlignment.MiddleRight:
										case ContentAlignment.BottomRight:
											cell.Alignment = ContentAlignment.BottomRight;
											break;
										}

										break;
									}
								}
							}

							break;
						case "shd":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								switch (name)
								{
								case "val":
									break;
								case "color":
									break;
								case "fill":
									// Only the fill attribute is applied; auto and other non-hex
									// values give transparent white.
									cell.BackFilling = ToRgbColor(reader.Value, 255);
									break;
								}
							}

							break;
						case "p":
						case "pict":
						case "r":
						case "tbl":
							RtfObject obj = ReadObject(reader, cell);
							cell.Content.Add(obj);
							break;
						}

						break;

					case XmlNodeType.EndElement:
						if (GetName(reader).Equals("tc"))
							return cell;
						break;
					}

					break;
				}
			}

			DocxTest(false);
			return null;
		}

		/// <summary>
		/// Dispatches an element by its w-stripped name to the matching reader and returns what
		/// that reader built. Bookmark starts and ends are built here from their attributes. For an
		/// end, the matching start is looked up by id so the end gets the same name. Any other name
		/// gives null without moving the reader, and callers that loop over the reader then visit
		/// that element's children themselves.
		/// </summary>
		private RtfObject ReadObject(XmlReader reader, RtfObject owner)
		{
			string name = GetName(reader);
			switch (name)
			{
			case "p":
				return ReadParagraph(reader, owner);
			case "pict":
				return ReadPicture(reader, owner);
			case "hyperlink":
				return ReadHyperlink(reader, owner);
			case "r":
				return ReadText(reader, owner);
			case "tbl":
				return ReadTable(reader, owner);
			case "drawing":
				return ReadDrawingCanvas(reader, owner);
			case "bookmarkStart":
				var bookStart = new RtfBookmarkStart(owner);
				while (reader.MoveToNextAttribute())
				{
					name = GetName(reader);
					switch (name)
					{
					case "id":
						bookStart.Identifier = ToInteger(reader.Value);
						break;
					case "name":
						bookStart.Name = reader.Value;
						break;
					}
				}

				return bookStart;
			case "bookmarkEnd":
				var bookEnd = new RtfBookmarkEnd(owner);
				while (reader.MoveToNextAttribute())
				{
					name = GetName(reader);
					if (name == "id")
						bookEnd.Identifier = ToInteger(reader.Value);
				}

				RtfBookmarkStart bookmark = null;
				// For an end inside a paragraph, the start is searched in the paragraph's content
				// and then in the paragraph's owner. An owner that is an RtfCollection or an
				// RtfSection is searched directly. bookEnd keeps its original owner.
				if (owner is RtfParagraph)
				{
					bookmark = GetBookmarkStart(((RtfParagraph) owner).Content, bookEnd.Identifier);
					if (bookmark == null)
						owner = ((RtfParagraph) owner).Owner;
				}

				if (bookmark == null && owner is RtfCollection)
					bookmark = GetBookmarkStart((RtfCollection) owner, bookEnd.Identifier);
				if (bookmark == null && owner is RtfSection)
					bookmark = GetBookmarkStart(((RtfSection) owner).Content, bookEnd.Identifier);

				if (bookmark != null)
					bookEnd.Name = bookmark.Name;

				return bookEnd;
			}

			return null;
		}

		/// <summary>
		/// Finds the bookmark start with the given id among the items of content, and one level
		/// further down inside items that are IRtfContent. Deeper levels are not searched, and null
		/// means no match.
		/// </summary>
		private RtfBookmarkStart GetBookmarkStart(RtfCollection content, int id)
		{
			if (content == null)
				return null;
			foreach (object item in content)
			{
				if (item is RtfBookmarkStart && ((RtfBookmarkStart) item).Identifier == id)
					return (RtfBookmarkStart) item;
				if (item is IRtfContent)
				{
					foreach (object inner in ((IRtfContent) item))
					{
						if (inner is RtfBookmarkStart && ((RtfBookmarkStart) inner).Identifier == id)
							return (RtfBookmarkStart) inner;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Reads a sectPr element into section up to its own end tag. Page size and margins are in
		/// twentieths of a point, so pgSz w 12240 and h 15840 give 612 by 792 points. At the end,
		/// the column list is padded with default columns up to the count from cols num.
		/// </summary>
		private void ReadSectionProperies(XmlReader reader, RtfSection section)
		{
			int depth = reader.Depth;
			int columns = 0;
			while (reader.Read())
			{
				string name = GetName(reader);

				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (name)
					{
					case "pgSz":
						double x = 0;
						double y = 0;
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "w":
								x = ToCoordinate(reader.Value);
								break;
							case "h":
								y = ToCoordinate(reader.Value);
								break;
							}
						}
						
						section.PageSize = new SizeF((float) x, (float) y);
						break;
					case "pgMar":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
								case "top":
									section.TopMargin = ToCoordinate(reader.Value);
									break;
								case "right":
									section.RightMargin = ToCoordinate(reader.Value);
									break;
								case "bottom":
									section.BottomMargin = ToCoordinate(reader.Value);
									break;
								case "left":
									section.LeftMargin = ToCoordinate(reader.Value);
									break;	
								case "header":
									section.HeaderY = ToCoordinate(reader.Value);
									break;
								case "footer":
									section.FooterY = ToCoordinate(reader.Value);
									break;
								case "gutter":
									break;
							}
						}

						break;
					case "pgBorders":
						ReadBorder(reader, section);
						break;
					// evenPage, continuous and oddPage map to section breaks; any other type
					// leaves SectionBreak unchanged.
					case "type":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							if (name == "val")
							{
								name = reader.Value;
								switch (name)
								{
								case "evenPage":
									section.SectionBreak = RtfSectionBreak.Even;
									break;
								case "continuous":
									section.SectionBreak = RtfSectionBreak.None;
									break;
								case "oddPage":
									section.SectionBreak = RtfSectionBreak.Odd;
									break;
								}
							}
						}

						break;
					case "cols":
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "num":
								columns = ToInteger(reader.Value);
								break;
							case "space":
								// space sets one gap for the section, while each col element sets
								// its own width and right spacing.
								section.ColumnsX = ToCoordinate(reader.Value);
								break;
							}
						}

						break;
					case "col":
						var column = new RtfColumn();
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "w":
								column.WidthInternal = ToCoordinate(reader.Value);
								break;
							case "space":
								column.RightSpacing = ToCoordinate(reader.Value);
								break;
							}
						}

						// cols num must be read before its col children, and there may be no more
						// col elements than num, or DocxTest throws.
						DocxTest(section.Columns.Count < columns);
						section.Columns.Add(column);
						break;

					case "headerReference":
					case "footerReference":
						// Each reference is loaded as soon as its id is read. The part's root
						// element, not the reference type, decides whether it fills section.Header
						// or section.Footer.
						var tag = name == "headerReference" ? "hdr" : "ftr";
						while (reader.MoveToNextAttribute())
						{
							// Only the r prefix is removed here, so r:id is matched as id.
							name = GetName(reader, "r");
							switch (name)
							{
							case "type":
								break;
							case "id":
								LoadHeaderFooter(section, reader.Value, tag);
								break;
							}
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					if (reader.Depth <= depth)
					{
						while (section.Columns.Count < columns)
							section.Columns.Add(new RtfColumn());
						return;
					}

					break;
				}
			}
		}

		/// <summary>
		/// Reads a body element into sections; the do-while handles the node the reader is on
		/// before reading on. A paragraph that ends a section returns a new RtfSection. That
		/// section is added to the main section's content and receives all later content. So each
		/// sectPr inside a paragraph describes the section before it, and the body-level sectPr
		/// describes the last one.
		/// </summary>
		private RtfSection ReadSection(XmlReader reader, RtfSection section = null)
		{
			int depth = reader.Depth;
			if (section == null)
			{
				// With no section given, a new one owned by the main section is created.
				// LoadDocument always passes the main section itself.
				section = new RtfSection();
				section.Owner = _document.MainSection;
			}

			do
			{
				string name = GetName(reader);

				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (name)
					{
					case "body":
						DocxTest(reader.Depth <= 2);
						break;
					case "sectPr":
						ReadSectionProperies(reader, section);
						break;
					case "br":
					{
						RtfBreak brk = null;
						while (reader.MoveToNextAttribute())
						{
							name = GetName(reader);
							switch (name)
							{
							case "type":
								name = reader.Value;
								switch (name)
								{
								case "page":
									brk = new RtfPageBreak(section);
									break;
								case "column":
									brk = new RtfColumnBreak(section);
									break;
								case "textWrapping":
									brk = new RtfLineBreak(section);
									break;
								}

								break;
							case "clear":
								name = reader.Value;
								break;
							}
						}

						// Body-level page, column and text-wrapping breaks go straight into the
						// section, and a br without a recognised type becomes a line break.
						if (brk == null)
							brk = new RtfLineBreak(section);
						section.Add(brk);
						var para = brk.ParagraphOwner;
						break;
					}
					default:
						RtfObject obj = ReadObject(reader, section);
						if (obj is RtfSection)
						{
							_document.MainSection.Content.Add(obj);
							section = (RtfSection) obj;
							break;
						}

						// Only IDocumentContent results are added. null from an unknown element
						// adds nothing, and that element's children are read on later passes.
						if (obj is IDocumentContent)
							section.Content.Add(obj);
						break;
					}

					break;
				case XmlNodeType.EndElement:
					if (reader.Depth <= depth)
						return section;
					break;
				}
			} while (reader.Read());

			return section;
		}

		/// <summary>
		/// Skips the current element and everything inside it, stopping on its end tag. An empty
		/// element has no end tag, so the method returns at once.
		/// </summary>
		private void ReadIgnored(XmlReader reader)
		{
			if (reader.IsEmptyElement)
				return;
			int depth = reader.Depth;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.EndElement:
					if (reader.Depth <= depth)
						return;
					break;
				}
			}
		}

		/// <summary>
		/// OLE objects are read by the same VML reader as pict elements.
		/// </summary>
		private RtfObject ReadOleObject(XmlReader reader, RtfObject owner)
		{
			return ReadPicture(reader, owner, true);
		}

		/// <summary>
		/// Reads a VML pict or object element into an RtfDrawingCanvas. group attributes position
		/// and identify the canvas, and shapetype sets defaults for the shapes that follow. Each
		/// line, rect, oval or shape element adds an RtfShape built from its attributes. imagedata
		/// loads a picture into the latest shape, and paragraphs under txbxContent fill its text
		/// box.
		/// </summary>
		private RtfObject ReadPicture(XmlReader reader, RtfObject owner, bool ole = false)
		{
			int depth = reader.Depth;
			var rid = string.Empty;
			var canvas = new RtfDrawingCanvas(owner);
			bool isFormula = false;
			bool isPath = false;
			bool isTextBox = false;
			var shapeType = ShapeType.None;
			var backColor = Color.FromArgb(0, 0, 0, 0);
			var fontName = string.Empty;
			var curCulture = _document.CurrentCulture;
			var fillColor = Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
			var lineColor = Color.FromArgb(0xFF, 0, 0, 0);
			var isFilled = false;
			var isStroken = true;
			var pageSize = _document.PageSize;
			RtfShape shape = null;
			while (reader.Read())
			{
				// Names are first compared with v and w removed, so the formulas, handles and
				// txbxContent flags follow both start and end tags. Other nodes go to the element
				// switch, which also strips o.
				string name = GetName(reader, "v", "w");
				switch (name)
				{
				case "formulas":
					isFormula = reader.NodeType == XmlNodeType.Element;
					break;
				case "handles":
					isPath = reader.NodeType == XmlNodeType.Element;
					break;
				case "txbxContent":
					isTextBox = reader.NodeType == XmlNodeType.Element;
					break;
				default:
					switch (reader.NodeType)
					{
					case XmlNodeType.Element:
						name = GetName(reader, "v", "o", "w");
						switch (name)
						{
						case "group":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader, "o");
								switch (name)
								{
								case "id":
									// Ids that start with _x and are longer than eight characters
									// keep only the part after the eighth character. A
									// 12-character id is read as hexadecimal and any other length
									// as decimal, so "_x0000_s1026" gives 0x1026, that is 4134.
									// Other ids become the canvas name.
									if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
									{
										if (reader.Value.Length == 12)
											canvas.Id = ToInteger(reader.Value.Substring(8), 16);
										else
											canvas.Id = ToInteger(reader.Value.Substring(8));
									}
									else
										canvas.Name = reader.Value;
									break;
								case "spid":
									if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
									{
										if (reader.Value.Length == 12)
											canvas.Id = ToInteger(reader.Value.Substring(8), 16);
										else
											canvas.Id = ToInteger(reader.Value.Substring(8));
									}
									break;
								case "style":
									// The style string is split at semicolons into name:value
									// pairs. width and height are added to Left and Top as they
									// stand at that moment, so margin-left:10pt followed by
									// width:100pt gives Left 10 and Right 110. Unknown horizontal
									// relations fall back to Column and unknown vertical ones to
									// Para.
									string[] pos = reader.Value.Split(';');
									for (int i = 0; i < pos.Length; i++)
									{
										string[] val = pos[i].Split(':');
										if (val.Length < 2)
											continue;
										switch (val[0].Trim().ToLower())
										{
										case "position":
											break;
										case "margin-left":
											canvas.Left = ToCoordinate(val[1]);
											break;
										case "margin-top":
											canvas.Top = ToCoordinate(val[1]);
											break;
										case "width":
											canvas.Right = canvas.Left + ToCoordinate(val[1]);
											break;
										case "height":
											canvas.Bottom = canvas.Top + ToCoordinate(val[1]);
											break;
										case "mso-position-horizontal-relative":
											switch (val[1].Trim().ToLower())
											{
											case "margin":
												canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Margin;
												break;
											case "page":
												canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Page;
												break;
											case "paragraph":
												canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Para;
												break;
											case "column":
											default:
												canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Column;
												break;
											}

											break;
										case "mso-position-vertical-relative":
											switch (val[1].Trim().ToLower())
											{
											case "margin":
												canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Margin;
												break;
											case "page":
												canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Page;
												break;
											case "column":
												canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Column;
												break;
											case "paragraph":
											case "line":
											default:
												canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Para;
												break;
											}
											break;
										}
									}

									break;
								}
							}

							break;

						case "lock":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader, "v");
								switch (name)
								{
								case "ext":
									break;
								case "rotation":
									break;
								case "aspectratio":
									break;
								case "position":
									break;
								}
							}

							break;

						case "shapetype":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader, "o");
								switch (name)
								{
								case "id":
									// The digits after the eighth character of a shapetype id are
									// read in decimal as the shape type, so "_x0000_t75" gives 75.
									// spt, when present, sets the type directly.
									if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
										shapeType = (ShapeType) ToInteger(reader.Value.Substring(8));
									break;
								case "spt":
									var st = (ShapeType) ToInteger(reader.Value);
									if (st != shapeType)
										shapeType = st;
									break;
								case "preferrelative":
									var pr = reader.Value.ToLower().Equals("t");
									break;
								case "filled":
									// filled and stroked treat "t" as true and stay in force for
									// every shape read after this shapetype.
									isFilled = reader.Value.ToLower().Equals("t");
									break;
								case "stroked":
									isStroken = reader.Value.ToLower().Equals("t");
									break;
								}
							}

							break;

						case "line":
						case "rect":
						case "oval":
						case "shape":
							// The element name sets the type for line, rect and oval; a shape
							// element keeps the type from the shapetype.
							if (name.Equals("line") && shapeType != ShapeType.Line)
								shapeType = ShapeType.Line;
							else if (name.Equals("rect") && shapeType != ShapeType.Rectangle)
								shapeType = ShapeType.Rectangle;
							else if (name.Equals("oval") && shapeType != ShapeType.Ellipse)
								shapeType = ShapeType.Ellipse;
							shape = new RtfShape(canvas, shapeType);
							shape.IsFilled = isFilled;
							// A shapetype whose stroked was not t gives the shape a transparent
							// line.
							if (!isStroken)
							{
								shape.LineColor = Color.Transparent;
							}

							canvas.Shapes.Add(shape);
							while (reader.MoveToNextAttribute())
							{
								name = reader.Name;
								switch (name)
								{
								case "id":
									if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
									{
										if (reader.Value.Length == 12)
											shape.Id = ToInteger(reader.Value.Substring(8), 16);
										else
											shape.Id = ToInteger(reader.Value.Substring(8));
									}
									break;
								case "spid":
									if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
									{
										if (reader.Value.Length == 12)
											canvas.Id = ToInteger(reader.Value.Substring(8), 16);
										else
											canvas.Id = ToInteger(reader.Value.Substring(8));
									}
									break;
								case "type":
									// type names a shapetype with a leading #, and the digits from
									// the ninth character on are read, so "#_x0000_t202" gives
									// 202.
									shape.ShapeType = (ShapeType) ToInteger(reader.Value.Substring(9));
									break;
								case "style":
									var pos = reader.Value.Split(';');
									for (var i = 0; i < pos.Length; i++)
									{
										var val = pos[i].Split(':');
										if (val.Length < 2)
											continue;
										switch (val[0].Trim().ToLower())
										{
										case "position":
										case "mso-position-horizontal":
										case "mso-position-vertical":
											break;
										case "left":
										case "margin-left":
											shape.Left = ToCoordinate(val[1]);
											break;
										case "top":
										case "margin-top":
											shape.Top = ToCoordinate(val[1]);
											break;
										case "rotation":
											shape.Rotation = (float) (ToDouble(val[1]) * 187746.796875 / 180 * Math.PI);
											break;
										case "width":
											shape.Width = ToCoordinate(val[1]);
											break;
										case "height":
											shape.Height = ToCoordinate(val[1]);
											break;
										case "flip":
											var flip = val[1].Trim().ToLower();
											if (flip.Contains("x"))
												shape.IsFlipHorizontal = true;
											if (flip.Contains("y"))
												shape.IsFlipVertical = true;
											break;
										case "mso-wrap-style":
											shape.IsWrapText = !val[1].Trim().ToLower().Equals("none");
											break;
										case "visibility":
											shape.IsHidden = val[1].Trim().ToLower().Equals("hidden");
											break;
										}
									}

									break;
								case "from":
									// from and to are x,y pairs of lengths, so "10pt,20pt" gives
									// Left 10 and Top 20. Any other number of parts is ignored.
									var start = reader.Value.Split(',');
									if (start.Length == 2)
									{
										shape.Left = ToCoordinate(start[0]);
										shape.Top = ToCoordinate(start[1]);
									}

									break;
								case "to":
									var end = reader.Value.Split(',');
									if (end.Length == 2)
									{
										shape.Right = ToCoordinate(end[0]);
										shape.Bottom = ToCoordinate(end[1]);
									}

									break;
								// Parses a VML path into vertices and segment codes. Only digits
								// form numbers; any other character pushes the pending number, or
								// 0 if none, and once 2 × pointCount values are stacked they are
								// popped as points. m, l, c, x and e write 0x4000, 0xac00, 0xad00,
								// 0x6001 and 0x8000, and a finished line or curve run adds its
								// count. "m0,0l100,0e" gives points (0,0), (100,0) and codes
								// 0x4000, 0xac00, 1, 0xac00, 0x8000.
								case "path":
									shape.ShapeType = ShapeType.None;
									var pointCount = 0;
									var lineCount = -1;
									var curveCount = -1;
									var values = new Stack<int>();
									var points = new List<Point>();
									var segments = new List<int>();
									var number = new StringBuilder();
									var pathText = reader.Value.Trim();
									for (var i = 0; i < pathText.Length; i++)
									{
										var ch = pathText[i];
										if (char.IsDigit(ch))
										{
											number.Append(ch);
											continue;
										}

										int value;
										if (!int.TryParse(number.ToString(), out value))
											value = 0;
										number.Remove(0, number.Length);
										values.Push(value);
										if (pointCount > 0 && values.Count == 2 * pointCount)
										{
											if (lineCount >= 0)
												lineCount += pointCount;
											else if (curveCount >= 0)
												curveCount += pointCount / 3;
											var segmentPoints = new List<Point>();
											for (var j = 0; j < pointCount; j++)
											{
												var y = values.Pop();
												var x = values.Pop();
												segmentPoints.Insert(0, new Point(x, y));
											}

											points.AddRange(segmentPoints);
										}

										if (ch == ',')
											continue;
										if (lineCount > 0)
										{
											segments.Add(lineCount);
											segments.Add(0xac00);
											lineCount = -1;
										}
										else if (curveCount > 0)
										{
											segments.Add(0x2000 | curveCount);
											segments.Add(0xac00);
											curveCount = -1;
										}

										switch (ch)
										{
										case 'm':
											segments.Add(0x4000);
											pointCount = 1;
											values.Clear();
											break;
										case 'x':
											segments.Add(0x6001);
											pointCount = 0;
											break;
										case 'e':
											segments.Add(0x8000);
											pointCount = 0;
											break;
										case 'l':
											segments.Add(0xac00);
											lineCount = 0;
											pointCount = 1;
											break;
										case 'c':
											segments.Add(0xad00);
											curveCount = 0;
											pointCount = 3;
											break;
										}
									}

									shape.SegmentInfo = segments.ToArray();
									shape.Verticies = new int[points.Count, 2];
									for (var i = 0; i < points.Count; i++)
									{
										shape.Verticies[i, 0] = points[i].X;
										shape.Verticies[i, 1] = points[i].Y;
									}

									break;
								case "filled":
									shape.IsFill = reader.Value.ToLower().Equals("t");
									break;
								case "fillcolor":
									shape.FillColor = ToNamedColor(reader.Value);
									break;
								case "strokecolor":
									shape.LineColor = ToNamedColor(reader.Value);
									break;
								case "strokeweight":
									// strokeweight is converted to points and multiplied by 12700,
									// so "1pt" gives 12700.
									shape.LineWidth = (int) Math.Round((double) (ToCoordinate(reader.Value) * 12700f));
									break;
								}
							}

							break;

						case "fill":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								if (name == "opacity" && shape != null)
								{
									var alpha = ToDouble(reader.Value);
									// Opacity is scaled by 65536 and rounded, so 0.5 gives 32768.
									shape.FillOpacity = (int) Math.Round(65536*alpha);
								}
							}

							break;

						case "f":
							if (!isFormula)
								break;
							while (reader.MoveToNextAttribute())
							{
								name = reader.Name;
							}

							break;

						case "path":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader, "o");
								switch (name)
								{
								case "arrowok":
									break;
								case "extrusionok":
									break;
								case "gradientshapeok":
									break;
								case "connecttype":
									var cType = reader.Value.ToLower();
									break;
								case "connectlocs":
									break;
								}
							}
							break;
						case "h":
							if (!isPath)
								break;
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader, "v");
								switch (name)
								{
								case "position":
									break;
								case "polar":
									break;
								}
							}
							break;
						case "imagedata":
							var id = string.Empty;
							var title = string.Empty;
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader, "r", "o");
								switch (name)
								{
								case "id":
									id = reader.Value;
									break;
								case "title":
									title = reader.Value;
									break;
								}
							}

							if (string.IsNullOrEmpty(id))
								break;
							// LoadImage resolves the id through the current relationship domain,
							// and the picture goes to the latest shape.
							var image = LoadImage(id);
							if (image == null)
								break;
							var picture = new RtfPicture(owner, image) { Title = title };
							shape.Picture = picture;
							break;

						case "wrap":
							while (reader.MoveToNextAttribute())
							{
								name = GetName(reader);
								if (name == "type" && shape != null)
									shape.DrawingShape.Wrap = GetWrapType(reader.Value);
							}
							break;

						case "textbox":
							while (reader.MoveToNextAttribute())
							{
								name = reader.Name;
								switch (name)
								{
								case "style":
									// In the text box style, mso-fit-shape-to-text with no value
									// or t fits the shape to its text. vertical-ideographic flows
									// top to bottom. Any other vertical flow, or
									// mso-layout-flow-alt bottom-to-top, flows bottom to top.
									var pos = reader.Value.Split(';');
									for (var i = 0; i < pos.Length; i++)
									{
										var val = pos[i].Split(':');
										switch (val[0])
										{
										case "mso-fit-shape-to-text":
											(shape).IsFitShapeToText = val.Length < 2 || val[1].Equals("t");
											break;
										case "layout-flow":
											if (val.Length > 1)
											{
												if (val[1].Equals("vertical-ideographic"))
													shape.TextFlow = RtfTextFlow.TopToBottom;
												else if (val[1].Contains("vertical"))
													shape.TextFlow = RtfTextFlow.BottomToTop;
											}
											break;
										case "mso-layout-flow-alt":
											if (val.Length > 1)
												if (val[1].Equals("bottom-to-top"))
												{
													shape.TextFlow = RtfTextFlow.BottomToTop;
												}

											break;
										}
									}

									break;
								case "inset":
									var textbox = shape.DrawingShape as TextBoxShape;
									if (textbox == null)
										break;
									var inset = 0;
									// Up to four comma-separated insets go to left, top, right and
									// bottom in that order, each multiplied by 635 and rounded, so
									// "0.1,0.05" gives 64 and 32. Entries that do not parse are
									// skipped but still use up their position.
									var margins = reader.Value.Split(',');
									for (var i = 0; i < margins.Length; i++)
									{
										var margin = margins[i];
										double value;
										inset++;
										if (!double.TryParse(margin, out value))
											continue;
										switch (inset)
										{
										case 1:
											textbox.TextMarginLeft = (int) Math.Round(value*635);
											break;
										case 2:
											textbox.TextMarginTop = (int) Math.Round(value*635);
											break;
										case 3:
											textbox.TextMarginRight = (int) Math.Round(value*635);
											break;
										case 4:
											textbox.TextMarginBottom = (int) Math.Round(value*635);
											break;
										}
									}

									break;
								}
							}

							break;

						case "p":
							// Paragraphs count only inside txbxContent, and only when the current
							// shape's drawing shape is a TextBoxShape.
							if (isTextBox)
							{
								var textBox = shape.DrawingShape as TextBoxShape;
								if (textBox == null)
									break;
								var para = ReadParagraph(reader, shape) as RtfParagraph;
								if (para == null)
									break;
								textBox.Content.Add(para);
							}

							break;

						case "OLEObject":
							this.ReadIgnored(reader);
							break;
						}

						break;

					case XmlNodeType.EndElement:
						if (reader.Depth <= depth)
						{
							// A lone shape holding a picture is unwrapped. The picture takes the
							// shape's width and height and is returned instead of the canvas.
							if (canvas.Shapes.Count == 1 && canvas.Shapes[0].Picture != null)
							{
								var rp = canvas.Shapes[0].Picture;
								rp.Width = canvas.Shapes[0].Width;
								rp.Height = canvas.Shapes[0].Height;
								return rp;
							}

							return canvas;
						}

						break;
					}

					break;
				}
			}

			DocxTest(false);
			return null;
		}

		/// <summary>
		/// Reads a DrawingML drawing, or an mc:AlternateContent, into an RtfDrawingCanvas. A first
		/// switch, with the mc, a, w, wp, wpc and wps prefixes removed, tracks whether the reader
		/// is inside positionH, positionV or xfrm. The second switch reads the anchor position,
		/// extent, ids and inline distances, and gets shapes and pictures through ReadDrawingShape
		/// and ReadShapePicture. Fallback branches are skipped, so only the Choice of an
		/// AlternateContent is read.
		/// </summary>
		private RtfDrawingCanvas ReadDrawingCanvas(XmlReader reader, RtfObject owner)
		{
			int depth = reader.Depth;
			var height = -1.0f;
			var width = -1.0f;
			var rid = string.Empty;
			var canvas = new RtfDrawingCanvas(owner);
			bool isVPos = false;
			bool isHPos = false;
			var outerName = reader.Name;
			string name;
			bool isXfrm = false;
			var backColor = Color.FromArgb(0, 0, 0, 0);
			var fontName = string.Empty;
			var curCulture = _document.CurrentCulture;
			var fillColor = Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
			var lineColor = Color.FromArgb(0xFF, 0, 0, 0);
			var pageSize = _document.PageSize;
			RtfShape shape = null;
			RtfShape firstShape = null;
			while (reader.Read())
			{
				var mcName = GetName(reader, "mc", "a", "w", "wp", "wpc", "wps");
				switch (mcName)
				{
				case "positionH":
					isHPos = reader.NodeType == XmlNodeType.Element;
					break;
				case "positionV":
					isVPos = reader.NodeType == XmlNodeType.Element;
					break;
				// continue skips the second switch for these elements, so their attributes are
				// never read, but their children are still visited.
				case "cNvGraphicFramePr":
					continue;
				case "extLst":
					isXfrm = reader.NodeType == XmlNodeType.Element;
					continue;
				case "xfrm":
					isXfrm = reader.NodeType == XmlNodeType.Element;
					break;
				case "solidFill":
					continue;
				case "bg":
					continue;
				case "whole":
					continue;
				case "ln":
					continue;
				}

				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					mcName = GetName(reader, "mc", "a", "a14", "pic", "w", "wp", "wpc", "wps", "wp14");
					switch (mcName)
					{
					case "Choice":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
						}

						break;

					case "anchor":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							switch (name)
							{
							case "distT":
								break;
							case "distB":
								break;
							case "distL":
								break;
							case "distR":
								break;
							case "simplePos":
								break;
							case "relativeHeight":
								break;
							case "behindDoc":
								break;
							case "locked":
								break;
							case "layoutInCell":
								break;
							case "allowOverlap":
								break;
							}
						}

						break;

					case "simplePos":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							switch (name)
							{
							case "x":
								var x = ToInteger(reader.Value);
								// Positions, offsets and extents in this method are divided by
								// 12600, so 1260000 gives 100.
								canvas.Left = x / 12600f;
								break;
							case "y":
								var y = ToInteger(reader.Value);
								canvas.Top = y / 12600f;
								break;
							}
						}

						break;

					case "positionH":
						isHPos = reader.NodeType == XmlNodeType.Element;
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							if (name == "relativeFrom")
							{
								name = reader.Value.ToLower();
								switch (name)
								{
								case "margin":
									canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Margin;
									break;
								case "page":
									canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Page;
									break;
								case "character":
									canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Para;
									break;
								case "column":
									canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Column;
									break;
								}
							}
						}

						break;
					case "positionV":
						isVPos = reader.NodeType == XmlNodeType.Element;
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							if (name == "relativeFrom")
							{
								name = reader.Value.ToLower();
								switch (name)
								{
								case "margin":
									canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Margin;
									break;
								case "page":
									canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Page;
									break;
								case "paragraph":
								case "line":
									canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Para;
									break;
								}
							}
						}

						break;
					case "posOffset":
						if (isHPos)
						{
							// posOffset holds its number as text, so the extra Read moves onto
							// that text node. The open positionH or positionV decides which
							// position it sets.
							reader.Read();
							canvas.HorizontalPosition = ToInteger(reader.Value)/12600f;
						}
						else if (isVPos)
						{
							reader.Read();
							canvas.VerticalPosition = ToInteger(reader.Value)/12600f;
						}
						break;
					case "extent":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							switch (name)
							{
							case "cx":
								// The extent is added to Left and Top as they stand, so simplePos
								// must come first for Right and Bottom to include it.
								width = ToInteger(reader.Value)/12600f;
								canvas.Right = canvas.Left + width;
								break;
							case "cy":
								height = ToInteger(reader.Value)/12600f;
								canvas.Bottom = canvas.Top + height;
								break;
							}
						}

						break;
					case "effectExtent":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
						}

						break;
					case "docPr":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							switch (name)
							{
							case "id":
								canvas.Id = ToInteger(reader.Value);
								break;
							case "name":
								canvas.Name = reader.Value;
								break;
							}
						}

						break;
					case "graphicFrameLocks":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
						}

						break;
					case "wsp":
						// Each wsp becomes a shape of its own, and the latest shape receives any
						// following pic.
						var drawingShape = ReadDrawingShape(reader, canvas);
						if (drawingShape != null)
						{
							if (canvas.Shapes.Count == 0 && firstShape == null && drawingShape.Rectangle.X == 0 && drawingShape.Rectangle.Y == 0)
								firstShape = drawingShape;
							
							canvas.Shapes.Add(drawingShape);
							shape = drawingShape;
						}
						break;

					case "inline":
						// An inline drawing gets one shape with a transparent line, and its dist
						// attributes are stored as given.
						shape = new RtfShape(canvas);
						shape.LineColor = Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							switch (name)
							{
							case "distT":
								shape.TextTop = ToInteger(reader.Value);
								break;
							case "distB":
								shape.TextBottom = ToInteger(reader.Value);
								break;
							case "distL":
								shape.TextLeft = ToInteger(reader.Value);
								break;
							case "distR":
								shape.TextRight = ToInteger(reader.Value);
								break;
							}
						}

						canvas.Shapes.Add(shape);
						break;

					case "cNvPr":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							switch (name)
							{
							case "id":
								ToInteger(reader.Value);
								break;
							case "name":
								break;
							}
						}

						break;
					case "spLocks":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
						}

						break;
					case "spPr":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
						}

						break;
					case "off":
						if (!isXfrm)
							break;
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
						}

						break;
					case "ext":
						if (!isXfrm)
							break;
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							switch (name)
							{
							case "cx":
								var cx = ToInteger(reader.Value)/12600f;
								break;
							case "cy":
								var cy = ToInteger(reader.Value)/12600f;
								break;
							}
						}

						break;
					case "srgbClr":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							if (name == "val")
								ToRgbColor(reader.Value, 255);
						}

						break;
					case "pic":
						if (shape != null)
							shape.Picture = ReadShapePicture(reader, shape);
						break;

					case "hiddenLine":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
						}

						break;
					case "Fallback":
						this.ReadIgnored(reader);
						break;
					case "wrapTight":
						// wrapTight adds an empty shape, which then receives any following pic,
						// and its children are skipped.
						shape = new RtfShape(canvas);
						canvas.Shapes.Add(shape);
						this.ReadIgnored(reader);
						break;
					}

					break;

				case XmlNodeType.EndElement:
					// The canvas is returned at the starting element's end tag. An end tag with
					// the same name found deeper down ends the read with null.
					if (reader.Depth <= depth)
					{
						return canvas;
					}

					if (reader.Name.Equals(outerName))
						return null;
					break;
				}
			}

			DocxTest(false);
			return null;
		}

		/// <summary>
		/// Reads a wps:wsp shape. Position comes from off and ext, and colours come from srgbClr or
		/// schemeClr, going to the line inside ln and to the fill elsewhere. bodyPr gives text box
		/// settings, txbxContent gives paragraphs, and pathLst gives a custom geometry. At the end
		/// tag the path becomes SegmentInfo and Verticies, using the same codes as the VML path
		/// parser in ReadPicture.
		/// </summary>
		private RtfShape ReadDrawingShape(XmlReader reader, RtfObject owner)
		{
			int depth = reader.Depth;
			var shape = new RtfShape(owner);
			shape.LineColor = Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
			string shapeName = string.Empty;
			var innerName = string.Empty;
			bool isTextBox = false;
			bool isTxbx = false;
			bool isTextBoxRect = false;
			bool isForm = false;
			bool isShape = false;
			bool isLineColor = false;
			var pathIndex = 0;
			var path = new List<PathItem>();
			var dict = new Dictionary<string, string>();

			while (reader.Read())
			{
				// This switch sees start and end tags alike and tracks which container the reader
				// is in; continue skips the element switch for them.
				string name = GetName(reader, "a", "w", "wp", "wps", "wne");
				switch (name)
				{
				case "spPr":
					// The spPr start tag goes on to the element switch. Its end tag sets the type
					// from the cNvPr name, which is read before spPr.
					if (reader.NodeType == XmlNodeType.Element)
						break;

					// Shape type is taken from the shape name
					if (shapeName.StartsWith("Line "))
					{
						shape.ShapeType = ShapeType.Line;
					}
					else if (shapeName.StartsWith("Rectangle "))
					{
						shape.ShapeType = ShapeType.Rectangle;
					}
					else if (shapeName.StartsWith("Oval "))
					{
						shape.ShapeType = ShapeType.Ellipse;
					}
					else if (shapeName.StartsWith("Arc "))
					{
						shape.ShapeType = ShapeType.Arc;
					}
					else if (shapeName.StartsWith("Text Box "))
					{
						shape.ShapeType = ShapeType.TextBox;
					}

					continue;
				case "extLst":
					continue;
				case "avLst":
					continue;
				case "gdLst":
					continue;

				case "cxnLst":
					isForm = reader.NodeType == XmlNodeType.Element;
					continue;
				case "pathLst":
					isShape = reader.NodeType == XmlNodeType.Element;
					continue;
				case "txbx":
					isTxbx = reader.NodeType == XmlNodeType.Element;
					// A txbx makes the shape a text box only when spPr has not already set a type.
					if (isTxbx && shape.ShapeType == ShapeType.None)
						shape.ShapeType = ShapeType.TextBox;
					continue;

				case "txbxContent":
					isTextBox = isTxbx && reader.NodeType == XmlNodeType.Element;
					continue;

				case "solidFill":
					continue;

				case "style":
					// Skip moves past the whole style element onto the next node, which the
					// element switch then handles in this same pass.
					reader.Skip();
					break;

				case "ln":
					// Inside ln, a w attribute gives an opaque black line of that width as given.
					// Colours read before the ln end tag go to the line.
					isLineColor = reader.NodeType == XmlNodeType.Element;
					if (isLineColor)
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "w":
								shape.LineColor = Color.FromArgb(0xFF, 0, 0, 0);
								shape.LineWidth = ToInteger(reader.Value);
								break;
							case "cmpd":
								shape.DrawingShape.LineStyle = GetShapeLineStyle(reader.Value);
								break;
							}
						}

					continue;
				}

				switch (reader.NodeType)
				{
				case XmlNodeType.Element:

					innerName = GetName(reader, "a", "a14", "w", "wp", "wps", "wne");
					switch (innerName)
					{
					case "avLst":
						continue;
					case "cNvPr":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "id":
								shape.Id = ToInteger(reader.Value);
								break;
							case "name":
								shapeName = reader.Value;
								break;
							}
						}

						break;
					case "cNvSpPr":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							if (innerName == "txBox")
								isTxbx = ToInteger(reader.Value) == 1;
						}

						break;
					case "spLocks":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
						}

						break;
					case "spPr":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
						}

						break;
					case "xfrm":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
						}

						break;
					case "off":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "x":
								// Offsets and extents here are divided by 12700, so x 127000 gives
								// Left 10. cx is added to Left, so off must come before ext.
								shape.Left = ToInteger(reader.Value) / 12700f;
								break;
							case "y":
								shape.Top = ToInteger(reader.Value) / 12700f;
								break;
							}
						}

						break;
					case "ext":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "cx":
								shape.Right = shape.Left + ToInteger(reader.Value) / 12700f;
								break;
							case "cy":
								shape.Bottom = shape.Top + ToInteger(reader.Value) / 12700f;
								break;
							}
						}

						break;
					case "gd":
						var key = string.Empty;
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "name":
								key = reader.Value;
								break;
							case "fmla":
								if (!string.IsNullOrEmpty(key) && !dict.ContainsKey(key))
									dict.Add(key, reader.Value);
								break;
							}
						}

						break;
					case "cxn":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "ang":
								break;
							}
						}

						break;
					case "pos":
						if (!isForm)
							break;
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "x":
								break;
							case "y":
								break;
							}
						}

						break;
					case "rect":
						if (!isForm)
							break;
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
						}

						break;

					case "path":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "w":
								ToInteger(reader.Value);
								break;
							case "h":
								ToInteger(reader.Value);
								break;
							}
						}

						break;

					case "moveTo":
						// Each path command reserves slots for its points: one for moveTo, lnTo
						// and close, three for cubicBezTo. pathIndex restarts so the next pt
						// elements fill the slots in order.
						path.Add(new PathItem() { Cmd = 0x4000, Pts = new Point[1] });
						pathIndex = 0;
						break;
					case "lnTo":
						path.Add(new PathItem() { Cmd = 0xac00, Pts = new Point[1] });
						pathIndex = 0;
						break;
					case "cubicBezTo":
						path.Add(new PathItem() { Cmd = 0xad00, Pts = new Point[3] });
						pathIndex = 0;
						break;
					case "close":
						path.Add(new PathItem() { Cmd = 0x6001, Pts = new Point[1] });
						pathIndex = 0;
						break;
					case "pt":
						var x = 0;
						var y = 0;
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "x":
								x = ToInteger(reader.Value);
								break;
							case "y":
								y = ToInteger(reader.Value);
								break;
							}
						}

						// Points count only inside pathLst and fill the free slots of the last
						// command; points beyond those slots are dropped.
						if (isShape && path.Count > 0)
						{
							var item = path[path.Count - 1];
							if (item.Pts.Length > 0 && pathIndex < item.Pts.Length)
							{
								item.Pts[pathIndex] = new Point(x, y);
								pathIndex++;
							}
						}

						break;
					case "srgbClr":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							if (innerName == "val")
							{
								if (isLineColor)
									shape.LineColor = ToRgbColor(reader.Value, 255);
								else
									shape.FillColor = ToRgbColor(reader.Value, 255);
							}
						}

						break;

					case "schemeClr":
						// ReadSchemaColor resolves the name against the document's default colour
						// scheme, not the theme colours in _clrSchema.
						var color = this.ReadSchemaColor(reader);
						if (isLineColor)
							shape.LineColor = color;
						else
						shape.FillColor = color;
						break;
					case "hiddenLine":
						this.ReadIgnored(reader);
						break;
					case "miter":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
						}

						break;
					case "bodyPr":
						isTextBoxRect = true;
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							switch (innerName)
							{
							case "rot":
								shape.Rotation = (float) ToDouble(reader.Value);
								break;
							case "vert":
								var dir = reader.Value;
								switch (dir)
								{
								case "horz":
									shape.TextFlow = RtfTextFlow.LeftToRigth;
									break;
								case "eaVert":
									shape.TextFlow = RtfTextFlow.TopToBottom;
									break;
								case "vert270":
									shape.TextFlow = RtfTextFlow.BottomToTop;
									break;
								}

								break;
							case "wrap":
								shape.IsWrapText = reader.Value.Equals("square");
								break;
							case "lIns":
								// Text insets are divided by 20 with integer division, so 91440
								// gives 4572.
								shape.TextLeft = ToInteger(reader.Value)/20;
								break;
							case "tIns":
								shape.TextTop = ToInteger(reader.Value)/20;
								break;
							case "rIns":
								shape.TextRight = ToInteger(reader.Value)/20;
								break;
							case "bIns":
								shape.TextBottom = ToInteger(reader.Value)/20;
								break;
							case "anchor":
								shape.IsUseShapeAnchor = reader.Value.Equals("ctr");
								break;

							case "anchorCtr":
								break;

							case "upright":
								break;
							}
						}
						break;

					// Autofit settings count only after a bodyPr has been seen.
					case "spAutoFit":
						if (isTextBoxRect)
							shape.IsFitShapeToText = true;
						break;
					case "noAutofit":
						if (isTextBoxRect)
							shape.IsFitShapeToText = false;
						break;

					case "prstTxWarp":
						if (isTextBoxRect)
							while (reader.MoveToNextAttribute())
							{
								innerName = reader.Name;
								if (innerName == "prst")
								{
									if (reader.Value.Equals("textNoShape"))
										shape.IsWrapText = false;
								}
							}
						break;

					case "p":
						if (!isTextBox)
							break;
						var textBox = shape.DrawingShape as TextBoxShape;
						if (textBox == null)
							break;
						var para = ReadParagraph(reader, shape) as RtfParagraph;
						if (para == null)
							break;
						textBox.Content.Add(para);
						break;

					case "pic":
						shape.Picture = ReadShapePicture(reader, shape);
						break;

					case "prstGeom":
						while (reader.MoveToNextAttribute())
						{
							innerName = reader.Name;
							if (innerName == "prst")
							{
								var val = reader.Value;
							}
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					if (reader.Depth <= depth)
					{
						if (path.Count > 0)
						{
							// Each command writes its code; a close writes the previous command's
							// code first and then its own. lnTo follows its code with the count 1,
							// and cubicBezTo with 8193. Points go to the vertices, and a final
							// 0x8000 ends the list. moveTo, lnTo, lnTo, close gives 0x4000,
							// 0xac00, 1, 0xac00, 1, 0xac00, 0x6001, 0x8000 with three vertices.
							var lastCmd = 0;
							var info = new List<int>();
							var verticies = new List<Point>();

							foreach (var item in path)
							{
								info.Add(item.Cmd == 24577 ? lastCmd : item.Cmd);
								if (item.Pts.Length > 0)
								{
									switch (item.Cmd)
									{
									case 24577:
										break;
									case 16384:
										verticies.AddRange(item.Pts);
										break;
									case 44032:
										info.Add(item.Pts.Length);
										verticies.AddRange(item.Pts);
										break;
									case 44288:
										info.Add(8193);
										verticies.AddRange(item.Pts);
										break;
									}
								}

								if (item.Cmd == 24577)
									info.Add(item.Cmd);

								lastCmd = item.Cmd;
							}

							info.Add(0x008000);

							var index = verticies.Count;
							shape.SegmentInfo = info.ToArray();
							shape.Verticies = new int[index, 2];
							for (var i = 0; i < index; i++)
							{
								shape.Verticies[i, 0] = verticies[i].X;
								shape.Verticies[i, 1] = verticies[i].Y;
							}
						}

						return shape;
					}

					break;
				}
			}

			DocxTest(false);
			return null;
		}

		/// <summary>
		/// Reads a pic:pic element into an RtfPicture for shape. The blip's r:embed id names the
		/// image. An a:ext with cx and cy gives the size, divided by 12600, and also sets the
		/// shape's size while that is not positive. off sets the shape's position. At the end tag
		/// the image is loaded and the shape becomes a picture frame, or null is returned when
		/// there is no embed id.
		/// </summary>
		private RtfPicture ReadShapePicture(XmlReader reader, RtfShape shape)
		{
			int depth = reader.Depth;
			bool isStretch = false;
			bool isNonVisualPictureProperies = false;
			bool isBlipFill = false;
			var name = string.Empty;
			var guid = Guid.Empty;
			var rid = string.Empty;
			var width = 0.0;
			var height = 0.0;
			while (reader.Read())
			{
				// blipFill and stretch are tracked as flags, and the container elements listed
				// here continue at once so only their children are handled.
				string outerName = GetName(reader, "a", "pic");
				switch (outerName)
				{
				case "nvPicPr":
					continue;
				case "blipFill":
					isBlipFill = reader.NodeType == XmlNodeType.Element;
					continue;
				case "extLst":
					continue;
				case "avLst":
					continue;
				case "stretch":
					isStretch = isBlipFill && reader.NodeType == XmlNodeType.Element;
					continue;
				case "spPr":
					continue;
				case "xfrm":
					continue;
				}

				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					outerName = GetName(reader, "w", "a", "a14", "pic");
					switch (outerName)
					{
					case "cNvPr":
						while (reader.MoveToNextAttribute())
						{
							outerName = reader.Name;
							switch (outerName)
							{
							case "id":
								ToInteger(reader.Value);
								break;
							case "name":
								name = reader.Value;
								break;
							}
						}

						break;
					case "picLocks":
						while (reader.MoveToNextAttribute())
						{
							outerName = reader.Name;
						}

						break;
					case "blip":
						isNonVisualPictureProperies = true;
						while (reader.MoveToNextAttribute())
						{
							outerName = GetName(reader, "r");
							if (outerName == "embed")
								rid = reader.Value;
						}

						break;
					case "ext":
						while (reader.MoveToNextAttribute())
						{
							outerName = GetName(reader, "a");
							switch (outerName)
							{
							case "uri":
								// An ext with a uri attribute must hold a GUID, or new Guid throws
								// FormatException.
								guid = new Guid(reader.Value);
								break;
							case "cx":
								width = ToDouble(reader.Value)/12600;
								if (shape.Width <= 0)
									shape.Width = (float)width;
								break;
							case "cy":
								height = ToDouble(reader.Value)/12600;
								if (shape.Height <= 0)
									shape.Height = (float)height;
								break;
							}
						}
						break;
					case "useLocalDpi":
						while (reader.MoveToNextAttribute())
						{
							outerName = reader.Name;
							if (outerName == "val")
								ToInteger(reader.Value);
						}

						break;
					case "off":
						while (reader.MoveToNextAttribute())
						{
							outerName = reader.Name;
							switch (outerName)
							{
							case "x":
								shape.Left = ToInteger(reader.Value)/12700f;
								break;
							case "y":
								shape.Top = ToInteger(reader.Value)/12700f;
								break;
							}
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					if (reader.Depth <= depth)
					{
						if (!string.IsNullOrEmpty(rid))
						{
							var image = LoadImage(rid);
							var pic = new RtfPicture(shape, image)
							{
								Width = (float)width,
								Height = (float)height,
								Title = name
							};
							shape.ShapeType = ShapeType.PictureFrame;
							return pic;
						}

						return null;
					}

					break;
				}
			}

			DocxTest(false);
			return null;
		}

		/// <summary>
		/// Reads the side elements of a tblBorders, tcBorders or pgBorders element into bo until
		/// the end tag with the same qualified name. Returns true at that tag and false if the
		/// input runs out. sz and space are divided by 8, so sz 12 gives 1.5. auto colours become
		/// opaque black. A none or unknown style becomes Undefined with width −1, and a later sz
		/// attribute overwrites that width.
		/// </summary>
		private bool ReadBorder(XmlReader reader, RtfBorderObject bo)
		{
			string outerName = reader.Name;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (GetName(reader))
					{
					case "top":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "val":
								bo.TopBorderStyle = GetBorderStyle(reader.Value);
								if (bo.TopBorderStyle == RtfBorderStyle.Undefined)
									bo.TopBorderWidth = -1;
								break;
							case "sz":
								bo.TopBorderWidth = (float) ToDouble(reader.Value)/8f;
								break;
							case "space":
								bo.TopSpace = (float) ToDouble(reader.Value)/8f;
								break;
							case "color":
								bo.TopBorderColor = reader.Value.Equals("auto")
									? Color.FromArgb(0xFF, 0, 0, 0)
									: ToRgbColor(reader.Value, 255);
								break;
							}
						}

						break;
					case "bottom":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "val":
								bo.BottomBorderStyle = GetBorderStyle(reader.Value);
								if (bo.BottomBorderStyle == RtfBorderStyle.Undefined)
									bo.BottomBorderWidth = -1;
								break;
							case "sz":
								bo.BottomBorderWidth = (float) ToDouble(reader.Value)/8f;
								break;
							case "space":
								bo.BottomSpace = (float) ToDouble(reader.Value)/8f;
								break;
							case "color":
								bo.BottomBorderColor = reader.Value.Equals("auto")
									? Color.FromArgb(0xFF, 0, 0, 0)
									: ToRgbColor(reader.Value, 255);
								break;
							}
						}

						break;
					case "left":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "val":
								bo.LeftBorderStyle = GetBorderStyle(reader.Value);
								if (bo.LeftBorderStyle == RtfBorderStyle.Undefined)
									bo.LeftBorderWidth = -1;
								break;
							case "sz":
								bo.LeftBorderWidth = (float) ToDouble(reader.Value)/8f;
								break;
							case "space":
								bo.LeftSpace = (float) ToDouble(reader.Value)/8f;
								break;
							case "color":
								bo.LeftBorderColor = reader.Value.Equals("auto")
									? Color.FromArgb(0xFF, 0, 0, 0)
									: ToRgbColor(reader.Value, 255);
								break;
							}
						}

						break;
					case "right":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "val":
								bo.RightBorderStyle = GetBorderStyle(reader.Value);
								if (bo.RightBorderStyle == RtfBorderStyle.Undefined)
									bo.RightBorderWidth = -1;
								break;
							case "sz":
								bo.RightBorderWidth = (float) ToDouble(reader.Value)/8f;
								break;
							case "space":
								bo.RightSpace = (float) ToDouble(reader.Value)/8f;
								break;
							case "color":
								bo.RightBorderColor = reader.Value.Equals("auto")
									? Color.FromArgb(0xFF, 0, 0, 0)
									: ToRgbColor(reader.Value, 255);
								break;
							}
						}

						break;
					case "insideH":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "val":
								bo.HorizontalGridStyle = GetBorderStyle(reader.Value);
								break;
							case "sz":
								bo.HorizontalGridWidth = (float) ToDouble(reader.Value)/8f;
								break;
							case "color":
								bo.HorizontalGridColor = reader.Value.Equals("auto")
									? Color.FromArgb(0xFF, 0, 0, 0)
									: ToRgbColor(reader.Value, 255);
								break;
							}
						}

						break;
					case "insideV":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "val":
								bo.VerticalGridStyle = GetBorderStyle(reader.Value);
								break;
							case "sz":
								bo.VerticalGridWidth = (float) ToDouble(reader.Value)/8f;
								break;
							case "color":
								bo.VerticalGridColor = reader.Value.Equals("auto")
									? Color.FromArgb(0xFF, 0, 0, 0)
									: ToRgbColor(reader.Value, 255);
								break;
							}
						}

						break;
					case "tr2bl":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "val":
								((RtfDiagonalObject) bo).ForwardDiagonalStyle = GetBorderStyle(reader.Value);
								break;
							case "sz":
								((RtfDiagonalObject) bo).ForwardDiagonalWidth = (float) ToDouble(reader.Value)/8f;
								break;
							case "color":
								((RtfDiagonalObject) bo).ForwardDiagonalColor = reader.Value.Equals("auto")
									? Color.FromArgb(0xFF, 0, 0, 0)
									: ToRgbColor(reader.Value, 255);
								break;
							}
						}

						break;
					case "tl2br":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "val":
								((RtfDiagonalObject) bo).BackwardDiagonalStyle = GetBorderStyle(reader.Value);
								break;
							case "sz":
								((RtfDiagonalObject) bo).BackwardDiagonalWidth = (float) ToDouble(reader.Value)/8f;
								break;
							case "color":
								((RtfDiagonalObject) bo).BackwardDiagonalColor = reader.Value.Equals("auto")
									? Color.FromArgb(0xFF, 0, 0, 0)
									: ToRgbColor(reader.Value, 255);
								break;
							}
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					if (reader.Name.Equals(outerName))
					{
						return true;
					}

					break;
				}
			}

			return false;
		}

		/// <summary>
		/// Reads the top, bottom, left and right margins of a tblCellMar or tcMar element into the
		/// cell's padding until the end tag with the same name. w is in twentieths of a point, so
		/// 108 gives 5.4; type auto sets that side to 0 when it comes after w.
		/// </summary>
		private bool ReadCellMargins(XmlReader reader, RtfCell cell)
		{
			string outerName = reader.Name;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (GetName(reader))
					{
					case "top":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "w":
								cell.TopPadding = ToCoordinate(reader.Value);
								break;
							case "type":
								if (reader.Value.Equals("auto"))
									cell.TopPadding = 0;
								break;
							}
						}

						break;
					case "bottom":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "w":
								cell.BottomPadding = ToCoordinate(reader.Value);
								break;
							case "type":
								if (reader.Value.Equals("auto"))
									cell.BottomPadding = 0;
								break;
							}
						}

						break;
					case "left":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "w":
								cell.LeftPadding = ToCoordinate(reader.Value);
								break;
							case "type":
								if (reader.Value.Equals("auto"))
									cell.LeftPadding = 0;
								break;
							}
						}

						break;
					case "right":
						while (reader.MoveToNextAttribute())
						{
							switch (GetName(reader))
							{
							case "w":
								cell.RightPadding = ToCoordinate(reader.Value);
								break;
							case "type":
								if (reader.Value.Equals("auto"))
									cell.RightPadding = 0;
								break;
							}
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					if (reader.Name.Equals(outerName))
					{
						return true;
					}

					break;
				}
			}

			return false;
		}

		/// <summary>
		/// Reads a schemeClr element. Its val chooses an index in the document's default colour
		/// scheme, and in a non-empty element the shade and lumMod children adjust the colour. The
		/// adjustment is lumMod / 100000 minus shade / 100000, so lumMod 75000 alone gives 0.75. A
		/// non-zero adjustment is passed to ElbeLioDocument.GetTintColor.
		/// </summary>
		private Color ReadSchemaColor(XmlReader reader)
		{
			var depth = reader.Depth;
			var result = Color.FromArgb(0, 0, 0, 0);
			var colorName = string.Empty;
			int lumMod = 0;
			int satMod = 0;
			double tint = 0;
			while (reader.MoveToNextAttribute())
			{
				var name = reader.Name;
				if (name == "val")
					colorName = reader.Value.Trim();
			}

			var index = ElbeLioDocument.GetColorIndex(colorName);

			// The attribute loop left the reader on an attribute. MoveToElement returns to the
			// element so IsEmptyElement describes it.
			reader.MoveToElement();
			if (reader.IsEmptyElement)
				return ElbeLioDocument.DefaultColorSchema[index];

			do
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					switch (GetName(reader, "a"))
					{
					case "shade":
						while (reader.MoveToNextAttribute())
						{
							var name = reader.Name;
							if (name == "val")
								satMod = ToInteger(reader.Value);
						}

						break;
					case "lumMod":
						while (reader.MoveToNextAttribute())
						{
							var name = reader.Name;
							if (name == "val")
								lumMod = ToInteger(reader.Value);
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					if (reader.Depth <= depth)
					{
						var baseColor = ElbeLioDocument.DefaultColorSchema[index];
						tint = lumMod/100000.0;
						tint -= satMod/100000.0;
						if (tint != 0)
							baseColor = ElbeLioDocument.GetTintColor(baseColor, tint);
						return baseColor;
					}

					break;
				}
			} while (reader.Read());

			// Reached only when the input ends inside the element, and gives transparent white.
			return Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
		}

		/// <summary>
		/// Reads the colour under a DrawingML colour slot until the slot's end tag. A schemeClr
		/// naming an entry already in _clrSchema wins, with any tint, in hundred-thousandths,
		/// applied by ToTintColor. Otherwise a six-digit srgbClr val or sysClr lastClr is used with
		/// the alpha read, and anything else gives Color.Transparent. srgbClr FF8000 with no alpha
		/// gives opaque (255, 128, 0).
		/// </summary>
		private Color ReadDrawingColor(XmlReader reader)
		{
			int alpha = 0xFF;
			string outerName = reader.Name;
			var result = Color.Empty;
			var sysColor = string.Empty;
			var tint = 0.0;
			while (reader.Read())
			{
				switch (reader.NodeType)
				{
				case XmlNodeType.Element:
					var name = GetName(reader, "a");
					switch (name)
					{
					case "sysClr":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							if (name == "lastClr")
								sysColor = reader.Value;
						}

						break;
					case "srgbClr":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							if (name == "val")
								sysColor = reader.Value;
						}

						break;
					case "alpha":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							if (name == "val")
								alpha = ToInteger(reader.Value);
						}

						break;
					case "tint":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							if (name == "val")
								tint = ToDouble(reader.Value)/100000;
						}

						break;
					case "schemeClr":
						while (reader.MoveToNextAttribute())
						{
							name = reader.Name;
							if (name == "val" && _clrSchema.ContainsKey(reader.Value))
								result = _clrSchema[reader.Value];
						}

						break;
					}

					break;

				case XmlNodeType.EndElement:
					if (reader.Name.Equals(outerName))
					{
						if (!RtfColor.IsEmpty(result))
						{
							if (tint != 0)
								return ToTintColor(result, tint);
							return result;
						}

						if (sysColor != string.Empty && sysColor.Length == 6)
							return ToRgbColor(sysColor, alpha);
						return Color.Transparent;
					}

					break;
				}
			}

			return Color.Transparent;
		}
		#region static

		/// <summary>
		/// Throws FormatException when condition is false. The readers use it for structural checks
		/// and to report conversion failures they catch.
		/// </summary>
		private static void DocxTest(bool condition)
		{
			if (!condition)
				throw new FormatException("Incorrect format of Word Open XML file (*.docx).");
		}

		/// <summary>
		/// Removes the w prefix, the one the WordprocessingML readers match against.
		/// </summary>
		internal static string GetName(XmlReader reader)
		{
			return GetName(reader, "w");
		}

		/// <summary>
		/// Returns the name with its prefix and colon removed when reader.Prefix is one of those
		/// given, for elements and attributes alike. Names with any other prefix keep it, so
		/// "a:off" stays "a:off" unless "a" is listed.
		/// </summary>
		internal static string GetName(XmlReader reader, params string[] prefixs)
		{
			var name = reader.Name;
			for (var i = 0; i < prefixs.Length; i++)
			{
				if (reader.Prefix == prefixs[i])
				{
					name = name.Substring(prefixs[i].Length + 1);
				}
			}

			return name;
		}

		/// <summary>
		/// Turns each %n placeholder into the single character whose code is n − 1 and copies
		/// everything else. "%1." becomes the character with code 0 followed by a dot, and "%10"
		/// gives code 9; a % with no digits after it is kept.
		/// </summary>
		private static string GetListText(string text)
		{
			var result = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '%')
				{
					var buffer = new StringBuilder();
					while (i + 1 < text.Length && char.IsDigit(text[i + 1]))
					{
						i++;
						buffer.Append(text[i]);
					}

					if (buffer.Length > 0)
					{
						result.Append((char) (int.Parse(buffer.ToString()) - 1));
						continue;
					}
				}

				result.Append(text[i]);
			}

			return result.ToString();
		}

		/// <summary>
		/// Maps a trimmed, lower-cased numFmt value to a list type. The roman formats map to the
		/// letter types, two further formats map to Bullet, and anything unknown maps to None.
		/// </summary>
		private static RtfListType GetListType(string format)
		{
			switch (format.Trim().ToLower())
			{
			case "decimal":
				return RtfListType.ArabicNumeral;
			case "bullet":
				return RtfListType.Bullet;
			case "lowerroman":
			case "lowerletter":
				return RtfListType.LowerLetter;
			case "upperroman":
			case "upperletter":
				return RtfListType.UpperLetter;
			case "none":
				return RtfListType.None;
			case "aiueofullwidth":
			case "decimalenclosedcircle":
				return RtfListType.Bullet;
			default:
				return RtfListType.None;
			}
		}

		/// <summary>
		/// Maps a compound line value to a line style; unknown values give Simple.
		/// </summary>
		private static ShapeLineStyle GetShapeLineStyle(string textLineStyle)
		{
			switch (textLineStyle)
			{
			case "sng":
				return ShapeLineStyle.Simple;
			case "dbl":
				return ShapeLineStyle.Double;
			case "thickThin":
				return ShapeLineStyle.ThickThin;
			case "thinThick":
				return ShapeLineStyle.ThinThick;
			case "tri":
				return ShapeLineStyle.Triple;
			}

			return ShapeLineStyle.Simple;
		}

		/// <summary>
		/// Maps a dash preset name to a dash style; unknown values give Solid.
		/// </summary>
		private static ShapeDashedLineStyle GetShapeDashedLineStyle(string textLineStyle)
		{
			switch (textLineStyle)
			{
			case "solid":
				return ShapeDashedLineStyle.Solid;
			case "sysDash":
				return ShapeDashedLineStyle.Dash;
			case "sysDot":
				return ShapeDashedLineStyle.Dot;
			case "sysDashDot":
				return ShapeDashedLineStyle.DashDot;
			case "sysDashDotDot":
				return ShapeDashedLineStyle.DashDotDot;
			case "dot":
				return ShapeDashedLineStyle.SquareDot;
			case "dash":
				return ShapeDashedLineStyle.ShortDash;
			case "lgDash":
				return ShapeDashedLineStyle.LongDash;
			case "dashDot":
				return ShapeDashedLineStyle.ShortDashDot;
			case "lgDashDot":
				return ShapeDashedLineStyle.LongDashDot;
			case "lgDashDotDot":
				return ShapeDashedLineStyle.LongDashDotDot;
			}

			return ShapeDashedLineStyle.Solid;
		}

		/// <summary>
		/// Maps a wrap type name; anything not listed gives Default.
		/// </summary>
		private static ShapeWrapType GetWrapType(string wrapType)
		{
			switch (wrapType)
			{
			case "around":
				return ShapeWrapType.Around;
			case "through":
				return ShapeWrapType.Through;
			case "tight":
				return ShapeWrapType.Tight;
			}

			return ShapeWrapType.Default;
		}

		/// <summary>
		/// Compares without case. justify and both give Justify, while auto, none and unknown
		/// values give Undefined.
		/// </summary>
		private static RtfHorizontalAlignment GetAlignment(string alignment)
		{
			switch (alignment.ToLower())
			{
			case "auto":
			case "none":
				return RtfHorizontalAlignment.Undefined;
			case "left":
				return RtfHorizontalAlignment.Left;
			case "right":
				return RtfHorizontalAlignment.Right;
			case "center":
				return RtfHorizontalAlignment.Center;
			case "justify":
			case "both":
				return RtfHorizontalAlignment.Justify;
			}

			return RtfHorizontalAlignment.Undefined;
		}

		/// <summary>
		/// Returns a ContentAlignment with its horizontal part from align and, for the combinations
		/// listed, the row of exist. Center with MiddleRight gives MiddleCenter, and Right with
		/// BottomLeft gives BottomRight. Any other exist gives the top row, and Undefined or
		/// Justify give TopLeft.
		/// </summary>
		private static ContentAlignment SetAlingment(ContentAlignment exist, RtfHorizontalAlignment align)
		{
			switch (align)
			{
			case RtfHorizontalAlignment.Left:
			{
				switch (exist)
				{
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					return ContentAlignment.MiddleLeft;
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					return ContentAlignment.BottomLeft;
				}

				return ContentAlignment.TopLeft;
			}
			case RtfHorizontalAlignment.Center:
			{
				switch (exist)
				{
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleRight:
					return ContentAlignment.MiddleCenter;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomRight:
					return ContentAlignment.BottomCenter;
				}

				return ContentAlignment.TopCenter;
			}
			case RtfHorizontalAlignment.Right:
			{
				switch (exist)
				{
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
					return ContentAlignment.MiddleRight;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
					return ContentAlignment.BottomRight;
				}

				return ContentAlignment.TopRight;
			}
			}

			return ContentAlignment.TopLeft;
		}

		/// <summary>
		/// Lower-cases the value and maps it to an underline style; unmatched values give None.
		/// </summary>
		private static RtfUnderlineStyle GetUnderline(string underline)
		{
			switch (underline.ToLower())
			{
			case "none":
				return RtfUnderlineStyle.None;
			case "single":
				return RtfUnderlineStyle.Single;
			case "words":
				return RtfUnderlineStyle.ByWord;
			case "double":
				return RtfUnderlineStyle.Double;
			case "dotted":
				return RtfUnderlineStyle.Dotted;
			case "hidden":
				return RtfUnderlineStyle.Hidden;
			case "thick":
				return RtfUnderlineStyle.Thick;
			case "dash":
				return RtfUnderlineStyle.Dash;
			case "dashedHeavy":
				return RtfUnderlineStyle.DashedHeavy;
			case "dashLong":
				return RtfUnderlineStyle.DashLong;
			case "dashLongHeavy":
				return RtfUnderlineStyle.DashLongHeavy;
			case "dot":
				return RtfUnderlineStyle.Dotted;
			case "dotDash":
				return RtfUnderlineStyle.DotDash;
			case "dashDotHeavy":
				return RtfUnderlineStyle.DotDashHeavy;
			case "dotDotDash":
				return RtfUnderlineStyle.DotDotDash;
			case "dashDotDotHeavy":
				return RtfUnderlineStyle.DotDotDashHeavy;
			case "wave":
				return RtfUnderlineStyle.Wave;
			case "wavyDouble":
				return RtfUnderlineStyle.WavyDouble;
			case "wavyHeavy":
				return RtfUnderlineStyle.WavyHeavy;
			}

			return RtfUnderlineStyle.None;
		}

		/// <summary>
		/// Maps a border style name, comparing case-sensitively. none and unknown names give
		/// Undefined, on which ReadBorder also sets the width to −1.
		/// </summary>
		private static RtfBorderStyle GetBorderStyle(string borderStyle)
		{
			switch (borderStyle)
			{
			case "none":
				return RtfBorderStyle.Undefined;
			case "single":
				return RtfBorderStyle.Single;
			case "doubleThick":
				return RtfBorderStyle.DoubleThick;
			case "shadowed":
				return RtfBorderStyle.Shadowed;
			case "dotted":
				return RtfBorderStyle.Dotted;
			case "dashed":
				return RtfBorderStyle.Dashed;
			case "dashSmallGap":
				return RtfBorderStyle.DashSmall;
			case "hairline":
				return RtfBorderStyle.Hairline;
			case "triple":
				return RtfBorderStyle.Triple;
			case "double":
				return RtfBorderStyle.Double;
			case "dotDash":
				return RtfBorderStyle.DotDash;
			case "dotDotDash":
				return RtfBorderStyle.DotDotDash;
			case "thickThinSmallGap":
				return RtfBorderStyle.ThickThin;
			case "thinThickSmallGap":
				return RtfBorderStyle.ThinThick;
			case "thinThickThinSmallGap":
				return RtfBorderStyle.ThinThickThin;
			case "thickThinMediumGap":
				return RtfBorderStyle.ThickThinMedium;
			case "thinThickMediumGap":
				return RtfBorderStyle.ThinThickMedium;
			case "thinThickThinMediumGap":
				return RtfBorderStyle.ThinThickThinMedium;
			case "thickThinLargeGap":
				return RtfBorderStyle.ThickThinLarge;
			case "thinThickLargeGap":
				return RtfBorderStyle.ThinThickLarge;
			case "thinThickThinLargeGap":
				return RtfBorderStyle.ThinThickThinLarge;
			case "wavy":
				return RtfBorderStyle.Wavy;
			case "doubleWave":
				return RtfBorderStyle.DoubleWavy;
			case "dashDotStroked":
				return RtfBorderStyle.DashDotStroked;
			case "threeDEmboss":
				return RtfBorderStyle.Emboss;
			case "threeDEngrave":
				return RtfBorderStyle.Engrave;
			}

			return RtfBorderStyle.Undefined;
		}

		/// <summary>
		/// Maps a shading pattern name to a pattern type. pctNN names map to that percentage, and
		/// pct2, pct7, pct12, pct17 and the like map to the 2.5, 7.5, 12.5 and 17.5 steps. Unknown
		/// names give Automatic.
		/// </summary>
		private static RtfPatternType GetPattern(string pattern)
		{
			switch (pattern)
			{
			case "solid":
				return RtfPatternType.Solid;
			case "horzStripe":
				return RtfPatternType.DarkHorizontal;
			case "vertStripe":
				return RtfPatternType.DarkVertical;
			case "reverseDiagStripe":
				return RtfPatternType.DarkForwardDiagonal;
			case "diagStripe":
				return RtfPatternType.DarkBackwardDiagonal;
			case "horzCross":
				return RtfPatternType.DarkCross;
			case "diagCross":
				return RtfPatternType.DarkDiagonalCross;
			case "thinHorzStripe":
				return RtfPatternType.Horizontal;
			case "thinVertStripe":
				return RtfPatternType.Vertical;
			case "thinReverseDiagStripe":
				return RtfPatternType.ForwardDiagonal;
			case "thinDiagStripe":
				return RtfPatternType.BackwardDiagonal;
			case "thinHorzCross":
				return RtfPatternType.Cross;
			case "thinDiagCross":
				return RtfPatternType.DiagonalCross;

			case "pct10":
				return RtfPatternType.Percent10;
			case "pct12":
				return RtfPatternType.Percent12_5;
			case "pct15":
				return RtfPatternType.Percent15;
			case "pct17":
				return RtfPatternType.Percent17_5;
			case "pct2":
				return RtfPatternType.Percent2_5;
			case "pct20":
				return RtfPatternType.Percent20;
			case "pct22":
				return RtfPatternType.Percent22_5;
			case "pct25":
				return RtfPatternType.Percent25;
			case "pct27":
				return RtfPatternType.Percent27_5;
			case "pct30":
				return RtfPatternType.Percent30;
			case "pct32":
				return RtfPatternType.Percent32_5;
			case "pct35":
				return RtfPatternType.Percent35;
			case "pct37":
				return RtfPatternType.Percent37_5;
			case "pct40":
				return RtfPatternType.Percent40;
			case "pct42":
				return RtfPatternType.Percent42_5;
			case "pct45":
				return RtfPatternType.Percent45;
			case "pct47":
				return RtfPatternType.Percent47_5;
			case "pct5":
				return RtfPatternType.Percent5;
			case "pct50":
				return RtfPatternType.Percent50;
			case "pct52":
				return RtfPatternType.Percent52_5;
			case "pct55":
				return RtfPatternType.Percent55;
			case "pct57":
				return RtfPatternType.Percent57_5;
			case "pct60":
				return RtfPatternType.Percent60;
			case "pct62":
				return RtfPatternType.Percent62_5;
			case "pct65":
				return RtfPatternType.Percent65;
			case "pct67":
				return RtfPatternType.Percent67_5;
			case "pct7":
				return RtfPatternType.Percent7_5;
			case "pct70":
				return RtfPatternType.Percent70;
			case "pct72":
				return RtfPatternType.Percent72_5;
			case "pct75":
				return RtfPatternType.Percent75;
			case "pct77":
				return RtfPatternType.Percent77_5;
			case "pct80":
				return RtfPatternType.Percent80;
			case "pct82":
				return RtfPatternType.Percent82_5;
			case "pct85":
				return RtfPatternType.Percent85;
			case "pct87":
				return RtfPatternType.Percent87_5;
			case "pct90":
				return RtfPatternType.Percent90;
			case "pct92":
				return RtfPatternType.Percent92_5;
			case "pct95":
				return RtfPatternType.Percent95;
			case "pct97":
				return RtfPatternType.Percent97_5;
			}

			// automatic
			return RtfPatternType.Automatic;
		}

		/// <summary>
		/// Parses with the "u" pattern after replacing T with a space, so the form
		/// yyyy-MM-ddTHH:mm:ssZ is accepted. Any other form, such as one with fractional seconds,
		/// makes DocxTest throw, so DateTime.Now is never returned.
		/// </summary>
		private static DateTime ToDateTimeFromUniversal(string value)
		{
			DateTime result = DateTime.Now;
			try
			{
				result = DateTime.ParseExact(value.Replace('T', ' ').Trim(), "u", CultureInfo.InvariantCulture);
			}
			catch
			{
				OpenXmlReader.DocxTest(false);
			}

			return result;
		}

		/// <summary>
		/// Converts a length to points by its unit suffix. pt is taken as is; in is × 72, pc × 12,
		/// mm × 72 / 25.4 and cm × 72 / 2.54; tw and bare numbers are / 20. So "1in", "2.54cm" and
		/// "1440" all give 72. tw and bare values must be whole numbers, or FormatException is
		/// thrown; null or empty gives 0.
		/// </summary>
		private static float ToCoordinate(string value)
		{
			if (string.IsNullOrEmpty(value))
				return 0;
			if (value.EndsWith("pt"))
				return (float) ToDouble(value.Substring(0, value.Length - 2).Trim());
			if (value.EndsWith("in"))
				return (float) (72*ToDouble(value.Substring(0, value.Length - 2).Trim()));
			if (value.EndsWith("pc"))
				return (float) (12*ToDouble(value.Substring(0, value.Length - 2).Trim()));
			if (value.EndsWith("mm"))
				return (float) (72*ToDouble(value.Substring(0, value.Length - 2).Trim())/25.4);
			if (value.EndsWith("cm"))
				return (float) (72*ToDouble(value.Substring(0, value.Length - 2).Trim())/2.54);
			if (value.EndsWith("tw"))
				return ToInteger(value.Substring(0, value.Length - 2).Trim())/20.0f;
			return ToInteger(value, 10)/20.0f;
		}

		/// <summary>
		/// Tries int.TryParse first, then falls back to Convert.ToInt32 in base 10, whose failure
		/// raises FormatException through DocxTest.
		/// </summary>
		private static int ToInteger(string value)
		{
			int result;
			if (int.TryParse(value, out result))
				return result;
			return ToInteger(value, 10);
		}

		/// <summary>
		/// Chooses the base by scanning the text. All digits, with an optional leading minus, means
		/// decimal, and any other character means hexadecimal. So "12" gives 12, "1A" gives 26 and
		/// "-3" gives −3.
		/// </summary>
		private static int ToInteger(string value, bool auto)
		{
			int fromBase = 10;
			for (int i = 0; i < value.Length; i++)
			{
				if (!char.IsDigit(value, i))
				{
					if (i == 0 && value[0] == '-')
						continue;
					fromBase = 16;
					break;
				}
			}

			return ToInteger(value, fromBase);
		}

		/// <summary>
		/// Converts in the given base. A failure raises FormatException through DocxTest, so the 0
		/// is never returned for bad input.
		/// </summary>
		private static int ToInteger(string value, int fromBase)
		{
			int result = 0;
			try
			{
				result = Convert.ToInt32(value, fromBase);
			}
			catch
			{
				DocxTest(false);
			}

			return result;
		}

		/// <summary>
		/// Parses with the invariant culture, so the decimal separator is always a dot; a failure
		/// raises FormatException.
		/// </summary>
		private static double ToDouble(string value)
		{
			double result = 0.0;
			try
			{
				result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			catch
			{
				DocxTest(false);
			}

			return result;
		}

		/// <summary>
		/// Returns a fixed colour for each theme index from 0 to 9, and opaque white for any other
		/// index.
		/// </summary>
		private static Color ToThemeColor(int theme)
		{
			switch (theme)
			{
			case 0:
				return Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
			case 1:
				return Color.FromArgb(0xFF, 0, 0, 0);
			case 2:
				return Color.FromArgb(0xFF, 238, 236, 225);
			case 3:
				return Color.FromArgb(0xFF, 31, 73, 125);
			case 4:
				return Color.FromArgb(0xFF, 79, 129, 189);
			case 5:
				return Color.FromArgb(0xFF, 192, 80, 77);
			case 6:
				return Color.FromArgb(0xFF, 155, 187, 89);
			case 7:
				return Color.FromArgb(0xFF, 128, 100, 162);
			case 8:
				return Color.FromArgb(0xFF, 75, 172, 198);
			case 9:
				return Color.FromArgb(0xFF, 247, 150, 70);
			}

			return Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
		}

		/// <summary>
		/// Maps a trimmed, lower-cased colour name to an opaque colour and accepts #RRGGBB through
		/// ToRgbColor. Anything else gives transparent white.
		/// </summary>
		private static Color ToNamedColor(string colorName)
		{
			switch (colorName.Trim().ToLower())
			{
			case "red":
				return Color.FromArgb(0xFF, 0xFF, 0, 0);
			case "green":
				return Color.FromArgb(0xFF, 0, 0xFF, 0);
			case "blue":
				return Color.FromArgb(0xFF, 0, 0, 0xFF);
			case "cian":
				return Color.FromArgb(0xFF, 0, 0xFF, 0xFF);
			case "yellow":
				return Color.FromArgb(0xFF, 0xFF, 0xFF, 0);
			case "magenta":
				return Color.FromArgb(0xFF, 0xFF, 0, 0xFF);
			case "white":
				return Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
			case "black":
				return Color.FromArgb(0xFF, 0, 0, 0);
			default:
				if (colorName.StartsWith("#"))
					return ToRgbColor(colorName.Substring(1), 255);
				break;
			}

			return Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
		}

		/// <summary>
		/// Accepts exactly six hex digits, two each for red, green and blue, and uses the given
		/// alpha; "FF8000" with 255 gives opaque (255, 128, 0). Any other length, such as "auto",
		/// gives transparent white, and non-hex digits raise FormatException.
		/// </summary>
		private static Color ToRgbColor(string colorValue, int alpha)
		{
			if (!string.IsNullOrEmpty(colorValue) && colorValue.Length == 6)
			{
				var r = ToInteger(colorValue.Substring(0, 2), 16);
				var g = ToInteger(colorValue.Substring(2, 2), 16);
				var b = ToInteger(colorValue.Substring(4, 2), 16);
				return Color.FromArgb((byte) alpha, (byte) r, (byte) g, (byte) b);
			}

			return Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
		}

		/// <summary>
		/// A positive tint blends toward white with f = 1 − tint, rounded to two places, so tint
		/// 0.4 turns red 100 into 100 × 0.6 + 255 × 0.4 = 162. A negative tint scales alpha and
		/// every channel by 1 + tint, so −0.25 takes alpha 255 to 191. Zero or NaN returns the
		/// colour unchanged.
		/// </summary>
		private static Color ToTintColor(Color baseColor, double tint)
		{
			if (tint == 0 || double.IsNaN(tint))
				return baseColor;
			byte a = baseColor.A;
			byte r = baseColor.R;
			byte g = baseColor.G;
			byte b = baseColor.B;
			if (tint > 0)
			{
				var f = Math.Round(1 - tint, 2);
				r = (byte) Math.Round(r*f + 255*(1 - f));
				g = (byte) Math.Round(g*f + 255*(1 - f));
				b = (byte) Math.Round(b*f + 255*(1 - f));
			}
			else
			{
				var f = Math.Round(1 + tint, 2);
				a = (byte) Math.Round(a*f);
				r = (byte) Math.Round(r*f);
				g = (byte) Math.Round(g*f);
				b = (byte) Math.Round(b*f);
			}

			return Color.FromArgb(a, r, g, b);
		}

		#endregion

		/// <summary>
		/// One DrawingML path command for ReadDrawingShape: its segment code and the point slots
		/// its pt children fill in order.
		/// </summary>
		private class PathItem
		{
			internal int Cmd;
			internal Point[] Pts;
		}
	}
}
