/*
 * Writes a C1XLBook as an OpenXML spreadsheet package, which is a zip archive of XML parts, and
 * supports saving to a StorageFile, a Stream or an existing C1ZipFile. Save runs the whole
 * sequence. It clears the archive, then each Prepare object writes its sheet part and the sheet's
 * part name is recorded in _relations. After that come the theme, an optional macro project, the
 * content types, the package relationships, the document properties, the workbook and the styles.
 * _relations and _extensions fill up during the sheet pass and SaveContextType reads them, so the
 * content types part has to come after the sheets. The static helpers turn library enums into the
 * attribute strings the format uses.
 */
using C1.C1Zip;
using C1.XamlExcel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Excel
{
    internal partial class OpenXmlWriter
    {
        internal const int Coefficient = 635;

        /// <summary>
        /// Namespace URIs defined by the OpenXML standard for the package parts, relationships,
        /// content types, drawings and document property parts written below.
        /// </summary>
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

        /// <summary>
        /// Legacy VML and Office namespaces, used by parts that carry VML markup rather than
        /// DrawingML.
        /// </summary>
        internal const string _nsVml = "urn:schemas-microsoft-com:vml";
        internal const string _nsOffice = "urn:schemas-microsoft-com:office:office";
        internal const string _nsExcel = "urn:schemas-microsoft-com:office:excel";

        /// <summary>
        /// Maps a file extension to its content type; SaveContextType writes each pair as a Default
        /// entry in [Content_Types].xml.
        /// </summary>
        private Dictionary<string, string> _extensions;
        /// <summary>
        /// Maps a folder domain to part names relative to that folder; SaveContextType turns the
        /// "xl" list into Override entries, so every part written under xl/ that needs a content
        /// type must be added here.
        /// </summary>
        private Dictionary<string, List<string>> _relations;
        private Dictionary<int, string> _media;
        /// <summary>
        /// Set by Save; GetRelationType searches its entries, so that helper is valid only while
        /// Save is running.
        /// </summary>
        private C1ZipFile _zipFile;
        private C1XLBook _book;
        private string _domain;
        private int _dxfId;

        /// <summary>
        /// Registers the two extensions every package needs and creates the empty "xl" relation
        /// list. Prepares starts empty with room for one entry per sheet.
        /// </summary>
        public OpenXmlWriter(C1XLBook book)
        {
            this._media = new Dictionary<int, string>();
            this._relations = new Dictionary<string, List<string>>();
            this._extensions = new Dictionary<string, string>();
            this._extensions.Add("rels", "application/vnd.openxmlformats-package.relationships+xml");
            this._extensions.Add("xml", "application/xml");

            this._book = book;
            this._domain = "xl";
            // Save and SaveContextType index _relations["xl"] and _relations[_domain] directly, so
            // this entry must exist before either runs.
            this._relations.Add(this._domain, new List<string>());

            // Save reads Prepares[0] for the workbook and styles parts, so at least one Prepare
            // must be added before Save is called.
            Prepares = new List<Prepare>(book.Sheets.Count);
        }

        internal List<Prepare> Prepares { get; private set; }

        /// <summary>
        /// Saves a Book to an xlsx file.
        /// </summary>
        /// <param name="file">A file wrapper for a OpenXml format.</param>
        public async Task SaveAsync(StorageFile file)
        {
            // The zip wrapper is disposed once Save finishes, which completes the archive on the
            // opened write stream.
            using (C1ZipFile zipFile = await C1ZipFile.CreateAsync(await file.OpenStreamForWriteAsync()))
            {
                await Save(zipFile);
            }
        }

        /// <summary>
        /// Saves a Book to a stream.
        /// </summary>
        /// <param name="stream">A stream of a OpenXml format.</param>
        public async Task SaveAsync(Stream stream)
        {
            using (C1ZipFile zipFile = await C1ZipFile.CreateAsync(stream))
            {
                await Save(zipFile);
            }
        }

        /// <summary>
        /// Writes all parts into zipFile in a fixed order: images, sheets, theme, macro project,
        /// then content types, relationships, app and core properties, workbook and styles. Sheets
        /// come first because the content types part lists the part names they register in
        /// _relations.
        /// </summary>
        public async Task Save(C1ZipFile zipFile)
        {
            // The OpenXml format is a zip archive uses particular format.
            // Remove material if there is any.
            foreach (String entryName in zipFile.GetFileNames())
            {
                zipFile.Remove(entryName);
            }

            XLNamedRangeCollection names = _book.InternalDefinedNames;
            this._zipFile = zipFile;

            // save the content type
            #region save the context type
            using (Stream stream = zipFile.Create("[Content_Types].xml"))
            {
                // Images are saved before the sheets, so parts that refer to them can be resolved
                // during the sheet pass.
                await SaveImages(zipFile);

                // Save each sheet
                Int32 sheetNumber = 1;
                Prepare prepare, item;
                for (int i = 0; i < Prepares.Count; i++)
                {
                    prepare = Prepares[i];
                    // PrepareImageAsync returns a replacement Prepare, so its sheetXml takes the
                    // old name's place in the domain's relation list, and the new object replaces
                    // the old one in Prepares.
                    if (prepare.InlineNewImages)
                    {
                        item = prepare;
                        prepare = await prepare.PrepareImageAsync();
                        if (this._relations.ContainsKey(item.domain))
                        {
                            this._relations[item.domain].Remove(item.sheetXml);
                            this._relations[item.domain].Add(prepare.sheetXml);
                        }
                        Prepares[i] = prepare;
                    }

                    // A sheet part already listed under "xl" is not written again, which keeps
                    // duplicate part names out of both the archive and the content types.
                    if (this._relations["xl"].Contains(prepare.sheetXml)) continue;
                    this._relations["xl"].Add(prepare.sheetXml);

                    using (Stream sheetStream = zipFile.Create(prepare.sheetPath))
                    {
                        XmlWriter sheetWriter = XmlWriter.Create(sheetStream);
                        item = prepare;
                        // PrepareAsync can return a different object, so the same swap of the
                        // relation entry and of the Prepares slot is repeated before that object
                        // saves itself.
                        prepare = await prepare.PrepareAsync(this);
                        if (this._relations.ContainsKey(item.domain))
                        {
                            this._relations[item.domain].Remove(item.sheetXml);
                            this._relations[item.domain].Add(prepare.sheetXml);
                        }
                        Prepares[i] = prepare;
                        prepare.Save(sheetWriter);
                        sheetStream.Position = 0;
                        sheetWriter.Flush();

                        sheetStream.Position = 0;
                        // Writes the sheet's own relationships part, numbered by sheetNumber.
                        WriteSheetRels(zipFile, prepare, sheetNumber);

                        sheetNumber++;
                    }
                }

                // Save the theme
                #region Theme
                Uri uri = new Uri("ms-appx:///Generic/Definitions/theme1.xml");
                var file = await StorageFile.GetFileFromApplicationUriAsync(uri);
                Stream themeStream = await file.OpenStreamForReadAsync();
                using (MemoryStream ms = new MemoryStream())
                {
                    StreamReader reader = new StreamReader(themeStream);
                    string text = reader.ReadToEnd();
                    zipFile.Create("xl/" + text, "xl/theme/theme1.xml");
                    // only generate macro project for OpenXmlMacro
                    if (_book.FileFormat == FileFormat.OpenXmlMacro && this._book.vbaCodeGuid != Guid.Empty)
                    {
                        uri = new Uri("ms-appx:///Generic/Definitions/vbaProject.bin");
                        file = await StorageFile.GetFileFromApplicationUriAsync(uri);
                        Stream imgStream = await file.OpenStreamForReadAsync();
                        MemoryStream inStream = new MemoryStream();
                        await imgStream.CopyToAsync(inStream);
                        inStream.Position = 0;
                        using (Stream vbaStream = zipFile.Create("xl/vbaProject.bin"))
                        {
                            await inStream.CopyToAsync(vbaStream);
                        }
                        // Registered as a relation so the workbook can refer to it;
                        // SaveContextType skips this name in its loop because GetRelationType
                        // reports it as "vbaProject", and writes a fixed Override for it instead.
                        _relations["xl"].Add("vbaProject.bin");
                    }
                }
                #endregion

                int index = 0;
                #region Named Range
                // Ranges scoped to a sheet are renamed to the qualified form "'Sheet'!Name";
                // ranges whose Scope is null, or is not an XLSheet, keep their names. index counts
                // only the renamed ranges.
                if (names.Count > 0)
                {
                    XLSheet sheet;
                    foreach (XLNamedRange range in names)
                    {
                        if (range.Scope == null) continue; // local range

                        sheet = range.Scope as XLSheet;
                        if (sheet == null)
                            continue;
                        names.Remove(range.Name, index);
                        // Quotes inside the sheet name are doubled, so sheet Q1's with range Total
                        // becomes 'Q1''s'!Total.
                        names.Add("'" + sheet.Name.Replace("'", "''") + "'!" + range.Name, index);
                        index++;
                    }
                }
                #endregion
            }
            #endregion

            // Create other metadata
            #region context Type
            using (Stream stream = zipFile.Create("[Content_Types].xml"))
            {
                XmlWriter contextWriter = XmlWriter.Create(stream);

                // Save other binary types.
                SaveContextType(contextWriter);
                stream.Position = 0;
                contextWriter.Flush();
            }
            #endregion

            #region rels
            // The package-level relationships part points to the two property parts and to the
            // workbook.
            using (Stream stream = zipFile.Create("_rels/.rels"))
            {
                XmlWriter relWriter = XmlWriter.Create(stream);

                SaveRelationships(relWriter);
                stream.Position = 0;
                relWriter.Flush();
            }
            #endregion
            #region app
            using (Stream stream = zipFile.Create("docprops/app.xml"))
            {
                XmlWriter appWriter = XmlWriter.Create(stream);

                // Save Book application file.
                SaveAppProperties(appWriter);
                stream.Position = 0;
                appWriter.Flush();
            }
            #endregion
            #region core
            using (Stream stream = zipFile.Create("docprops/core.xml"))
            {
                XmlWriter coreWriter = XmlWriter.Create(stream);

                // Save Book core file.
                SaveCoreProperties(coreWriter);
                stream.Position = 0;
                coreWriter.Flush();
            }
            #endregion

            #region workbook
            // The workbook and styles parts are written through the first Prepare, which receives
            // the whole book.
            using (Stream stream = zipFile.Create("xl/workbook.xml"))
            {
                XmlWriter bookWriter = XmlWriter.Create(stream);

                Prepares[0].SaveBook(_book, bookWriter);
                stream.Position = 0;
                bookWriter.Flush();
            }
            #endregion

            #region style
            using (Stream stream = zipFile.Create("xl/styles.xml"))
            {
                XmlWriter styleWriter;
                styleWriter = XmlWriter.Create(stream);

                Prepares[0].SaveStyles(_book, styleWriter);
                stream.Position = 0;
                styleWriter.Flush();
            }
            #endregion
        }

        #region static methods
        /// <summary>
        /// Two styles share a font only if their fore colors match and their fonts are both null or
        /// are Equal; a null font on one side and a set font on the other counts as different.
        /// </summary>
        static bool FontEquals(XLStyle s1, XLStyle s2)
        {
            if (s1.ForeColor != s2.ForeColor) return false;

            if (s1.Font == null && s2.Font == null) return true;
            if (s1.Font != null && s2.Font != null && s1.Font.Equals(s2.Font)) return true;

            return false;
        }
        /// <summary>
        /// Two fills are the same when the pattern, the pattern color and the back color all match.
        /// </summary>
        static bool FillEquals(XLStyle s1, XLStyle s2)
        {
            if (s1.BackPattern == s2.BackPattern &&
                s1.PatternColor == s2.PatternColor &&
                s1.BackColor == s2.BackColor)
                return true;
            return false;
        }
        /// <summary>
        /// Two border sets are the same only when all four sides and the diagonal match in both
        /// line style and color, and the diagonal kind matches as well.
        /// </summary>
        static bool BorderEquals(XLStyle s1, XLStyle s2)
        {
            if (s1.BorderLeft == s2.BorderLeft &&
                s1.BorderColorLeft == s2.BorderColorLeft &&
                s1.BorderRight == s2.BorderRight &&
                s1.BorderColorRight == s2.BorderColorRight &&
                s1.BorderTop == s2.BorderTop &&
                s1.BorderColorTop == s2.BorderColorTop &&
                s1.BorderBottom == s2.BorderBottom &&
                s1.BorderColorBottom == s2.BorderColorBottom &&
                s1.Diagonal == s2.Diagonal &&
                s1.DiagonalStyle == s2.DiagonalStyle &&
                s1.DiagonalColor == s2.DiagonalColor)
                return true;
            return false;
        }
        /// <summary>
        /// Maps an underline style to its spreadsheet attribute value; any unlisted value is
        /// written as "none".
        /// </summary>
        private static string GetUnderlineText(XLUnderlineStyle type)
        {
            switch (type)
            {
                default:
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
        }
        /// <summary>
        /// Horizontal alignment to attribute text. Selection becomes "centerContinuous", and
        /// Undefined or any unlisted value becomes "none".
        /// </summary>
        private static string GetAlignmentText(XLAlignHorzEnum alignment)
        {
            switch (alignment)
            {
                case XLAlignHorzEnum.Undefined:
                default:
                    return "none";
                case XLAlignHorzEnum.Left:
                    return "left";
                case XLAlignHorzEnum.Right:
                    return "right";
                case XLAlignHorzEnum.Center:
                    return "center";
                case XLAlignHorzEnum.Justify:
                    return "justify";
                case XLAlignHorzEnum.Fill:
                    return "fill";
                case XLAlignHorzEnum.General:
                    return "general";
                case XLAlignHorzEnum.Selection:
                    return "centerContinuous";
                case XLAlignHorzEnum.Distributed:
                    return "distributed";
            }
        }
        /// <summary>
        /// Vertical alignment to attribute text; Undefined or any unlisted value becomes "none".
        /// </summary>
        private static string GetAlignmentText(XLAlignVertEnum alignment)
        {
            switch (alignment)
            {
                case XLAlignVertEnum.Undefined:
                default:
                    return "none";
                case XLAlignVertEnum.Top:
                    return "top";
                case XLAlignVertEnum.Bottom:
                    return "bottom";
                case XLAlignVertEnum.Center:
                    return "center";
                case XLAlignVertEnum.Justify:
                    return "justify";
            }
        }
        /// <summary>
        /// Fill pattern to the pattern type name, for example Gray50 to "mediumGray", Gray25 to
        /// "lightGray" and Gray12 to "gray125"; None or any unlisted value becomes "none".
        /// </summary>
        private static string GetPatternText(XLPatternEnum pattern)
        {
            switch (pattern)
            {
                case XLPatternEnum.None:
                default:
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
        }
        private static string GetLineText(XLLineStyleEnum lineStyle)
        {
            // use the styles defined by Microsoft exactly as is.
            // when reading back OpenXML data, it does conversions of these string values back to XLLineStyleEnum.
            switch (lineStyle)
            {
                case XLLineStyleEnum.None:
                default:
                    return "none";
                case XLLineStyleEnum.Thin:
                    return  "thin";
                case XLLineStyleEnum.Medium:
                    return "medium";
                case XLLineStyleEnum.Dashed:
                    return "dashed";
                case XLLineStyleEnum.Dotted:
                    return "dotted";
                case XLLineStyleEnum.Thick:
                    return "thick";
                case XLLineStyleEnum.Double:
                    return "double";
                case XLLineStyleEnum.Hair:
                    return "hair";
                case XLLineStyleEnum.MediumDashed:
                    return "mediumDashed";
                case XLLineStyleEnum.ThinDashDotted:
                    return "dashDot";
                case XLLineStyleEnum.MediumDashDotted:
                    return "mediumDashDot";
                case XLLineStyleEnum.ThinDashDotDotted:
                    return "dashDotDot";
                case XLLineStyleEnum.MediumDashDotDotted:
                    return "mediumDashDotDot";
                case XLLineStyleEnum.SlantedMediumDashDotted:
                    return "slantDashDot";
            }
        }
        /// <summary>
        /// Shape outline compound style to its DrawingML token, such as Double to "dbl"; an
        /// unlisted value gives an empty string.
        /// </summary>
        private static string GetShapeLineText(XLShapeLineStyleEnum lineStyle)
        {
            switch (lineStyle)
            {
                case XLShapeLineStyleEnum.Simple:
                    return "sng";
                case XLShapeLineStyleEnum.Double:
                    return "dbl";
                case XLShapeLineStyleEnum.ThickThin:
                    return "thickThin";
                case XLShapeLineStyleEnum.ThinThick:
                    return "thinThick";
                case XLShapeLineStyleEnum.Triple:
                    return "tri";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Shape dash style to its DrawingML preset token, such as Dash to "sysDash" and SquareDot
        /// to "dot"; an unlisted value gives an empty string.
        /// </summary>
        private static string GetShapeDashedLineText(XLShapeDashedLineStyleEnum lineStyle)
        {
            switch (lineStyle)
            {
                case XLShapeDashedLineStyleEnum.Solid:
                    return "solid";
                case XLShapeDashedLineStyleEnum.Dash:
                    return "sysDash";
                case XLShapeDashedLineStyleEnum.Dot:
                    return "sysDot";
                case XLShapeDashedLineStyleEnum.DashDot:
                    return "sysDashDot";
                case XLShapeDashedLineStyleEnum.DashDotDot:
                    return "sysDashDotDot";
                case XLShapeDashedLineStyleEnum.SquareDot:
                    return "dot";
                case XLShapeDashedLineStyleEnum.ShortDash:
                    return "dash";
                case XLShapeDashedLineStyleEnum.LongDash:
                    return "lgDash";
                case XLShapeDashedLineStyleEnum.ShortDashDot:
                    return "dashDot";
                case XLShapeDashedLineStyleEnum.LongDashDot:
                    return "lgDashDot";
                case XLShapeDashedLineStyleEnum.LongDashDotDot:
                    return "lgDashDotDot";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Escapes spaces as %20 unless the path starts with '#', which leaves in-document
        /// references unchanged. The path must not be empty, because the first character is read.
        /// </summary>
        private string ConvertPath(string path)
        {
            StringBuilder sb = new StringBuilder(path);
            if (sb[0] != '#')
            {
                sb.Replace(" ", "%20");
            }
            return sb.ToString();
        }
        #region internal methods
        /// <summary>
        /// Works out the part type that a relation target names, for use in the content types. If
        /// the target exists in the archive, the type is the last letter run that comes before a
        /// digit or a dot: "worksheets/sheet1.xml" gives "sheet", "sharedStrings.xml" gives
        /// "sharedStrings" and "vbaProject.bin" gives "vbaProject". A target that matches no entry
        /// is treated as "hyperlink".
        /// </summary>
        private string GetRelationType(string relation)
        {
            string result = relation;

            // Some relations are refered by '..\\'.
            if (relation.StartsWith("../") || relation.StartsWith("..\\"))
            {
                result = result.Replace('\\', '/');
                while (result.StartsWith("../")) result = result.Substring(3);
            }

            bool found = false;
            // A match is any entry whose name ends with the cleaned target.
            foreach (C1ZipEntry zipEntry in _zipFile.Entries)
            {
                if (zipEntry.FileName.EndsWith(result))
                {
                    found = true;
                    break;
                }
            }
            if (found)
            {
                StringBuilder builder = new StringBuilder();
                // Scans the original relation text. A dot or slash that comes before any letters
                // clears the buffer, so "../media/image1.png" gives "image".
                foreach (char c in relation)
                {
                    if (char.IsDigit(c) || c == '.' && builder.Length > 0)
                        break;

                    if (c == '.' || c == '/' || c == '\\')
                        builder.Remove(0, builder.Length);
                    else
                        builder.Append(c);
                }

                return builder.ToString();
            }
            return "hyperlink";
        }
        /// <summary>
        /// Converts the time to UTC in the "u" pattern (yyyy-MM-dd HH:mm:ssZ) and puts 'T' in place
        /// of the space, giving the W3CDTF form that the core properties use.
        /// </summary>
        private static string GetUniversalTime(DateTime dt)
        {
            StringBuilder sb = new StringBuilder(dt.ToUniversalTime().ToString("u"));
            sb.Replace(' ', 'T');
            return sb.ToString();
        }
        /// <summary>
        /// Builds an A1 reference from zero-based row and column. Column 0 gives A and column 25
        /// gives Z. For column 26, 26 % 26 gives 'A' and the dividend becomes 1, which is reduced
        /// to 0 and gives a second 'A' in front, so row 0 becomes "AA1".
        /// </summary>
        private static string ToA1Format(int row, int col)
        {
            StringBuilder e = new StringBuilder();
            int dividend = col;
            while (true)
            {                                                     // divide the nubmer by 26; remainder plus 65 is the char offset.
                char alpha = (char)((dividend % 26) + (int)'A');
                e.Insert(0, new string(alpha, 1));
                dividend /= 26;
                if (dividend == 0)
                    break;
                dividend--;  // base 26 counting: account for the fact that there is no zero representation. 0 == A; 26 == AA
            }
            e.Append(row + 1);
            return e.ToString();
        }
        /// <summary>
        /// A link counts as internal when the text before its last '!' names a sheet of the book.
        /// For 'My Sheet'!A1 the prefix is 'My Sheet', the outer quotes are removed and the lookup
        /// uses My Sheet.
        /// </summary>
        private static bool IsInternalLink(string hlink, C1XLBook book)
        {
            string[] token = hlink.Split('!');
            if (token.Length >= 2)
            {
                int internalLength = 0;
                // Rebuilds the length of everything up to the last '!', adding one for each inner
                // separator, so "a!b!C1" yields the prefix "a!b".
                for (int i = 0; i < token.Length - 1; i++)
                    internalLength += token[i].Length + (i > 0 ? 1 : 0);
                string internalString = hlink.Substring(0, internalLength);
                // Only a fully quoted prefix is unescaped: doubled quotes become one and the
                // enclosing quotes are trimmed.
                if (internalString.StartsWith("'") && internalString.EndsWith("'"))
                {
                    internalString = internalString.Replace("''", "'");
                    internalString = internalString.Trim(new char[] { '\'' });
                }

                // Internal link
                if (book.Sheets.Contains(internalString))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Built-in names are written with the "_xlnm." prefix and their built-in name. For other
        /// names, spaces and non-breaking spaces (160) become underscores.
        /// </summary>
        private static string GetRangeName(XLNamedRange nr)
        {
            if (nr.IsBuiltInName)
                return string.Format("_xlnm.{0}", XLNamedRange.GetBuiltInName((int)nr._builtInName));

            int i = 0;
            StringBuilder sb = new StringBuilder(nr.Name);
            for (; i < sb.Length; i++)
            {
                if (sb[i] < 32)
                {
                    sb.Remove(i, 1);
                    sb.Insert(i, string.Format(@"\x{0}", ((int)sb[i]).ToString("X2")));
                }
                else if (sb[i] == ' ' || sb[i] == 160)
                {
                    sb[i] = '_';
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes _rels/.rels with one relationship to the app properties, one to the core
        /// properties and one to the workbook.
        /// </summary>
        private void SaveRelationships(XmlWriter writer)
        {
            writer.WriteStartDocument(true);

            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Relationships", _nsRelationships);
            writer.WriteAttributeString("xmlns", _nsRelationships);
            String[,] _relationship = new String[,] {
                { "docProps/app.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties" },
                { "docProps/core.xml", "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties" },
                { "xl/workbook.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" }
            };

            int size = _relationship.GetLength(0);
            for (int i = 0; i < size; i++)
            {
                writer.WriteStartElement("Relationship");
                // Ids are numbered in reverse order of the table, so app.xml gets rId3, core.xml
                // gets rId2 and workbook.xml gets rId1.
                writer.WriteAttributeString("Id", "rId" + (size - i).ToString());
                writer.WriteAttributeString("Type", _relationship[i, 1]);
                writer.WriteAttributeString("Target", _relationship[i, 0]);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndDocument();
        }
        /// <summary>
        /// Writes docProps/app.xml: fixed application fields, the worksheet count and sheet titles,
        /// and an AppVersion taken from this assembly's version.
        /// </summary>
        private void SaveAppProperties(XmlWriter writer)
        {
            writer.WriteStartDocument(true);

            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Properties", _nsExProperties);
            writer.WriteAttributeString("xmlns", _nsExProperties);
            writer.WriteAttributeString("xmlns", "vt", null, _nsPropsVTypes);

            writer.WriteStartElement("Application"); writer.WriteString("VelteNor Excel"); writer.WriteEndElement();
            writer.WriteStartElement("DocSecurity"); writer.WriteString("0"); writer.WriteEndElement();
            writer.WriteStartElement("ScaleCrop"); writer.WriteString("false"); writer.WriteEndElement();


            // One heading pair, "Worksheets" and the sheet count, hence a vector of size 2.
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


            // One lpstr per sheet, in book order; the vector size matches the count given in
            // HeadingPairs.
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

            writer.WriteStartElement("Company"); writer.WriteString("VelteNor"); writer.WriteEndElement();
            writer.WriteStartElement("LinksUpToDate"); writer.WriteString("false"); writer.WriteEndElement();
            writer.WriteStartElement("SharedDoc"); writer.WriteString("false"); writer.WriteEndElement();
            writer.WriteStartElement("HyperlinksChanged"); writer.WriteString("false"); writer.WriteEndElement();

            // Reads the Version field of the assembly full name and keeps the first component
            // before the dot with the rest joined after it, so components 1, 2, 3 and 4 become
            // 1.234, written as 1.2340. If any step fails, the default "2.0000" is kept.
            writer.WriteStartElement("AppVersion");
            string s = typeof(C1XLBook).GetTypeInfo().Assembly.FullName;
            string[] temp = s.Split(',');
            string version = "2.0000";
            if (temp.Length > 1)
            {
                temp = temp[1].Trim().Split('=');
                if (temp.Length > 1)
                {
                    temp = temp[1].Trim().Split('.');
                    if (temp.Length > 1)
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.Append(temp[0]).Append('.');
                        for (int i = 1; i < temp.Length; i++)
                        {
                            stringBuilder.Append(temp[i]);
                        }
                        // A version text that cannot be parsed as a decimal leaves the default in
                        // place.
                        try
                        {
                            decimal r = Convert.ToDecimal(stringBuilder.ToString(), CultureInfo.InvariantCulture);
                            version = r.ToString("0.0000", CultureInfo.InvariantCulture);
                        }
                        catch { }
                    }
                }
            }
            writer.WriteString(version);
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        /// <summary>
        /// Writes docProps/core.xml with creator and last-modified-by set to the book author, or to
        /// a fixed name when the author is null or empty, and with creation and modification times.
        /// </summary>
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

            writer.WriteStartElement("creator", _nsDc);
            writer.WriteString(string.IsNullOrEmpty(_book.Author) ? "ZenraFen" : _book.Author);
            writer.WriteEndElement();

            writer.WriteStartElement("lastModifiedBy", _nsCoreProps);
            writer.WriteString(string.IsNullOrEmpty(_book.Author) ? "ZenraFen" : _book.Author);
            writer.WriteEndElement();

            // Both timestamps come from the same instant, so created and modified are always equal
            // in a freshly saved file.
            DateTime dt = DateTime.Now;

            writer.WriteStartElement("created", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type", _nsXsi, "dcterms:W3CDTF");
            writer.WriteString(GetUniversalTime(dt));
            writer.WriteEndElement();

            writer.WriteStartElement("modified", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type", _nsXsi, "dcterms:W3CDTF");
            writer.WriteString(GetUniversalTime(dt));
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
        #region SaveImage
        /// <summary>
        /// Encodes an image and returns it as a Base64 string.
        /// </summary>
        /// <param name="img">Source image.</param>
        /// <param name="imgFormat">Indicate whether PNG or JPEG format.</param>
        private async Task<string> SaveImage(WriteableBitmap img, ImageFormat imgFormat)
        {
            // The encoder writes through a random-access wrapper over this memory stream, and the
            // encoded bytes are read back from it after the flush.
            Stream imgStream = new MemoryStream();

            // Encode the image into imgStream as imgFormat type
            IRandomAccessStream stream = imgStream.AsRandomAccessStream();

            BitmapEncoder encoder;
            if (imgFormat == ImageFormat.Png)
                encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, stream);
            else
                encoder = await BitmapEncoder.CreateAsync(BitmapEncoder.JpegEncoderId, stream);

            using (Stream pngStream = img.PixelBuffer.AsStream())
            {
                byte[] pixels = new byte[pngStream.Length];
                pngStream.Seek(0, SeekOrigin.Begin);
                await pngStream.ReadAsync(pixels, 0, pixels.Length);

                byte a;
                int i, j;
                // i and j advance together, so each pixel is converted in place within the same
                // buffer.
                for (i = 0, j = 0; i < pixels.Length; i += 4, j += 4)
                {
                    // The obtained image color is BGRA.
                    a = pixels[i + 3];
                    // Blue and red swap places here, and each premultiplied channel is divided by
                    // alpha/255 to give straight colour. For example, a channel of 100 with alpha
                    // 128 becomes 100 * 255 / 128 = 199, and a fully transparent pixel becomes
                    // 0, 0, 0, 0.
                    byte b = pixels[i];
                    pixels[j] = (byte)(a == 0 ? 0 : Math.Min(255, pixels[i + 2] * 255 / a));
                    pixels[j + 1] = (byte)(a == 0 ? 0 : Math.Min(255, pixels[i + 1] * 255 / a));
                    pixels[j + 2] = (byte)(a == 0 ? 0 : Math.Min(255, b * 255 / a));
                    pixels[j + 3] = a;
                }

                // The converted buffer is passed as straight-alpha RGBA at 96 DPI, with the
                // bitmap's own pixel size.
                encoder.SetPixelData(BitmapPixelFormat.Rgba8, BitmapAlphaMode.Straight,
                        (uint)img.PixelWidth, (uint)img.PixelHeight, 96, 96,
                        pixels);

                await encoder.FlushAsync();
            }

            // Rewinds to read the whole encoded image, which is returned as Base64 text.
            imgStream.Position = 0;
            byte[] data = new byte[imgStream.Length];
            await imgStream.ReadAsync(data, 0, data.Length);
            return Convert.ToBase64String(data);
        }
        #endregion
        /// <summary>
        /// Writes [Content_Types].xml. It contains a Default entry for each registered extension,
        /// an Override for the workbook and for each registered part that is not a hyperlink,
        /// image or macro project, and then fixed overrides for the theme, styles, optional macro project and the
        /// two property parts.
        /// </summary>
        private void SaveContextType(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement(string.Empty, "Types", _nsContextType);
            writer.WriteAttributeString("xmlns", _nsContextType);

            foreach (string key in _extensions.Keys)
            {
                writer.WriteStartElement("Default");
                writer.WriteAttributeString("Extension", key);
                writer.WriteAttributeString("ContentType", _extensions[key]);
                writer.WriteEndElement();
            }

            string fileType, tempLiteral;
            // Template books use "template" in the workbook content type, and every other format
            // uses "sheet".
            string fileDesc = _book.FileFormat == FileFormat.OpenXmlTemplate ? "template" : "sheet";

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/xl/workbook.xml");
            // Macro-enabled books get the macro-enabled workbook content type instead of the
            // standard spreadsheetml one.
            if (_book.FileFormat == FileFormat.OpenXmlMacro)
                writer.WriteAttributeString("ContentType", "application/vnd.ms-excel." + fileDesc + ".macroEnabled.main+xml");
            else
                writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml." + fileDesc + ".main+xml");
            writer.WriteEndElement();

            // One Override per registered xl part, except hyperlinks, images and the macro
            // project, which either need no Override or get a fixed one below.
            foreach (string partName in _relations[_domain])
            {
                fileType = GetRelationType(partName);
                if (fileType.StartsWith("hyperlink") || fileType.Equals("image") || fileType.Equals("vbaProject"))
                    continue;

                // Theme & styles must not be included here.
                if (fileType.Equals("sheet"))
                    fileType = "worksheet";

                writer.WriteStartElement("Override");
                writer.WriteAttributeString("PartName", "/" + _domain + "/" + partName);
                // Drawings use the officedocument.drawing content type, while every other part
                // type goes under spreadsheetml; "sheet" has already been renamed to "worksheet".
                if (fileType.Equals("drawing"))
                    writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument." + fileType + "+xml");
                else
                    writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml." + fileType + "+xml");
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

            // only generate macro project for OpenXmlMacro
            if (_book.FileFormat == FileFormat.OpenXmlMacro && this._book.vbaCodeGuid != Guid.Empty)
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
        #endregion
        #endregion
    }
}
