using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
#if WINDOWS_UWP
using Windows.Storage;
using Windows.UI.Xaml.Media;
#endif
using C1.Zip;
#if WINDOWS_UWP
using C1.Xaml.Imaging;
using C1.Xaml.Word.Canvas;
using C1.Xaml.Word.Objects;
#else
using C1.Win.Bitmap;
using C1.ElbeLio.Canvas;
using C1.ElbeLio.Objects;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    internal partial class OpenXmlWriter
    {
        internal const string _word = "http://schemas.microsoft.com/office/word";

        internal const string _nsMain = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        internal const string _nsRelationships = "http://schemas.openxmlformats.org/package/2006/relationships";
        internal const string _nsOfficeRelationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        internal const string _nsPic = "http://schemas.openxmlformats.org/drawingml/2006/picture";
        internal const string _nsContextType = "http://schemas.openxmlformats.org/package/2006/content-types";
        internal const string _nsMainDrawing = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal const string _nsSheetDrawing = "http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing";
        internal const string _nsCanvas = "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas";
        internal const string _nsMarkup = "http://schemas.openxmlformats.org/markup-compatibility/2006";

        internal const string _nsExProperties = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";
        internal const string _nsPropsVTypes = "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes";
        internal const string _nsCoreProps = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";
        internal const string _nsSchemaLibrary = "http://schemas.openxmlformats.org/schemaLibrary/2006/main";
        internal const string _nsDc = "http://purl.org/dc/elements/1.1/";
        internal const string _nsDcTerms = "http://purl.org/dc/terms/";
        internal const string _nsDcMiType = "http://purl.org/dc/dcmitype/";
        internal const string _nsXsi = "http://www.w3.org/2001/XMLSchema-instance";
        internal const string _nsMath = "http://schemas.openxmlformats.org/officeDocument/2006/math";

        internal const string _nsVml = "urn:schemas-microsoft-com:vml";
        internal const string _nsWord = "urn:schemas-microsoft-com:office:word";
        internal const string _nsOffice = "urn:schemas-microsoft-com:office:office";

        internal const string _nsDrawing2006 = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
        internal const string _nsDrawing2010 = "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing";
        internal const string _nsMl2018 = "http://schemas.microsoft.com/office/word/2018/wordml";
        internal const string _nsMl2012 = "http://schemas.microsoft.com/office/word/2012/wordml";
        internal const string _nsMl2010 = "http://schemas.microsoft.com/office/word/2010/wordml";
        internal const string _nsGroup2010 = "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup";
        internal const string _nsInk2010 = "http://schemas.microsoft.com/office/word/2010/wordprocessingInk";
        internal const string _nsMl2006 = "http://schemas.microsoft.com/office/word/2006/wordml";
        internal const string _nsShape2010 = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape";

        private Dictionary<Int32, string> _media;
        private Dictionary<string, string> _extensions;
        private Dictionary<string, List<string>> _relations;
        private List<string> _bookmarks;
        private ElbeLioDocument _document;
        private C1ZipFile _zip;
        private string _style;
        private string _domain;
        private Boolean _pageBreak;
        private int _imgCnt;
        private Dictionary<ShapeType, int> _shapeIdxs = new Dictionary<ShapeType, int>();
        private int _imgId;
        public OpenXmlWriter(ElbeLioDocument document)
        {
            _relations = new Dictionary<string, List<string>>();
            _extensions = new Dictionary<string, string>();
            _media = new Dictionary<Int32, string>();
            _bookmarks = new List<string>();

            // These two defaults cover every .rels part and every XML part that has no Override
            // entry.
            _extensions.Add("rels", "application/vnd.openxmlformats-package.relationships+xml");
            _extensions.Add("xml", "application/xml");

            _document = document;
            // "document" is the only relation domain created here. Its list collects the targets
            // of word/document.xml.
            _domain = "document";
            _relations.Add(_domain, new List<string>());
            _imgId = 0x401;
        }

#if WINDOWS_UWP
        internal async Task SaveAsync(StorageFile file)
        {
            // The zip is opened from the storage file, and the whole package is then written
            // synchronously.
            C1ZipFile zip = new C1ZipFile(await file.OpenStreamForWriteAsync(), true);
            Save(zip);
        }
#endif

        #region building document
        internal void Save(C1ZipFile zip)
        {
            List<string> types = new List<string>();

            _zip = zip;
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveMainRelationships(writer);
                    writer.Flush();
                    AddEntry(zip, stream, "_rels/.rels", 3);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveAppProperties(writer);
                    writer.Flush();
                    AddEntry(zip, stream, "docProps/app.xml", 3);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveCoreProperties(writer);
                    writer.Flush();
                    AddEntry(zip, stream, "docProps/core.xml", 3);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveStyles(writer);
                    writer.Flush();
                    _relations[_domain].Add("styles.xml");
                    // Styles, settings and webSettings must be the first three entries in the
                    // document relation list, in this order, because SaveRelationships numbers
                    // them rId3, rId2 and rId1. They are added before SaveDocument, so that
                    // anything SaveDocument adds (images through SaveImage, links) starts at index
                    // 3, which is rId4.
                    AddEntry(zip, stream, "word/styles.xml", 3);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveSettings(writer);
                    writer.Flush();
                    _relations[_domain].Add("settings.xml");
                    AddEntry(zip, stream, "word/settings.xml", 3);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveWebSettings(writer);
                    writer.Flush();
                    _relations[_domain].Add("webSettings.xml");
                    AddEntry(zip, stream, "word/webSettings.xml", 3);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    // SaveDocument runs before the font table, numbering and theme are added. It
                    // may append images to the relation list and register image extensions, and
                    // the ids it writes assume the current length of the list.
                    SaveDocument(writer);
                    writer.Flush();
                    AddEntry(zip, stream, "word/document.xml", 3);
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveFontTable(writer);
                    writer.Flush();
                    _relations[_domain].Add("fontTable.xml");
                    AddEntry(zip, stream, "word/fontTable.xml", 3);
                }
            }
            if (_document.Inner.ListTable != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (XmlWriter writer = XmlWriter.Create(stream))
                    {
                        SaveNumbering(writer, _document.Inner.ListTable);
                        writer.Flush();
                        _relations[_domain].Add("numbering.xml");
                        AddEntry(zip, stream, "word/numbering.xml", 3);
                    }
                }
            }
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveTheme(writer);
                    writer.Flush();
                    _relations[_domain].Add("theme/theme1.xml");
                    AddEntry(zip, stream, "word/theme/theme1.xml", 3);
                }
            }
            // Each domain with at least one relation gets its own "word/_rels/{domain}.xml.rels"
            // part. Domains with an empty list are skipped, so no empty relationships part is
            // written.
            foreach (string key in _relations.Keys)
            {
                if (_relations[key].Count == 0)
                {
                    continue;
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    using (XmlWriter writer = XmlWriter.Create(stream))
                    {
                        SaveRelationships(writer, key);
                        writer.Flush();
                        AddEntry(zip, stream, string.Format("word/_rels/{0}.xml.rels", key), 3);
                    }
                }
            }
            // The content-type list is written last because image extensions and relation entries
            // are only complete after every other part, the document included, has been saved.
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    // This array is always empty here, and SaveContextType only reads _extensions
                    // and _relations.
                    SaveContextType(writer, types.ToArray());
                    writer.Flush();
                    AddEntry(zip, stream, "[Content_Types].xml", 3);
                }
            }
        }

        private void SaveMainRelationships(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Relationships", _nsRelationships);
            writer.WriteAttributeString("xmlns", _nsRelationships);
            // The part ids are numbered in reverse, so app.xml becomes rId3, core.xml becomes rId2
            // and document.xml becomes rId1.
            var relations = new string[,] {
                {"docProps/app.xml", _nsOfficeRelationships + "/extended-properties"},
                {"docProps/core.xml", "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties"},
                {"word/document.xml", _nsOfficeRelationships + "/officeDocument"}};
            int length = relations.GetLength(0);
            for (int i = 0; i < length; i++)
            {
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + (length - i).ToString());
                writer.WriteAttributeString("Type", relations[i, 1]);
                writer.WriteAttributeString("Target", relations[i, 0]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        private void SaveRelationships(XmlWriter writer, string domain)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Relationships", _nsRelationships);
            writer.WriteAttributeString("xmlns", _nsRelationships);
            List<string> list = _relations[domain];
            for (int i = 0; i < list.Count; i++)
            {
                int idNumber = (i < 3) && domain.Equals("document") ? (3 - i) : (i + 1);
                // Within the "document" domain the first three entries get their ids in reverse
                // (index 0 becomes rId3, 1 becomes rId2, 2 becomes rId1), and every later entry
                // gets index + 1, so index 3 becomes rId4. In every other domain the id is always
                // index + 1. Because document.xml refers to images and links by these ids, an
                // entry's position in the list must not change once its id has been written into
                // the document.
                string relation = list[i].ToString();
                string relationType = GetRelationType(relation);
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + idNumber.ToString());
                writer.WriteAttributeString("Type", _nsOfficeRelationships + "/" + relationType);
                writer.WriteAttributeString("Target", relation);
                if (relationType.Equals("hyperlink"))
                {
                    writer.WriteAttributeString("TargetMode", "External");
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        private void SaveAppProperties(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Properties", _nsExProperties);
            writer.WriteAttributeString("xmlns", _nsExProperties);
            writer.WriteAttributeString("xmlns", "vt", null, _nsPropsVTypes);

            writer.WriteStartElement("Template");
            writer.WriteValue("Normal");
            writer.WriteEndElement();

            writer.WriteStartElement("TotalTime");
            writer.WriteValue("1");
            writer.WriteEndElement();

            int pages, words, characters, spaces, lines, paragraphs;
            _document.Statistics(out pages, out words, out characters, out spaces, out lines, out paragraphs);
            writer.WriteStartElement("Pages");
            writer.WriteValue(pages.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Words");
            writer.WriteValue(words.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("Characters");
            writer.WriteValue(characters.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("Application");
            writer.WriteValue(_document.Creator);
            writer.WriteEndElement();

            writer.WriteStartElement("DocSecurity");
            writer.WriteValue("0");
            writer.WriteEndElement();

            writer.WriteStartElement("Lines");
            writer.WriteValue(lines.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("Paragraphs");
            writer.WriteValue(paragraphs.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("ScaleCrop");
            writer.WriteValue("false");
            writer.WriteEndElement();

            string manager = _document.Info.Manager;
            // The Manager element is left out when the value is the empty string.
            if (manager != string.Empty)
            {
                writer.WriteStartElement("Manager");
                writer.WriteValue(manager);
                writer.WriteEndElement();
            }

            string company = _document.Info.Company;
            writer.WriteStartElement("Company");
            writer.WriteValue(company);
            writer.WriteEndElement();

            writer.WriteStartElement("LinksUpToDate");
            writer.WriteValue("false");
            writer.WriteEndElement();

            writer.WriteStartElement("CharactersWithSpaces");
            writer.WriteValue((characters + spaces).ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("SharedDoc");
            writer.WriteValue("false");
            writer.WriteEndElement();

            writer.WriteStartElement("HyperlinksChanged");
            writer.WriteValue("false");
            writer.WriteEndElement();

            writer.WriteStartElement("AppVersion");
            // The assembly full name has the form "Name, Version=a.b.c.d, ...". Everything after
            // the first dot of the version is joined together and read as one decimal number. For
            // example, Version=4.1.20211.500 gives "4.120211500", which is formatted as "4.1202".
            string[] details = typeof(ElbeLioDocument).GetTypeInfo().Assembly.FullName.Split(',');
            string version = "2.0000";
            if (details.Length > 1)
            {
                details = details[1].Trim().Split('=');
                if (details.Length > 1)
                {
                    details = details[1].Trim().Split('.');
                    if (details.Length > 1)
                    {
                        StringBuilder ver = new StringBuilder();
                        ver.Append(details[0]).Append('.');
                        for (int i = 1; i < details.Length; i++)
                        {
                            ver.Append(details[i]);
                        }
                        // If the joined text does not parse as a decimal, version keeps its
                        // default of "2.0000".
                        try
                        {
                            version = Convert.ToDecimal(ver.ToString(), CultureInfo.InvariantCulture).ToString("0.0000", CultureInfo.InvariantCulture);
                        }
                        catch { }
                    }
                }
            }
            writer.WriteValue(version);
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

            writer.WriteStartElement("title", _nsDc);
            writer.WriteValue(_document.Info.Title);
            writer.WriteEndElement();

            writer.WriteStartElement("subject", _nsDc);
            writer.WriteValue(_document.Info.Subject);
            writer.WriteEndElement();

            writer.WriteStartElement("creator", _nsDc);
            writer.WriteValue(_document.Info.Author);
            writer.WriteEndElement();

            // The keywords element is written only when there is at least one keyword. Keywords
            // are joined with commas and no spaces, so "a", "b" becomes "a,b".
            if (_document.Info.Keywords.Length > 0)
            {
                writer.WriteStartElement("keywords", _nsCoreProps);
                StringBuilder words = new StringBuilder();
                foreach (string word in _document.Info.Keywords)
                {
                    if (words.Length > 0)
                    {
                        words.Append(',');
                    }
                    words.Append(word);
                }
                writer.WriteValue(words.ToString());
                writer.WriteEndElement();
            }

            writer.WriteStartElement("description", _nsDc);
            writer.WriteValue(_document.Info.Comment);
            writer.WriteEndElement();

            writer.WriteStartElement("lastModifiedBy", _nsCoreProps);
            writer.WriteValue(_document.Info.Operator);
            writer.WriteEndElement();

            writer.WriteStartElement("revision", _nsCoreProps);
            writer.WriteValue("2");
            writer.WriteEndElement();

            var offset = _document.Info.CreationTime;
            // An unset creation time (DateTime.MinValue) is replaced with the current time, so the
            // W3CDTF value written below is never the minimum date.
            if (offset == DateTime.MinValue)
            {
                offset = DateTime.Now;
            }
            writer.WriteStartElement("created", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type", _nsXsi, "dcterms:W3CDTF");
            writer.WriteValue(GetUniversalTime(offset));
            writer.WriteEndElement();

            offset = _document.Info.RevisionTime;
            // An unset revision time is handled in the same way as the creation time.
            if (offset == DateTime.MinValue)
            {
                offset = DateTime.Now;
            }
            writer.WriteStartElement("modified", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type", _nsXsi, "dcterms:W3CDTF");
            writer.WriteValue(GetUniversalTime(offset));
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        #endregion

        /// <summary>
        /// Stores each image once per save and returns its part name relative to "word/", such as
        /// "media/image1.png". The same name is also added to the document relation list, which
        /// gives it an rId.
        /// </summary>
        private string SaveImage(C1Bitmap img, ImageFormat imgf)
        {
            string ext = GetImageExt(imgf);
            // Each image extension is registered once, as the content type "image/" + ext.
            // SaveContextType then writes it as a Default entry.
            if (!_extensions.ContainsKey(ext))
            {
                _extensions.Add(ext, "image/" + ext);
            }
            string mediaName;
            // Images are matched by GetHashCode. When the same bitmap is seen again, its earlier
            // media name is reused and no second zip entry is written.
            int hashCode = img.GetHashCode();
            if (_media.ContainsKey(hashCode))
            {
                mediaName = _media[hashCode];
                // The relation is added only if it is not already present, so a reused image keeps
                // one entry and one rId.
                if (!_relations[_domain].Contains(mediaName))
                {
                    _relations[_domain].Add(mediaName);
                }
                return mediaName;
            }
            // The counter starts at 1 and grows only for new images, so media names are unique
            // within one writer.
            _imgCnt++;
            mediaName = string.Format("media/image{0}.{1}", _imgCnt, ext);
            _relations[_domain].Add(mediaName);
            _media.Add(hashCode, mediaName);
            using (MemoryStream stream = new MemoryStream())
            {
                // An image with zero width or height is still added as an entry, but the stream is
                // left empty.
                if (img.PixelWidth > 0 && img.PixelHeight > 0)
                {
                    RtfPicture.SaveImage(stream, img, imgf);
                }
                // The stream is rewound because RtfPicture.SaveImage leaves the position at the
                // end of the data.
                stream.Seek(0, SeekOrigin.Begin);
                AddEntry(_zip, stream, "word\\" + mediaName, 0);
            }
            return mediaName;
        }

        #region save document
        private void SaveContextType(XmlWriter writer, string[] defaults)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Types", _nsContextType);
            writer.WriteAttributeString("xmlns", _nsContextType);
            // Every registered extension, including "rels", "xml" and image types, is written as a
            // Default content type.
            foreach (string extension in _extensions.Keys)
            {
                writer.WriteStartElement("Default");
                writer.WriteAttributeString("Extension", extension);
                writer.WriteAttributeString("ContentType", _extensions[extension]);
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
            foreach (string relation in _relations[_domain])
            {
                string rtype = GetRelationType(relation);
                // Hyperlinks and images get no Override entry. Hyperlinks are not parts of the
                // package, and images are covered by the Default entry for their extension.
                if (rtype.StartsWith("hyperlink") || rtype == "image")
                {
                    continue;
                }
                writer.WriteStartElement("Override");
                writer.WriteAttributeString("PartName", "/word/" + relation);
                // The theme content type has no "wordprocessingml." segment, unlike the other
                // document parts.
                if (rtype == "theme")
                {
                    writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument." + rtype + "+xml");
                }
                else
                {
                    writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml." + rtype + "+xml");
                }
                writer.WriteEndElement();
            }
            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/docProps/core.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-package.core-properties+xml");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        #endregion

    }
}
