/*
 * Builds a WordprocessingML package as a zip archive from an ElbeLio document. WritePackage drives
 * the work: it writes each part as XML into a memory stream and adds that stream as a zip entry,
 * while recording the main part's relationship targets in ImageTargetsByPart. SaveImagePart adds
 * each image to word/media once per hash code and registers its extension in
 * contentTypesByExtension. Both collections grow while parts are written, so the per-part
 * relationship files and [Content_Types].xml are written last.
 */
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using C1.Zip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

internal partial class DocxBodyWriter
{
	internal const string WordMlNamespace = "http://schemas.microsoft.com/office/word";

	internal const string WordprocessingMainNamespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

	internal const string PackageRelationshipsNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";

	internal const string OfficeRelationshipsNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

	internal const string PictureNamespace = "http://schemas.openxmlformats.org/drawingml/2006/picture";

	internal const string ContentTypesNamespace = "http://schemas.openxmlformats.org/package/2006/content-types";

	internal const string DrawingMainNamespace = "http://schemas.openxmlformats.org/drawingml/2006/main";

	internal const string SpreadsheetDrawingNamespace = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";

	internal const string WordprocessingCanvasNamespace = "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas";

	internal const string MarkupCompatibilityNamespace = "http://schemas.openxmlformats.org/markup-compatibility/2006";

	internal const string ExtendedPropertiesNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";

	internal const string DocPropsVTypesNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes";

	internal const string CorePropertiesNamespace = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";

	internal const string SchemaLibraryNamespace = "http://schemas.openxmlformats.org/schemaLibrary/2006/main";

	internal const string DublinCoreElementsNamespace = "http://purl.org/dc/elements/1.1/";

	internal const string DublinCoreTermsNamespace = "http://purl.org/dc/terms/";

	internal const string DublinCoreTypeNamespace = "http://purl.org/dc/dcmitype/";

	internal const string XmlSchemaInstanceNamespace = "http://www.w3.org/2001/XMLSchema-instance";

	internal const string MathNamespace = "http://schemas.openxmlformats.org/officeDocument/2006/math";

	internal const string VmlNamespace = "urn:schemas-microsoft-com:vml";

	internal const string OfficeWordVmlNamespace = "urn:schemas-microsoft-com:office:word";

	internal const string OfficeVmlNamespace = "urn:schemas-microsoft-com:office:office";

	internal const string WordprocessingDrawingNamespace = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";

	internal const string WordprocessingDrawing2010Namespace = "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing";

	internal const string Wordml2018Namespace = "http://schemas.microsoft.com/office/word/2018/wordml";

	internal const string Wordml2012Namespace = "http://schemas.microsoft.com/office/word/2012/wordml";

	internal const string Wordml2010Namespace = "http://schemas.microsoft.com/office/word/2010/wordml";

	internal const string WordprocessingGroupNamespace = "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup";

	internal const string WordprocessingInkNamespace = "http://schemas.microsoft.com/office/word/2010/wordprocessingInk";

	internal const string WordmlNamespaceUri = "http://schemas.microsoft.com/office/word/2006/wordml";

	internal const string WordprocessingShapeNamespace = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape";

	/// <summary>
	/// Maps an image's hash code to its media target, so a second image with the same hash reuses
	/// the first zip entry instead of adding another.
	/// </summary>
	private Dictionary<int, string> imageIdsByHash;

	/// <summary>
	/// File extension to content type, written out as Default entries. It is seeded with rels and
	/// xml, and SaveImagePart adds one entry per new image extension.
	/// </summary>
	private Dictionary<string, string> contentTypesByExtension;

	/// <summary>
	/// Relationship targets for each part name, kept in insertion order. That order decides the rId
	/// numbers in WriteFolderRelationships, so appending targets in a different sequence renumbers
	/// them.
	/// </summary>
	private Dictionary<string, List<string>> ImageTargetsByPart;

	private List<string> bookmarkNames;

	private ElbeLioDocument document;

	private C1ZipFile zipFile;

	private string activeStyleName;

	/// <summary>
	/// Key into ImageTargetsByPart and the base of the part's relationship file name. The
	/// constructor sets it to "document", so the file becomes word/_rels/document.xml.rels.
	/// </summary>
	private string currentPartName;

	private bool pendingPageBreak;

	/// <summary>
	/// Numbers media files. It is incremented before use, so the first stored image is
	/// media/image1.&lt;ext&gt;.
	/// </summary>
	private int imageCounter;

	private int baseFileId;

	private Dictionary<ShapeKind, int> ShapeIdCounts = new Dictionary<ShapeKind, int>();

	public DocxBodyWriter(ElbeLioDocument wordDocument)
	{
		ImageTargetsByPart = new Dictionary<string, List<string>>();
		contentTypesByExtension = new Dictionary<string, string>();
		imageIdsByHash = new Dictionary<int, string>();
		bookmarkNames = new List<string>();
		contentTypesByExtension.Add("rels", "application/vnd.openxmlformats-package.relationships+xml");
		contentTypesByExtension.Add("xml", "application/xml");
		document = wordDocument;
		currentPartName = "document";
		// The list for the current part must exist before WritePackage and SaveImagePart append to
		// it; without it those indexer lookups throw KeyNotFoundException.
		ImageTargetsByPart.Add(currentPartName, new List<string>());
		baseFileId = 1025;
	}

	internal void SaveToFile(string fileName)
	{
		using (C1ZipFile zip = new C1ZipFile(fileName, true))
		{
			zip.CompressionLevel = CompressionLevelEnum.BestCompression;
			// The whole package is written inside the using block, so the archive is disposed only
			// after every entry has been added.
			WritePackage(zip);
		}
	}

	internal void WritePackage(C1ZipFile zip)
	{
		List<string> parts = new List<string>();
		// Kept in a field because SaveImagePart takes no zip argument but still has to add media
		// entries to the same archive.
		zipFile = zip;
		RtfListTable listTable;
		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				WritePackageRelationships(writer);
				// Flushing moves the writer's buffered XML into the stream before AddZipEntry
				// reads it; without this the entry could be truncated.
				writer.Flush();
				AddZipEntry(zip, stream, "_rels/.rels", 3);
			}
		}

		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				WriteExtendedProperties(writer);
				writer.Flush();
				AddZipEntry(zip, stream, "docProps/app.xml", 3);
			}
		}

		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				WriteCoreProperties(writer);
				writer.Flush();
				AddZipEntry(zip, stream, "docProps/core.xml", 3);
			}
		}

		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				WriteStyles(writer);
				writer.Flush();
				// Targets are appended in this order: styles, settings, webSettings, then
				// fontTable, numbering (when present) and theme. For the "document" part the first
				// three get rId3, rId2 and rId1.
				ImageTargetsByPart[currentPartName].Add("styles.xml");
				AddZipEntry(zip, stream, "word/styles.xml", 3);
			}
		}

		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				WriteSettings(writer);
				writer.Flush();
				ImageTargetsByPart[currentPartName].Add("settings.xml");
				AddZipEntry(zip, stream, "word/settings.xml", 3);
			}
		}

		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				WriteWebSettings(writer);
				writer.Flush();
				ImageTargetsByPart[currentPartName].Add("webSettings.xml");
				AddZipEntry(zip, stream, "word/webSettings.xml", 3);
			}
		}

		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				t(writer);
				writer.Flush();
				AddZipEntry(zip, stream, "word/document.xml", 3);
			}
		}

		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				o(writer);
				writer.Flush();
				ImageTargetsByPart[currentPartName].Add("fontTable.xml");
				AddZipEntry(zip, stream, "word/fontTable.xml", 3);
			}
		}

		listTable = document.a_.d;
		// The numbering part and its relationship are added only when the list table is non-null,
		// so a document without one gets neither.
		if (listTable != null)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream))
				{
					q(writer, listTable);
					writer.Flush();
					ImageTargetsByPart[currentPartName].Add("numbering.xml");
					AddZipEntry(zip, stream, "word/numbering.xml", 3);
				}
			}
		}

		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				WriteTheme(writer);
				writer.Flush();
				ImageTargetsByPart[currentPartName].Add("theme/theme1.xml");
				AddZipEntry(zip, stream, "word/theme/theme1.xml", 3);
			}
		}

		// Runs after every part is written, so each target list is complete. A part whose list is
		// empty gets no relationship file at all.
		foreach (string partName in ImageTargetsByPart.Keys)
		{
			if (ImageTargetsByPart[partName].Count != 0)
			{
				using (MemoryStream stream = new MemoryStream())
				{
					using (XmlWriter writer = XmlWriter.Create(stream))
					{
						WriteFolderRelationships(writer, partName);
						writer.Flush();
						// For the part name "document" this yields word/_rels/document.xml.rels.
						AddZipEntry(zip, stream, string.Format("word/_rels/{0}.xml.rels", partName), 3);
					}
				}
			}
		}

		// Written last because it reads contentTypesByExtension and the current part's targets,
		// and both may have grown while earlier parts were written.
		using (MemoryStream stream = new MemoryStream())
		{
			using (XmlWriter writer = XmlWriter.Create(stream))
			{
				WriteContentTypes(writer, parts.ToArray());
				writer.Flush();
				AddZipEntry(zip, stream, "[Content_Types].xml", 3);
			}
		}
	}

	private void WritePackageRelationships(XmlWriter writer)
	{
		// Passing true emits standalone="yes" in the XML declaration, and the raw newline places
		// the root element on its own line.
		writer.WriteStartDocument(true);
		writer.WriteRaw(Environment.NewLine);
		writer.WriteStartElement(string.Empty, "Relationships", PackageRelationshipsNamespace);
		// Declares the default namespace explicitly on the root, matching the namespace the
		// element was opened with.
		writer.WriteAttributeString("xmlns", PackageRelationshipsNamespace);
		string[,] relationships = new string[,]
		{
			{ "docProps/app.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties" },
			{ "docProps/core.xml", "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties" },
			{ "word/document.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" }
		};
		// Ids are numbered downward from the row count: app.xml gets rId3, core.xml gets rId2 and
		// document.xml gets rId1.
		int count = relationships.GetLength(0);
		for (int i = 0; i < count; i++)
		{
			writer.WriteStartElement("Relationship");
			writer.WriteAttributeString("Id", "rId" + (count - i).ToString());
			writer.WriteAttributeString("Type", relationships[i, 1]);
			writer.WriteAttributeString("Target", relationships[i, 0]);
			writer.WriteEndElement();
		}

		writer.WriteEndElement();
		writer.WriteEndDocument();
	}

	private void WriteFolderRelationships(XmlWriter writer, string partName)
	{
		writer.WriteStartDocument(true);
		writer.WriteRaw(Environment.NewLine);
		writer.WriteStartElement(string.Empty, "Relationships", PackageRelationshipsNamespace);
		writer.WriteAttributeString("xmlns", PackageRelationshipsNamespace);
		List<string> targets = ImageTargetsByPart[partName];
		for (int i = 0; i < targets.Count; i++)
		{
			// For "document" the first three targets count down and later ones use their 1-based
			// position. Index 0 gives rId3, 1 gives rId2, 2 gives rId1 and 3 gives rId4. Other
			// parts simply use i + 1.
			int id = i < 3 && partName.Equals("document") ? 3 - i : i + 1;
			string target = targets[i].ToString();
			// The type returned by GetPartName becomes the last segment of the relationship type
			// URI and also controls the hyperlink check below.
			string type = GetPartName(target);
			writer.WriteStartElement("Relationship");
			writer.WriteAttributeString("Id", "rId" + id.ToString());
			writer.WriteAttributeString("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/" + type);
			writer.WriteAttributeString("Target", target);
			// Only hyperlink targets are marked External, so consumers do not look for them inside
			// the package.
			if (type.Equals("hyperlink"))
			{
				writer.WriteAttributeString("TargetMode", "External");
			}

			writer.WriteEndElement();
		}

		writer.WriteEndElement();
		writer.WriteEndDocument();
	}

	private void WriteExtendedProperties(XmlWriter writer)
	{
		writer.WriteStartDocument(true);
		writer.WriteRaw(Environment.NewLine);
		writer.WriteStartElement(string.Empty, "Properties", ExtendedPropertiesNamespace);
		writer.WriteAttributeString("xmlns", ExtendedPropertiesNamespace);
		writer.WriteAttributeString("xmlns", "vt", null, DocPropsVTypesNamespace);
		writer.WriteStartElement("Template");
		// Template, TotalTime, DocSecurity, ScaleCrop, LinksUpToDate, SharedDoc and
		// HyperlinksChanged are written as fixed values and do not depend on the document.
		writer.WriteValue("Normal");
		writer.WriteEndElement();
		writer.WriteStartElement("TotalTime");
		writer.WriteValue("1");
		writer.WriteEndElement();
		int pageCount, wordCount, characterCount, spaceCount, lineCount, paragraphCount;
		// The six out values supply the page, word, character, line and paragraph counts below,
		// and the character and space counts are added together for CharactersWithSpaces.
		document.ai(out pageCount, out wordCount, out characterCount, out spaceCount, out lineCount, out paragraphCount);
		writer.WriteStartElement("Pages");
		writer.WriteValue(pageCount.ToString());
		writer.WriteEndElement();
		writer.WriteStartElement("Words");
		writer.WriteValue(wordCount.ToString());
		writer.WriteEndElement();
		writer.WriteStartElement("Characters");
		writer.WriteValue(characterCount.ToString());
		writer.WriteEndElement();
		writer.WriteStartElement("Application");
		writer.WriteValue(document.Creator);
		writer.WriteEndElement();
		writer.WriteStartElement("DocSecurity");
		writer.WriteValue("0");
		writer.WriteEndElement();
		writer.WriteStartElement("Lines");
		writer.WriteValue(lineCount.ToString());
		writer.WriteEndElement();
		writer.WriteStartElement("Paragraphs");
		writer.WriteValue(paragraphCount.ToString());
		writer.WriteEndElement();
		writer.WriteStartElement("ScaleCrop");
		writer.WriteValue("false");
		writer.WriteEndElement();
		string manager = document.Info.Manager;
		// Manager is left out entirely when empty, while Company is always written.
		if (manager != string.Empty)
		{
			writer.WriteStartElement("Manager");
			writer.WriteValue(manager);
			writer.WriteEndElement();
		}

		string company = document.Info.Company;
		if (company == string.Empty)
		{
			// An empty company is replaced by the user domain name of the running process.
			company = Environment.UserDomainName;
		}

		writer.WriteStartElement("Company");
		writer.WriteValue(company);
		writer.WriteEndElement();
		writer.WriteStartElement("LinksUpToDate");
		writer.WriteValue("false");
		writer.WriteEndElement();
		writer.WriteStartElement("CharactersWithSpaces");
		writer.WriteValue((characterCount + spaceCount).ToString());
		writer.WriteEndElement();
		writer.WriteStartElement("SharedDoc");
		writer.WriteValue("false");
		writer.WriteEndElement();
		writer.WriteStartElement("HyperlinksChanged");
		writer.WriteValue("false");
		writer.WriteEndElement();
		writer.WriteStartElement("AppVersion");
		string[] parts = Assembly.GetExecutingAssembly().FullName.Split(new char[] { ',' });
		string version = "2.0000";
		if (parts.Length > 1)
		{
			parts = parts[1].Trim().Split(new char[] { '=' });
			if (parts.Length > 1)
			{
				parts = parts[1].Trim().Split(new char[] { '.' });
				if (parts.Length > 1)
				{
					StringBuilder builder = new StringBuilder();
					builder.Append(parts[0]).Append('.');
					for (int i = 1; i < parts.Length; i++)
					{
						builder.Append(parts[i]);
					}

					// If the rebuilt text cannot be converted to a decimal, the exception is
					// swallowed and the default "2.0000" stays.
					try
					{
						version = Convert.ToDecimal(builder.ToString(), CultureInfo.InvariantCulture).ToString("0.0000", CultureInfo.InvariantCulture);
					}
					catch
					{
					}
				}
			}
		}

		writer.WriteValue(version);
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndDocument();
	}

	private void WriteCoreProperties(XmlWriter writer)
	{
		writer.WriteStartDocument(true);
		writer.WriteRaw(Environment.NewLine);
		writer.WriteStartElement("cp", "coreProperties", CorePropertiesNamespace);
		writer.WriteAttributeString("xmlns", "cp", null, CorePropertiesNamespace);
		writer.WriteAttributeString("xmlns", "dc", null, DublinCoreElementsNamespace);
		writer.WriteAttributeString("xmlns", "dcterms", null, DublinCoreTermsNamespace);
		writer.WriteAttributeString("xmlns", "dcmitype", null, DublinCoreTypeNamespace);
		writer.WriteAttributeString("xmlns", "xsi", null, XmlSchemaInstanceNamespace);
		writer.WriteStartElement("title", DublinCoreElementsNamespace);
		writer.WriteValue(document.Info.Title);
		writer.WriteEndElement();
		writer.WriteStartElement("subject", DublinCoreElementsNamespace);
		writer.WriteValue(document.Info.Subject);
		writer.WriteEndElement();
		writer.WriteStartElement("creator", DublinCoreElementsNamespace);
		writer.WriteValue(document.Info.Author);
		writer.WriteEndElement();
		DateTime date;
		// The keywords element is written only when there is at least one keyword. Keywords are
		// joined with commas and no spaces, so {"a","b"} becomes "a,b".
		if (document.Info.Keywords.Length != 0)
		{
			writer.WriteStartElement("keywords", CorePropertiesNamespace);
			StringBuilder keywords = new StringBuilder();
			foreach (string keyword in document.Info.Keywords)
			{
				if (keywords.Length > 0)
				{
					keywords.Append(',');
				}

				keywords.Append(keyword);
			}

			writer.WriteValue(keywords.ToString());
			writer.WriteEndElement();
		}

		writer.WriteStartElement("description", DublinCoreElementsNamespace);
		writer.WriteValue(document.Info.Comment);
		writer.WriteEndElement();
		writer.WriteStartElement("lastModifiedBy", CorePropertiesNamespace);
		writer.WriteValue(document.Info.Operator);
		writer.WriteEndElement();
		writer.WriteStartElement("revision", CorePropertiesNamespace);
		writer.WriteValue("2");
		writer.WriteEndElement();
		// DateTime.MinValue is treated as unset and replaced by the current local time before
		// formatting. The modified date below follows the same rule.
		date = document.Info.CreationTime;
		if (date == DateTime.MinValue)
		{
			date = DateTime.Now;
		}

		writer.WriteStartElement("created", DublinCoreTermsNamespace);
		// The xsi:type attribute declares the value as a W3CDTF date, which core properties
		// require for created and modified.
		writer.WriteAttributeString("xsi", "type", XmlSchemaInstanceNamespace, "dcterms:W3CDTF");
		writer.WriteValue(FormatUtcDate(date));
		writer.WriteEndElement();
		date = document.Info.RevisionTime;
		if (date == DateTime.MinValue)
		{
			date = DateTime.Now;
		}

		writer.WriteStartElement("modified", DublinCoreTermsNamespace);
		writer.WriteAttributeString("xsi", "type", XmlSchemaInstanceNamespace, "dcterms:W3CDTF");
		writer.WriteValue(FormatUtcDate(date));
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndDocument();
	}

	private string SaveImagePart(Image image, ImageFormat format)
	{
		string extension = GetImageExtension(format);
		// The content type is built from the extension itself, so an extension of "png" registers
		// "image/png" once, however many images use it.
		if (!contentTypesByExtension.ContainsKey(extension))
		{
			contentTypesByExtension.Add(extension, "image/" + extension);
		}

		string target;
		// Duplicates are detected only through the image's hash code. A hit returns the target
		// already stored, and no new zip entry is written.
		int hash = image.GetHashCode();
		if (imageIdsByHash.ContainsKey(hash))
		{
			target = imageIdsByHash[hash];
			// A reused image is listed once per part, so the relationship file does not repeat a
			// target that is already there.
			if (!ImageTargetsByPart[currentPartName].Contains(target))
			{
				ImageTargetsByPart[currentPartName].Add(target);
			}

			return target;
		}

		// The counter advances only for new images. The target is recorded in both maps before the
		// bytes are written, so later lookups find it.
		imageCounter++;
		target = string.Format("media/image{0}.{1}", imageCounter, extension);
		ImageTargetsByPart[currentPartName].Add(target);
		imageIdsByHash.Add(hash, target);
		using (MemoryStream stream = new MemoryStream())
		{
			// When the width or height is zero, nothing is written to the stream, yet an entry
			// under the target is still added and referenced.
			if (image.Width > 0 && image.Height > 0)
			{
				RtfPicture.l(stream, image, format);
			}

			// Rewinds the stream so the written bytes are positioned from the start when the
			// stream is passed to AddZipEntry.
			stream.Seek(0L, SeekOrigin.Begin);
			AddZipEntry(zipFile, stream, "word\\" + target, 0);
		}

		return target;
	}

	private void WriteContentTypes(XmlWriter writer, string[] parts)
	{
		writer.WriteStartDocument(true);
		writer.WriteRaw(Environment.NewLine);
		writer.WriteStartElement(string.Empty, "Types", ContentTypesNamespace);
		writer.WriteAttributeString("xmlns", ContentTypesNamespace);
		// One Default entry is written per registered extension, covering rels, xml and every
		// image extension saved so far.
		foreach (string extension in contentTypesByExtension.Keys)
		{
			writer.WriteStartElement("Default");
			writer.WriteAttributeString("Extension", extension);
			writer.WriteAttributeString("ContentType", contentTypesByExtension[extension]);
			writer.WriteEndElement();
		}

		writer.WriteStartElement("Override");
		writer.WriteAttributeString("PartName", "/word/document.xml");
		writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
		writer.WriteEndElement();
		writer.WriteStartElement("Override");
		writer.WriteAttributeString("PartName", "/docProps/app.xml");
		writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.extended-properties+xml");
		writer.WriteEndElement();
		// Only the current part's targets get Override entries. Targets whose type starts with
		// "hyperlink", or is exactly "image", are skipped because they are either external or
		// covered by a Default extension.
		foreach (string target in ImageTargetsByPart[currentPartName])
		{
			string type = GetPartName(target);
			if (!type.StartsWith("hyperlink") && !(type == "image"))
			{
				writer.WriteStartElement("Override");
				writer.WriteAttributeString("PartName", "/word/" + target);
				// A theme target gets the content type
				// "application/vnd.openxmlformats-officedocument.theme+xml". Every other type is
				// placed under the wordprocessingml prefix, so a type of "styles" yields
				// "...wordprocessingml.styles+xml".
				if (type == "theme")
				{
					writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument." + type + "+xml");
				}
				else
				{
					writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml." + type + "+xml");
				}

				writer.WriteEndElement();
			}
		}

		writer.WriteStartElement("Override");
		writer.WriteAttributeString("PartName", "/docProps/core.xml");
		writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-package.core-properties+xml");
		writer.WriteEndElement();
		writer.WriteEndElement();
		writer.WriteEndDocument();
	}
}
