/*
 * Writes a C1XLBook as an Open XML spreadsheet package. Save builds each part as XML in a stream
 * and adds it to a zip archive under its package path. The order matters. Sheet parts are written
 * first: they record their targets in _relations and take conditional-format ids from the shared
 * _dxfId counter. The styles part then lists dxfs in the same sheet-and-rule order. The
 * content-types part comes last, because it builds its overrides from _relations and from the zip
 * entries already added. SaveSheet looks up its Prepare by sheet index, so Prepares must hold one
 * entry per sheet, in book order, before Save runs.
 */
#region Using directives

using C1.Silverlight.Excel;
using C1.C1Zip;
using System.IO.IsolatedStorage;
using System.IO;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Security;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

#endregion
namespace C1.Silverlight.Excel
{
    /// <summary>
    /// Holds the state that the Save steps share: the current domain folder, the per-domain
    /// relation targets, the registered extensions, the archive being filled and the running dxf
    /// counter.
    /// </summary>
    internal class OpenXmlWriter
    {
        /// <summary>
        /// Per-sheet bounds and break lists that SaveSheet reads. MinRow/MaxRow and MinCol/MaxCol
        /// feed the dimension element and the default row spans. Extrimes lists one Extreme per row
        /// to write. RowBreaks and ColBreaks become the rowBreaks and colBreaks elements.
        /// </summary>
        internal class Prepare
        {
            internal int MinRow { get; set; }
            internal int MaxRow { get; set; }
            internal int MinCol { get; set; }
            internal int MaxCol { get; set; }
            internal List<int> RowBreaks { get; private set; }
            internal List<int> ColBreaks { get; private set; }
            internal List<Extreme> Extrimes { get; private set; }
            /// <summary>
            /// The minimums start at the sheet's row and column counts and the maximums at zero, so
            /// whatever fills the bounds can only lower the minimums and raise the maximums; Done
            /// clamps them if nothing did.
            /// </summary>
            internal Prepare(XLSheet sheet)
                : base()
            {
                MaxRow = 0; MaxCol = 0;
                MinRow = sheet.Rows.Count;
                MinCol = sheet.Columns.Count;
                RowBreaks = new List<int>();
                ColBreaks = new List<int>();
                Extrimes = new List<Extreme>();
            }
            /// <summary>
            /// If no cell widened the bounds, each minimum is still above its maximum; clamping
            /// gives a one-cell range, so with both maximums left at zero the dimension comes out
            /// as A1:A1.
            /// </summary>
            internal void Done()
            {
                if (MinRow > MaxRow) MinRow = MaxRow;
                if (MinCol > MaxCol) MinCol = MaxCol;
            }
        }

        /// <summary>
        /// One Prepare per sheet, indexed like _book.Sheets; the constructor only reserves
        /// capacity, so the entries have to be added before Save is called.
        /// </summary>
        internal List<Prepare> Prepares { get; private set; }

        /// <summary>
        /// Opens a zip archive at fileName, writes every part into it and disposes it once the
        /// parts are added.
        /// </summary>
        public void Save(string fileName)
        {
            using (C1ZipFile zipFile = new C1ZipFile(fileName, true))
            {
                Save(zipFile);
            }
        }

        /// <summary>
        /// Same as the file overload, but the package is written into the caller's stream.
        /// </summary>
        public void Save(Stream stream)
        {
            C1ZipFile zipFile = new C1ZipFile(stream, true);
            Save(zipFile);
        }

        /// <summary>
        /// Writes all package parts in a fixed order. A book with no sheets is rejected through
        /// C1XLBook.Throw before anything is written. chain stays false here; sst becomes true only
        /// when a shared string part is written. Together they decide which workbook relationships
        /// SaveBookRelationships writes and how their ids are numbered.
        /// </summary>
        public void Save(C1ZipFile zipFile)
        {
            if (_book.Sheets.Count == 0)
                C1XLBook.Throw(Strings.CannotSaveEmptyBook, true);
            bool chain = false;
            bool sst = false;
            // The archive is kept in a field so that GetRelationType can search the entries added
            // so far.
            _zipFile = zipFile;

            // Save the relationship part [/_rels/.rels].
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveRelationships(writer);
                    writer.Flush();
                    // XmlWriter.Create with default settings writes UTF-8 with a three-byte
                    // preamble at the start of the stream; moving to position 3 keeps it out of
                    // the entry. Every XML part below repeats this step.
                    stream.Position = 3; // ignore BOM
                    zipFile.Entries.Add(stream, "_rels/.rels");
                }
            }

            // Save the application properties part [/docProps/app.xml]
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveAppProperties(writer);
                    writer.Flush();
                    stream.Position = 3; // ignore BOM
                    zipFile.Entries.Add(stream, "docProps/app.xml");
                }
            }

            // Save the core properties part [/docProps/core.xml]
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveCoreProperties(writer);
                    writer.Flush();
                    stream.Position = 3; // ignore BOM
                    zipFile.Entries.Add(stream, "docProps/core.xml");
                }
            }

            // Save the workbook part [/xl/workbook.xml]
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveBook(writer);
                    writer.Flush();
                    stream.Position = 3; // ignore BOM
                    zipFile.Entries.Add(stream, "xl/workbook.xml");
                }
            }

            // Save theme part /xl/theme/themeX.xml
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveTheme(writer);
                    writer.Flush();
                    stream.Position = 3; // ignore BOM
                    zipFile.Entries.Add(stream, "xl/theme/theme1.xml");
                }
            }

            // Save the worksheet parts (at /xl/worksheets/sheet[NNN].xml)
            using (Storage storage = new Storage(_book))
            {
                for (int i = 0; i < _book.Sheets.Count; i++)
                {
                    // While a sheet is written, _domain is switched to "sheetN" and restored
                    // afterwards. The sheet's own target is recorded under the outer domain
                    // ("xl"), which is the list SaveContextType reads.
                    string old_domain = _domain; // save domain
                    // Sheet parts are numbered from 1 in book order. This matches the sheetId and
                    // rIdN that SaveBook and SaveBookRelationships give to the same index.
                    _domain = "sheet" + (1 + i).ToString();
                    XLSheet sheet = _book.Sheets[i];

                    HLinkPositionCollection hyperlinks = null;
                    using (Stream stream = storage.CreateStream())
                    {
                        using (XmlWriter writer = XmlWriter.Create(stream))
                        {
                            // SaveSheet returns only the external hyperlinks, because it removes
                            // internal ones while writing. A relationship part for the sheet is
                            // therefore written only when at least one external link remains.
                            hyperlinks = SaveSheet(writer, sheet);
                            writer.Flush();
                            stream.Position = 3; //ignore BOM
                            // The target is stored relative to xl/, so SaveContextType can rebuild
                            // the part name /xl/worksheets/sheetN.xml from it.
                            _relations[old_domain].Add("worksheets/" + _domain + ".xml");
                            zipFile.Entries.Add(stream, "xl/worksheets/" + _domain + ".xml");
                        }
                    }

                    // Save the worksheets relationship part (if needed)
                    if (hyperlinks != null && hyperlinks.Count > 0)
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            using (XmlWriter writer = XmlWriter.Create(stream))
                            {
                                SaveSheetRelationships(writer, hyperlinks);
                                writer.Flush();
                                stream.Position = 3;
                                zipFile.Entries.Add(stream, "xl/worksheets/_rels/" + _domain + ".xml.rels");
                            }
                        }
                    }
                    _domain = old_domain; // restore domain
                }
            }

            // Save styles part
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    SaveStyles(writer);
                    writer.Flush();
                    stream.Position = 3;
                    zipFile.Entries.Add(stream, "xl/styles.xml");
                }
            }

            // Save the shared strings part
            if (_book._sst.Count > 0)
            {
                // Written only when the table has entries. Its target is added to the "xl" list,
                // and sst is set so the workbook relationships include it and shift their ids.
                using (MemoryStream stream = new MemoryStream())
                {
                    using (XmlWriter writer = XmlWriter.Create(stream))
                    {
                        SaveSharedStringTable(writer);
                        writer.Flush();
                        stream.Position = 3; //ignore BOM
                        _relations[_domain].Add("sharedStrings.xml");
                        zipFile.Entries.Add(stream, "xl/sharedStrings.xml");
                        sst = true;
                    }
                }
            }

            // Save VBA code part
            if (_book.FileFormat == FileFormat.OpenXmlMacro && _book.vbaCodeData != null && _book.vbaCodeData.Length > 0)
            {
                // The VBA project is copied byte for byte from vbaCodeData. Position is reset to 0
                // because no XML preamble has to be skipped here.
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(_book.vbaCodeData, 0, _book.vbaCodeData.Length);
                    stream.Position = 0;
                    zipFile.Entries.Add(stream, "xl/vbaProject.bin");
                }

                // The "bin" extension is registered once, before SaveContextType writes the
                // Default entries.
                if (!_extensions.ContainsKey("bin"))
                    _extensions.Add("bin", "application/vnd.openxmlformats-officedocument.spreadsheetml.printerSettings");
            }


            // Save workbook relation part
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    // Runs after the sheets and the shared string part, so that sst tells whether
                    // that part exists.
                    SaveBookRelationships(writer, chain, sst);
                    writer.Flush();
                    stream.Position = 3;
                    zipFile.Entries.Add(stream, "xl/_rels/workbook.xml.rels");
                }
            }

            // Content Type
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    // Content types come last. SaveContextType builds part overrides from the "xl"
                    // relation list and from the zip entries, and both are complete only at this
                    // point.
                    SaveContextType(writer);
                    writer.Flush();
                    stream.Position = 3;
                    zipFile.Entries.Add(stream, "[Content_Types].xml");
                }
            }
        }

        /// <summary>
        /// Two styles share a font slot when their ForeColor matches and either both have no font
        /// or their fonts compare equal; one null font and one set font never match.
        /// </summary>
        private static bool FontEquals(XLStyle s1, XLStyle s2)
        {
            if (s1.ForeColor != s2.ForeColor) return false;
            if (s1.Font == null && s2.Font == null) return true;
            if (s1.Font != null && s2.Font != null && s1.Font.Equals(s2.Font)) return true;
            return false;
        }

        /// <summary>
        /// Two styles share a fill slot only when back pattern, pattern color and back color all
        /// match.
        /// </summary>
        private static bool FillEquals(XLStyle s1, XLStyle s2)
        {
            if (s1.BackPattern == s2.BackPattern && s1.PatternColor == s2.PatternColor && s1.BackColor == s2.BackColor)
                return true;
            return false;
        }

        /// <summary>
        /// Two styles share a border slot only when all four sides match in style and color, and
        /// the diagonal flags, diagonal style and diagonal color match as well.
        /// </summary>
        private static bool BorderEquals(XLStyle s1, XLStyle s2)
        {
            if (s1.BorderLeft == s2.BorderLeft && s1.BorderColorLeft == s2.BorderColorLeft &&
				s1.BorderRight == s2.BorderRight && s1.BorderColorRight == s2.BorderColorRight &&
				s1.BorderTop == s2.BorderTop && s1.BorderColorTop == s2.BorderColorTop &&
				s1.BorderBottom == s2.BorderBottom && s1.BorderColorBottom == s2.BorderColorBottom &&
				s1.Diagonal == s2.Diagonal && s1.DiagonalStyle == s2.DiagonalStyle &&
                s1.DiagonalColor == s2.DiagonalColor)
                return true;
            return false;

        }

        private static string GetUnderlineText(XLUnderlineStyle type)
        {
            switch (type)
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

        /// <summary>
        /// Horizontal alignment text for the alignment element; Selection maps to
        /// "centerContinuous". WriteStyle never passes Undefined or General here.
        /// </summary>
        private static string GetAlignmentText(XLAlignHorzEnum alignment)
        {
            switch (alignment)
            {
                case XLAlignHorzEnum.Undefined:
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
            return "none";
        }

        /// <summary>
        /// Vertical alignment text; values outside the switch become "none". WriteStyle skips
        /// Undefined and Bottom before calling this.
        /// </summary>
        private static string GetAlignmentText(XLAlignVertEnum alignment)
        {
            switch (alignment)
            {
                case XLAlignVertEnum.Undefined:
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
            return "none";
        }

        /// <summary>
        /// Maps fill patterns to patternType names. The gray levels map by density: Gray25 to
        /// lightGray, Gray50 to mediumGray and Gray75 to darkGray. Unlisted values fall back to
        /// "none".
        /// </summary>
        private static string GetPatternText(XLPatternEnum pattern)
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

        /// <summary>
        /// Maps line styles to border style names. The dash-dot variants become dashDot,
        /// mediumDashDot, dashDotDot, mediumDashDotDot and slantDashDot; unlisted values become
        /// "none".
        /// </summary>
        private static string GetLineText(XLLineStyleEnum lineStyle)
        {
            switch (lineStyle)
            {
                case XLLineStyleEnum.None:
                    return "none";
                case XLLineStyleEnum.Thin:
                    return "thin";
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
            return "none";
        }

        /// <summary>
        /// Encodes spaces as %20 in relationship targets, except for targets that start with '#',
        /// which stay as they are; "my file.xlsx" becomes "my%20file.xlsx". The first character is
        /// read, so the path is expected to be non-empty.
        /// </summary>
        private string ConvertPath(string path)
        {
            StringBuilder sb = new StringBuilder(path);
            if (sb[0] != '#') sb.Replace(" ", "%20");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the relationship type name for a target. If some zip entry name ends with the
        /// target, the type is taken from the target's last path segment; otherwise the target
        /// counts as an external "hyperlink".
        /// </summary>
        private string GetRelationType(string relation)
        {
            string type = relation;
            if (relation.StartsWith("../") ||
                relation.StartsWith("..\\"))
            {
                type = type.Replace('\\', '/');

                // Every leading "../" is removed, after backslashes have been turned into slashes,
                // so "../../media/image1.png" is searched as "media/image1.png".
                while (type.StartsWith("../"))
                    type = type.Substring(3);
            }

            // Check for hyperlink to zip entry
            bool found = false;
            // The archive is searched as it stands when this is called, so parts added later are
            // not found.
            foreach (C1ZipEntry entry in _zipFile.Entries)
            {
                if (entry.FileName.EndsWith(type)) { found = true; break; }
            }

            if (found)
            {
                StringBuilder sb = new StringBuilder();
                // Walks the original relation text. A '/', a '\\' or a dot at the start of a
                // segment clears the buffer, so only the last segment's letters remain; a digit,
                // or a dot after some letters, stops the walk. "worksheets/sheet1.xml" clears at
                // '/', collects "sheet" and stops at '1'; "sharedStrings.xml" stops at the dot and
                // gives "sharedStrings".
                foreach (char ch in relation)
                {
                    if (char.IsDigit(ch) || (ch == '.' && sb.Length > 0))
                        break;
                    if (ch == '.' || ch == '/' || ch == '\\')
                        sb.Remove(0, sb.Length);
                    else
                        sb.Append(ch);
                }
                return sb.ToString();
            }
            return "hyperlink";
        }

        /// <summary>
        /// Converts to UTC and formats with the "u" pattern (yyyy-MM-dd HH:mm:ssZ), then replaces
        /// the space with 'T' to get the yyyy-MM-ddTHH:mm:ssZ form used for the W3CDTF dates.
        /// </summary>
        private static string GetUniversalTime(DateTime dt)
        {
            StringBuilder sb = new StringBuilder(dt.ToUniversalTime().ToString("u"));
            sb.Replace(' ', 'T');
            return sb.ToString();
        }

        /// <summary>
        /// Turns a zero-based row and column into an A1 reference. The column is built right to
        /// left in base 26 with letters A–Z, subtracting one after each division so that AA follows
        /// Z. Col 25 gives Z. Col 26 gives 26 % 26 = 0, so 'A'; then 26 / 26 = 1, minus one is 0,
        /// so another 'A', giving AA. Row 0 becomes "1", so (0, 26) gives "AA1".
        /// </summary>
        private static string ToA1Format(int row, int col)
        {
            StringBuilder sb = new StringBuilder();

            int c = col;
            while (true)
            {
                char ch = (char)((int)'A' + c % 26);
                sb.Insert(0, new string(ch, 1));
                c = c / 26;
                if (c == 0)
                    break;
                c--;
            }
            sb.Append(1 + row);
            return sb.ToString();
        }

        /// <summary>
        /// A link is internal when the text before its last '!' names a sheet in the book; a link
        /// with no '!' is never internal.
        /// </summary>
        private static bool IsInternalLink(string hlink, C1XLBook book)
        {
            string[] words = hlink.Split('!');
            if (words.Length >= 2)
            {
                // rlen adds up all pieces but the last, plus the '!' between them, so "A!B!C1"
                // yields the name "A!B".
                int rlen = 0;
                for (int i = 0; i < words.Length - 1; i++)
                    rlen += words[i].Length + (i > 0 ? 1 : 0);

                string name = hlink.Substring(0, rlen);
                // A quoted name has its doubled quotes collapsed and its outer quotes trimmed:
                // "'My Sheet'!A1" checks for a sheet named My Sheet.
                if (name.StartsWith("'") && name.EndsWith("'"))
                    name = name.Replace("''", "'").Trim('\'');
                if (book.Sheets.Contains(name))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Built-in names are written as "_xlnm." followed by the built-in name text. Other names
        /// are copied with two changes: characters below 32 become a backslash-x escape with two
        /// uppercase hex digits, and spaces or non-breaking spaces (160) become underscores. "Tax
        /// Rate" becomes "Tax_Rate", and a tab becomes \x09.
        /// </summary>
        private static string GetRangeName(XLNamedRange nr)
        {
            if (nr.IsBuiltInName)
                return string.Format("_xlnm.{0}", XLNamedRange.GetBuiltInName((int)nr._builtInName));

            StringBuilder sb = new StringBuilder(nr.Name);
            for (int i = 0; i < sb.Length; i++)
            {
                if (sb[i] < 32)
                {
                    // The inserted escape is four characters, all 32 or above, so the loop walks
                    // over them without escaping them again.
                    int code = sb[i];
                    sb.Remove(i, 1);
                    sb.Insert(i, string.Format("\\x{0}", code.ToString("X2")));
                }
                else if (sb[i] == ' ' || sb[i] == (char)160)
                {
                    sb[i] = '_';
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the package-level relationships to the two property parts and the workbook. Ids
        /// are given in reverse, rId(count - i), so app.xml is rId3, core.xml is rId2 and the
        /// workbook is rId1.
        /// </summary>
        private void SaveRelationships(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            // A raw newline follows the XML declaration; every part writer in this class does the
            // same.
            writer.WriteRaw(Environment.NewLine);

            // The root element is created in the relationships namespace with an empty prefix, and
            // the xmlns attribute is written with the same URI, so it becomes the default
            // namespace for the children.
            writer.WriteStartElement(string.Empty, "Relationships", _nsRelationships);
            writer.WriteAttributeString("xmlns", _nsRelationships);

            string[,] relations = new string[,] {
                { "docProps/app.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties" },
                { "docProps/core.xml", "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties" },
                { "xl/workbook.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" }
            };

            int count = relations.GetLength(0);
            for (int i = 0; i < count; i++)
            {
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id",
                    "rId" + (count - i).ToString());
                writer.WriteAttributeString("Type", relations[i, 1]);
                writer.WriteAttributeString("Target", relations[i, 0]);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes the extended properties part: fixed application and company text, a HeadingPairs
        /// vector pairing the label "Worksheets" with the sheet count, a TitlesOfParts list with
        /// each sheet name in book order, and an AppVersion taken from this assembly's version.
        /// </summary>
        private void SaveAppProperties(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement(string.Empty, "Properties", _nsExProperties);
            writer.WriteAttributeString("xmlns", _nsExProperties);
            writer.WriteAttributeString("xmlns", "vt", null, _nsPropsVTypes);

            writer.WriteStartElement("Application");
            writer.WriteString("VelteNor Excel");
            writer.WriteEndElement();

            writer.WriteStartElement("DocSecurity");
            writer.WriteString("0");
            writer.WriteEndElement();

            writer.WriteStartElement("ScaleCrop");
            writer.WriteString("false");
            writer.WriteEndElement();

            writer.WriteStartElement("HeadingPairs");

            // This variant vector always holds two items, the label and its count, so its size
            // stays 2 whatever the number of sheets.
            writer.WriteStartElement("vector", _nsPropsVTypes);
            writer.WriteAttributeString("size",
                "2");
            writer.WriteAttributeString("baseType",
                "variant");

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

            writer.WriteStartElement("TitlesOfParts");
            writer.WriteStartElement("vector", _nsPropsVTypes);
            // The size must equal the number of lpstr entries the loop below writes, which is one
            // per sheet.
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

            writer.WriteStartElement("Company");
            writer.WriteString("VelteNor");
            writer.WriteEndElement();

            writer.WriteStartElement("LinksUpToDate");
            writer.WriteString("false");
            writer.WriteEndElement();

            writer.WriteStartElement("SharedDoc");
            writer.WriteString("false");
            writer.WriteEndElement();

            writer.WriteStartElement("HyperlinksChanged");
            writer.WriteString("false");
            writer.WriteEndElement();

            writer.WriteStartElement("AppVersion");

            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = assembly.FullName;

            string[] words = name.Split(',');
            string version = "2.0000";
            if (words.Length > 1)
            {
                words = words[1].Trim().Split('=');
                if (words.Length > 1)
                {
                    words = words[1].Trim().Split('.');
                    if (words.Length > 1)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(words[0]).Append('.');
                        for (int i = 1; i < words.Length; i++) sb.Append(words[i]);
                        try
                        {
                            decimal dec = Convert.ToDecimal(sb.ToString(), CultureInfo.InvariantCulture);
                            version = dec.ToString("0.0000", CultureInfo.InvariantCulture);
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
        /// Writes the core properties part. creator and lastModifiedBy come from the book's Author,
        /// or a fixed default name when Author is null or empty. created and modified use the same
        /// current local time converted to UTC, each typed dcterms:W3CDTF through xsi:type.
        /// </summary>
        private void SaveCoreProperties(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement("cp",
                "coreProperties", _nsCoreProps);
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

            DateTime created = DateTime.Now;
            writer.WriteStartElement("created", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type", 
                _nsXsi, "dcterms:W3CDTF");
            writer.WriteString(GetUniversalTime(created));
            writer.WriteEndElement();

            writer.WriteStartElement("modified", _nsDcTerms);
            writer.WriteAttributeString("xsi", "type",
                _nsXsi, "dcterms:W3CDTF");
            writer.WriteString(GetUniversalTime(created));
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes [Content_Types].xml. It lists one Default per registered extension, then an
        /// Override for the workbook whose type depends on the file format. Then comes an Override
        /// for each "xl" relation target other than hyperlinks and images, followed by fixed
        /// overrides for the theme, the styles, the optional VBA project and the two property
        /// parts.
        /// </summary>
        private void SaveContextType(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Types", _nsContextType);
            writer.WriteAttributeString("xmlns", _nsContextType);

            foreach (string ext in _extensions.Keys)
            {
                writer.WriteStartElement("Default");
                writer.WriteAttributeString("Extension", ext);
                writer.WriteAttributeString("ContentType", _extensions[ext]);
                writer.WriteEndElement();
            }

            // Template formats put "template" into the content type and all other formats put
            // "sheet"; for OpenXmlMacro this gives
            // application/vnd.ms-excel.sheet.macroEnabled.main+xml.
            string type = _book.FileFormat == FileFormat.OpenXmlTemplate ? "template" : "sheet";

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/xl/workbook.xml");
            if (_book.FileFormat == FileFormat.OpenXmlMacro)
            {
                writer.WriteAttributeString("ContentType",
                    "application/vnd.ms-excel." + type + ".macroEnabled.main+xml");
            }
            else
            {
                writer.WriteAttributeString("ContentType",
                    "application/vnd.openxmlformats-officedocument.spreadsheetml." + type + ".main+xml");
            }
            writer.WriteEndElement();


            // Each target is classified by GetRelationType, which depends on the zip entries added
            // earlier. "worksheets/sheet1.xml" yields "sheet", renamed to "worksheet", so the
            // PartName is /xl/worksheets/sheet1.xml with a ...spreadsheetml.worksheet+xml type.
            // "sharedStrings.xml" yields ...spreadsheetml.sharedStrings+xml.
            foreach (string target in _relations[_domain])
            {
                type = GetRelationType(target);
                if (!type.StartsWith("hyperlink") && type != "image")
                {
                    if (type == "sheet") type = "worksheet";
                    writer.WriteStartElement("Override");
                    writer.WriteAttributeString("PartName", "/" + _domain + '/' + target);

                    // Drawing parts do not belong to the spreadsheetml group, so their content
                    // type leaves out that segment.
                    if (type == "drawing")
                    {
                        writer.WriteAttributeString("ContentType",
                           "application/vnd.openxmlformats-officedocument." + type + "+xml");
                    }
                    else
                    {
                        writer.WriteAttributeString("ContentType",
                            "application/vnd.openxmlformats-officedocument.spreadsheetml." + type + "+xml");
                    }
                    writer.WriteEndElement();
                }
            }

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/xl/theme/theme1.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.theme+xml");
            writer.WriteEndElement();

            writer.WriteStartElement("Override");
            writer.WriteAttributeString("PartName", "/xl/styles.xml");
            writer.WriteAttributeString("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml");
            writer.WriteEndElement();

            // The VBA override is written only for macro files with a non-empty project GUID.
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

        /// <summary>
        /// Writes a fixed theme part named "Office Theme". Colors come from the book's "Office"
        /// color schema by position. Index 1 is dk1 and 0 is lt1; 3 is dk2 and 2 is lt2; 4 to 9 are
        /// accent1 to accent6; 10 is hlink and 11 is folHlink. The array therefore needs at least
        /// 12 entries. Fonts, fills, lines and effects come from the literal tables below.
        /// </summary>
        private void SaveTheme(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement("a", "theme", _nsMainDrawing);
            writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
            writer.WriteAttributeString("name", "Office Theme");

            writer.WriteStartElement("themeElements", _nsMainDrawing);

            Color[] colors = _book.GetColorSchema("Office");

            writer.WriteStartElement("clrScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");

            writer.WriteStartElement("dk1", _nsMainDrawing);
            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "windowText");
            // dk1 and lt1 are system colors (windowText and window), with the schema color kept as
            // lastClr; every color here uses the hex string from its third character on.
            writer.WriteAttributeString("lastClr", XLStyle.GetHexColor(colors[1]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("lt1", _nsMainDrawing);
            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "window");
            writer.WriteAttributeString("lastClr", XLStyle.GetHexColor(colors[0]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("dk2", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(colors[3]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("lt2", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(colors[2]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            for (int i = 1; i <= 6; i++)
            {
                writer.WriteStartElement("accent" + i.ToString(), _nsMainDrawing);
                writer.WriteStartElement("srgbClr", _nsMainDrawing);
                writer.WriteAttributeString("val", XLStyle.GetHexColor(colors[3 + i]).Substring(2));
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            writer.WriteStartElement("hlink", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(colors[10]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("folHlink", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(colors[11]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteStartElement("fontScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");

            // Each row holds a script code, a major-font typeface and a minor-font typeface. The
            // major list writes column 1 for every script. The minor list writes column 2 when it
            // is set and column 1 otherwise, so "Hant" gets its own minor typeface while "Jpan"
            // reuses its major one. Empty strings are written as empty typeface attributes.
            string[,] charSet = new string[,] {
                { "Grek", string.Empty, string.Empty },
                { "Cyrl", string.Empty, string.Empty },
                { "Jpan", "ＭＳ Ｐゴシック", string.Empty },
                { "Hang", "맑은 고딕", string.Empty },
                { "Hans", "宋体", string.Empty },
                { "Hant", "微軟正黑體", "新細明體" },
                { "Arab", "Times New Roman", "Arial"},
                { "Hebr", "Times New Roman", "Arial" },
                { "Thai", "Angsana New", "Cordia New" },
                { "Ethi", "Nyala", string.Empty },
                { "Beng", "Vrinda", string.Empty },
                { "Gujr", "Shruti", string.Empty },
                { "Khmr", "MoolBoran", "DaunPenh" },
                { "Knda", "Tunga", string.Empty },
                { "Guru", "Raavi", string.Empty },
                { "Cans", "Euphemia", string.Empty },
                { "Cher", "Plantagenet Cherokee", string.Empty },
                { "Yiii", "Microsoft Yi Baiti", string.Empty },
                { "Tibt", "Microsoft Himalaya", string.Empty },
                { "Thaa", "MV Boli", string.Empty },
                { "Deva", "Mangal", string.Empty },
                { "Telu", "Gautami", string.Empty },
                { "Taml", "Latha", string.Empty },
                { "Syrc", "Estrangelo Edessa", string.Empty },
                { "Orya", "Kalinga", string.Empty },
                { "Mlym", "Kartika", string.Empty },
                { "Laoo", "DokChampa", string.Empty },
                { "Sinh", "Iskoola Pota", string.Empty },
                { "Mong", "Mongolian Baiti", string.Empty },
                { "Viet", "Times New Roman", "Arial" },
            };

            writer.WriteStartElement("majorFont", _nsMainDrawing);
            writer.WriteStartElement("latin", _nsMainDrawing);
            writer.WriteAttributeString("typeface", "Cambria");
            writer.WriteEndElement();

            writer.WriteStartElement("ea", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();

            writer.WriteStartElement("cs", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();

            // Both font lists loop over the same rows, so the major and minor schemes name the
            // same scripts in the same order.
            int scriptCount = charSet.GetLength(0);
            for (int i = 0; i < scriptCount; i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", charSet[i, 0]);
                writer.WriteAttributeString("typeface", charSet[i, 1]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("minorFont", _nsMainDrawing);
            writer.WriteStartElement("latin", _nsMainDrawing);
            writer.WriteAttributeString("typeface", "Calibri");
            writer.WriteEndElement();

            writer.WriteStartElement("ea", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();

            writer.WriteStartElement("cs", _nsMainDrawing);
            writer.WriteAttributeString("typeface", string.Empty);
            writer.WriteEndElement();

            for (int i = 0; i < scriptCount; i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", charSet[i, 0]);
                string typeface = charSet[i, 2];
                if (typeface != string.Empty)
                    writer.WriteAttributeString("typeface", typeface);
                else
                    writer.WriteAttributeString("typeface", charSet[i, 1]);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("fmtScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");

            writer.WriteStartElement("fillStyleLst", _nsMainDrawing);
            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement(); // </a:solidFill>

            // Each row is one gradient stop: position, tint, shade and satMod. WriteGradFill
            // leaves out empty fields, so the first stop here gets tint, shade and satMod and the
            // last gets only tint and satMod.
            string[,] gfills = new string[,] {
                { "0", "50000", "98000", "300000" },
                { "25000", "37000", "98000", "300000" },
                { "100000", "5000", string.Empty, "350000" }
            };
            WriteGradFill(writer, gfills, true);

            gfills = new string[,] {
                { "0", string.Empty, "75000", "160000" },
                { "62000", string.Empty, string.Empty, "125000" },
                { "100000", "80000", string.Empty, "140000" }
            };
            // The second gradient in the fill list is written unscaled; the two background
            // gradients further down are scaled.
            WriteGradFill(writer, gfills, false);
            writer.WriteEndElement(); // </a:fillStyleLst>


            // Widths for the three ln entries. Each line gets round caps, a single compound line,
            // centered alignment, a phClr scheme color and a solid preset dash.
            string[,] linestyles = new string[,] {
                { "6350", "solid" },
                { "25400", "solid" },
                { "34925", "solid" }
            };

            writer.WriteStartElement("lnStyleLst", _nsMainDrawing);
            // Runs three times, once per linestyles row.
            for (int i = 0; i < gfills.GetLength(0); i++)
            {
                writer.WriteStartElement("ln", _nsMainDrawing);
                writer.WriteAttributeString("w", linestyles[i, 0]);
                writer.WriteAttributeString("cap", "rnd");
                writer.WriteAttributeString("cmpd", "sng");
                writer.WriteAttributeString("algn", "ctr");

                writer.WriteStartElement("solidFill", _nsMainDrawing);
                writer.WriteStartElement("schemeClr", _nsMainDrawing);
                writer.WriteAttributeString("val", "phClr");
                writer.WriteEndElement();
                writer.WriteEndElement(); // </a:solidFill>

                writer.WriteStartElement("prstDash", _nsMainDrawing);
                writer.WriteAttributeString("val", linestyles[i, 1]);
                writer.WriteEndElement();
                writer.WriteEndElement(); //</a:ln>
            }
            writer.WriteEndElement(); //</a:lnStyleLst>

            // Each row is one effectStyle, read by column position. Column 0 is blurRad. Column 1
            // is stA, and a value there switches the element from outerShdw to reflection. Columns
            // 2 to 5 are endPos, dist, dir and sy. Column 6 is the alpha of a black srgbClr.
            // Columns 7 and 8 are the camera and light rig rotation rev. Columns 9 to 12 are
            // contourW, prstMaterial, bevel width and bevel height. Empty cells are skipped.
            string[,] effects = new string[,] {
                { "63500", string.Empty, string.Empty, "25400",
                    "5400000", string.Empty, 
                    "43137", string.Empty, string.Empty, string.Empty, 
                    string.Empty, string.Empty, string.Empty },
                { "50800", string.Empty, string.Empty,
                    "38100",
                    "5400000", string.Empty,
                    "45882", "0", 
                    "16500000", "12700", 
                    "powder", string.Empty,
                    "50800" },
                { "12700", "25000",
                    "28000", "38100",
                    "5400000", "-100000", 
                    string.Empty, "0", 
                    "0", string.Empty, 
                    string.Empty, "139700", 
                    "38100" }
            };

            writer.WriteStartElement("effectStyleLst", _nsMainDrawing);
            for (int i = 0; i < effects.GetLength(0); i++)
            {
                writer.WriteStartElement("effectStyle", _nsMainDrawing);
                writer.WriteStartElement("effectLst", _nsMainDrawing);
                string name = effects[i, 0];
                string reflection = effects[i, 1];
                string endPosition = effects[i, 2];
                string distance = effects[i, 3];
                string direction = effects[i, 4];
                string heightDistortion = effects[i, 5];
                // Only row 2 has a column 1 value, so it writes a reflection; rows 0 and 1 write
                // outerShdw.
                writer.WriteStartElement((reflection != string.Empty) ? "reflection" :
                    "outerShdw", _nsMainDrawing);

                if (name != string.Empty) writer.WriteAttributeString("blurRad", name);
                if (reflection != string.Empty) writer.WriteAttributeString("stA", reflection);
                if (endPosition != string.Empty) writer.WriteAttributeString("endPos", endPosition);
                if (distance != string.Empty) writer.WriteAttributeString("dist", distance);
                if (direction != string.Empty) writer.WriteAttributeString("dir", direction);
                if (heightDistortion != string.Empty) writer.WriteAttributeString("sy", heightDistortion);

                string alpha = effects[i, 6];
                // A black color with alpha is written only when column 6 is set, which is true for
                // rows 0 and 1.
                if (alpha != string.Empty)
                {
                    writer.WriteStartElement("srgbClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "000000");
                    writer.WriteStartElement("alpha", _nsMainDrawing);
                    writer.WriteAttributeString("val", alpha);
                    writer.WriteEndElement(); //alpha
                    writer.WriteEndElement(); //srgbClr
                }

                writer.WriteEndElement(); //outerShdw
                writer.WriteEndElement();// effectLst

                string angleOneXOne = effects[i, 7];
                string angleOneYOne = effects[i, 8];
                string distortionXOne = effects[i, 9];
                string heightDistortionOne = effects[i, 10];
                string materialOne = effects[i, 11];
                string heightDistortionY = effects[i, 12];

                // The 3-D scene and shape elements are written only when column 7 or 8 is set. Row
                // 0 has neither, so it gets only the shadow list; rows 1 and 2 get both a camera
                // and a light rig.
                if ((angleOneXOne != string.Empty) || (angleOneYOne != string.Empty))
                {
                    writer.WriteStartElement("scene3d", _nsMainDrawing);
                    if (angleOneXOne != string.Empty)
                    {
                        writer.WriteStartElement("camera", _nsMainDrawing);
                        writer.WriteAttributeString("prst", "orthographicFront");
                        writer.WriteAttributeString("fov", "0");
                        writer.WriteStartElement("rot", _nsMainDrawing);
                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", angleOneXOne);
                        writer.WriteEndElement(); //rot
                        writer.WriteEndElement(); //cam
                    }
                    if (angleOneYOne != string.Empty)
                    {
                        writer.WriteStartElement("lightRig", _nsMainDrawing);
                        // A light rig rotation other than "0" selects the contrasting rig. Row 1
                        // ("16500000") uses contrasting and row 2 ("0") uses threePt.
                        writer.WriteAttributeString("rig", (angleOneYOne != "0") ?
                            "contrasting" :
                            "threePt");
                        writer.WriteAttributeString("dir", "t");
                        writer.WriteStartElement("rot", _nsMainDrawing);
                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", angleOneYOne);
                        writer.WriteEndElement(); //rot
                        writer.WriteEndElement(); //lightRig
                    }
                    writer.WriteEndElement();//scene3d

                    // sp3d is written whenever scene3d is, carrying only the attributes the row
                    // has. Row 1 writes contourW, prstMaterial and a bevel height; row 2 writes a
                    // bevel with width and height.
                    writer.WriteStartElement("sp3d", _nsMainDrawing);
                    if (distortionXOne != string.Empty) writer.WriteAttributeString("contourW", distortionXOne);
                    if (heightDistortionOne != string.Empty)
                        writer.WriteAttributeString("prstMaterial", heightDistortionOne);
                    writer.WriteStartElement("bevelT", _nsMainDrawing);
                    if (materialOne != string.Empty) writer.WriteAttributeString("w", materialOne);
                    if (heightDistortionY != string.Empty) writer.WriteAttributeString("h", heightDistortionY);
                    writer.WriteEndElement();
                    writer.WriteStartElement("contourClr", _nsMainDrawing);
                    writer.WriteStartElement("schemeClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "phClr");
                    writer.WriteEndElement(); //schemeColor
                    writer.WriteEndElement(); //contourClr
                    writer.WriteEndElement(); //sp3d
                }

                writer.WriteEndElement(); //effectStyle
            }
            writer.WriteEndElement(); // effectStyleLst

            // The background fill list mirrors the fill list: a solid phClr fill followed by two
            // gradients, both scaled.
            writer.WriteStartElement("bgFillStyleLst", _nsMainDrawing);
            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement(); // </a:solidFill>

            gfills = new string[,] {
                { "0", string.Empty, "75000", "250000" },
                { "20000", string.Empty, "85000", "175000" },
                { "100000", "5000", string.Empty, "350000" }
            };
            WriteGradFill(writer, gfills, true);

            gfills = new string[,] {
                { "0", string.Empty, "50000", "145000" },
                { "30000", string.Empty, "65000", "155000" },
                { "100000", "60000", string.Empty, "170000" }
            };
            WriteGradFill(writer, gfills, true);

            writer.WriteEndElement(); // bgFillStyleLst

            writer.WriteEndElement(); // fmtScheme
            writer.WriteEndElement(); // themeElements

            // The empty objectDefaults and extraClrSchemeLst elements close the theme.
            writer.WriteStartElement("objectDefaults", _nsMainDrawing);
            writer.WriteEndElement();

            writer.WriteStartElement("extraClrSchemeLst", _nsMainDrawing);
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes one gradFill from a stop table. Each stop uses the phClr placeholder, with its
        /// optional tint, shade and satMod children in that order. A linear direction with a fixed
        /// angle and the scaled flag follows the stop list.
        /// </summary>
        private void WriteGradFill(XmlWriter writer, string[,] gfills, bool scaled)
        {
            writer.WriteStartElement("gradFill", _nsMainDrawing);
            writer.WriteAttributeString("rotWithShape", "1");
            writer.WriteStartElement("gsLst", _nsMainDrawing);
            for (int i = 0; i < gfills.GetLength(0); i++)
            {
                writer.WriteStartElement("gs", _nsMainDrawing);
                writer.WriteAttributeString("pos", gfills[i, 0]);
                writer.WriteStartElement("schemeClr", _nsMainDrawing);
                writer.WriteAttributeString("val", "phClr");
                if (gfills[i, 1].Length > 0)
                {
                    writer.WriteStartElement("tint", _nsMainDrawing);
                    writer.WriteAttributeString("val", gfills[i, 1]);
                    writer.WriteEndElement();
                }
                if (gfills[i, 2].Length > 0)
                {
                    writer.WriteStartElement("shade", _nsMainDrawing);
                    writer.WriteAttributeString("val", gfills[i, 2]);
                    writer.WriteEndElement();
                }
                if (gfills[i, 3].Length > 0)
                {
                    writer.WriteStartElement("satMod", _nsMainDrawing);
                    writer.WriteAttributeString("val", gfills[i, 3]);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement(); // </a:schemeClr>
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement("lin", _nsMainDrawing);
            writer.WriteAttributeString("ang", "16200000");
            writer.WriteAttributeString("scaled", scaled ? "1" : "0");
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes styles.xml. Non-XF styles become cellXfs entries in book order, and that index is
        /// what SaveSheet writes into "s" attributes. Fonts, fills and borders are deduplicated
        /// with the Equals helpers, and each cellXfs entry points at the first matching slot. dxfs
        /// are written for every conditional formatting rule of every sheet, in the order SaveSheet
        /// gives out dxfId values.
        /// </summary>
        private void SaveStyles(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement("styleSheet", _nsMain);

            // write number formats
            int count = 0;
            // The count is worked out first because the count attribute has to be written before
            // the numFmt children; only format ids from 176 up are written here.
            foreach (short key in _book._formats.Keys)
            {
                if (key >= 176)
                    count++;
            }

            if (count > 0)
            {
                writer.WriteStartElement("numFmts");
                writer.WriteAttributeString("count", count.ToString());
                foreach (short key in _book._formats.Keys)
                {
                    if (key >= 176)
                    {
                        writer.WriteStartElement("numFmt");
                        writer.WriteAttributeString("numFmtId", key.ToString());
                        writer.WriteAttributeString("formatCode", _book._formats[key]);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }

            List<XLStyle> styles = new List<XLStyle>();
            List<XLStyle> fonts = new List<XLStyle>();
            List<XLStyle> patterns = new List<XLStyle>();
            List<XLStyle> borders = new List<XLStyle>();

            // The fill list starts with two entries, a default style and one with the Gray12
            // pattern, so fills 0 and 1 exist even when no style uses them.
            XLStyle style1 = new XLStyle(_book);// default
            XLStyle style2 = new XLStyle(_book);
            style2.BackPattern = XLPatternEnum.Gray12; // default
            patterns.Add(style1);
            patterns.Add(style2);

            // normal becomes the first non-null font met; font slots added for styles without a
            // font of their own are written with it.
            XLFont normal = null;

            for (int index = 0; index < _book._styles.Count; index++)
            {
                XLStyle style = _book._styles[index];
                // IsStyleXF styles are kept out of cellXfs but still contribute to the font, fill
                // and border slots.
                if (!style.IsStyleXF)
                {
                    styles.Add(style); // non-generic styles only
                }

                bool found = false;
                foreach (XLStyle xfont in fonts)
                {
                    if (FontEquals(style, xfont))
                    {
                        found = true;
                        break;
                    }
                }
                // A style without a font is added only after an earlier style has supplied one, so
                // leading font-less styles create no slot. Say styles 0 and 1 have no font and
                // style 2 has font F: F becomes normal and takes slot 0. A later font-less style
                // matches no slot that has a font, so it adds a slot, which is written with F.
                if (style.Font != null || normal != null)
                {
                    if (!found)
                    {
                        if (normal == null) normal = style.Font;
                        fonts.Add(style);
                    }
                }

                bool pv = false;
                foreach (XLStyle xpattern in patterns)
                {
                    if (FillEquals(style, xpattern))
                    {
                        pv = true;
                        break;
                    }
                }
                // Styles 0 to 20 never add fill slots; only styles after them can. An early style
                // whose fill matches neither seed gets fillId 0 when its xf is written.
                if (!pv && index > 20) // save only "custom" patterns
                    patterns.Add(style);

                bool bv = false;
                foreach (XLStyle xborder in borders)
                {
                    if (BorderEquals(style, xborder))
                    {
                        bv = true;
                        break;
                    }
                }
                // Border slots have no seed, so the first style always adds slot 0.
                if (!bv)
                    borders.Add(style);
            }

            // write fonts
            writer.WriteStartElement("fonts");
            writer.WriteAttributeString("count", fonts.Count.ToString());
            foreach (XLStyle xf in fonts)
            {
                // Each font slot is written by finding the equal font in the book's font list and
                // writing that one; a slot with no equal book font writes no element.
                XLFont xlf = (xf._font != null) ? xf._font : normal;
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

            // write patterns
            writer.WriteStartElement("fills");
            writer.WriteAttributeString("count", patterns.Count.ToString());
            foreach (XLStyle xp in patterns)
            {
                writer.WriteStartElement("fill");
                writer.WriteStartElement("patternFill");
                writer.WriteAttributeString("patternType", GetPatternText(xp.BackPattern));

                // BackColor is written as fgColor, with theme lookup, and PatternColor as bgColor,
                // without theme lookup; transparent colors are left out.
                if (XLStyle.IsTransparent(xp.BackColor) == false)
                    WriteColor(writer, "fgColor", xp.BackColor);

                if (XLStyle.IsTransparent(xp.PatternColor) == false)
                    WriteColor(writer, "bgColor", xp.PatternColor, false, false);

                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // write borders
            writer.WriteStartElement("borders");
            writer.WriteAttributeString("count", borders.Count.ToString());
            foreach (XLStyle xb in borders)
            {
                writer.WriteStartElement("border");
                // Backward sets diagonalUp and Forward sets diagonalDown; any other value writes
                // neither.
                switch (xb.Diagonal)
                {
                    case XLDiagonalFlags.Backward:
                        writer.WriteAttributeString("diagonalUp", "1");
                        break;
                    case XLDiagonalFlags.Forward:
                        writer.WriteAttributeString("diagonalDown", "1");
                        break;
                }
                // Each side element is always written, and is empty when its style is None; the
                // color is added only when the style is set and the color is not transparent.
                writer.WriteStartElement("left");
                if (xb.BorderLeft != XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetLineText(xb.BorderLeft));
                    if (XLStyle.IsTransparent(xb.BorderColorLeft) == false)
                        WriteColor(writer, "color", xb.BorderColorLeft);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("right");
                if (xb.BorderRight != XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetLineText(xb.BorderRight));
                    if (XLStyle.IsTransparent(xb.BorderColorRight) == false)
                        WriteColor(writer, "color", xb.BorderColorRight);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("top");
                if (xb.BorderTop != XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetLineText(xb.BorderTop));
                    if (XLStyle.IsTransparent(xb.BorderColorTop) == false)
                        WriteColor(writer, "color", xb.BorderColorTop);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("bottom");
                if (xb.BorderBottom != XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetLineText(xb.BorderBottom));
                    if (XLStyle.IsTransparent(xb.BorderColorBottom) == false)
                        WriteColor(writer, "color", xb.BorderColorBottom);
                }
                writer.WriteEndElement();

                writer.WriteStartElement("diagonal");
                if (xb.DiagonalStyle != XLLineStyleEnum.None)
                {
                    writer.WriteAttributeString("style", GetLineText(xb.DiagonalStyle));
                    if (XLStyle.IsTransparent(xb.DiagonalColor) == false)
                        WriteColor(writer, "color", xb.DiagonalColor);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("sellaRexXfs");
            // The single sellaRexXfs entry uses ids 0 and xfId -1. As a result it gets no xfId
            // attribute, and no alignment or protection flags beyond those tied to the ids.
            XLStyle def_style = new XLStyle(_book); // default
            WriteStyle(writer, def_style, 0, 0, 0, -1);
            writer.WriteEndElement();

            // Index i in this list is the "s" value SaveSheet writes for styles[i]. The font, fill
            // and border ids are the first slot the matching helper reports equal, or 0 when none
            // does.
            writer.WriteStartElement("cellXfs");
            writer.WriteAttributeString("count", styles.Count.ToString());
            for (int i = 0; i < styles.Count; i++)
            {
                XLStyle xstyle = styles[i];
                int fontId = 0, fillId = 0, borderId = 0;

                for (int nf = 0; nf < fonts.Count; nf++)
                {
                    XLStyle pattern = fonts[nf];
                    if (FontEquals(xstyle, pattern))
                    {
                        fontId = nf;
                        break;
                    }
                }

                for (int np = 0; np < patterns.Count; np++)
                {
                    XLStyle pattern = patterns[np];
                    if (FillEquals(xstyle, pattern))
                    {
                        fillId = np;
                        break;
                    }
                }

                for (int nb = 0; nb < borders.Count; nb++)
                {
                    XLStyle bord = borders[nb];
                    if (BorderEquals(xstyle, bord))
                    {
                        borderId = nb;
                        break;
                    }
                }

                WriteStyle(writer, xstyle, fontId, fillId, borderId, 0);
            }
            writer.WriteEndElement();

            // Current Cell Styles
            writer.WriteStartElement("sellaRexs");
            bool hyperlinkStyle = false;
            writer.WriteAttributeString("count", hyperlinkStyle ? "2" : "1");
            writer.WriteStartElement("sellaRex");
            if (hyperlinkStyle)
            {
                writer.WriteAttributeString("name", "Hyperlink");
                writer.WriteAttributeString("xfId", "1");
                writer.WriteAttributeString("builtinId", "8");
            }
            writer.WriteAttributeString("name", "Normal");
            writer.WriteAttributeString("xfId", "0");
            writer.WriteAttributeString("builtinId", "0");
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Dxf Styles
            writer.WriteStartElement("dxfs");
            // Rules are gathered from every sheet in book order and from every conditional
            // formatting in list order. SaveSheet gives the same rules dxfId 0, 1, 2... from
            // _dxfId in that order, so the n-th dxf here serves the n-th rule written.
            List<XLConditionalFormattingRule> rules = new List<XLConditionalFormattingRule>();
            foreach (object so in _book.Sheets)
            {
                if (so is XLSheet)
                {
                    foreach (XLConditionalFormatting cf in ((XLSheet)so).ConditionalFormattings)
                    {
                        rules.AddRange(cf.Rules);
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

                    if (rule.Font.Underline != XLUnderlineStyle.None)
                    {
                        writer.WriteStartElement("u");
                        // Single underline is what a bare u element means, so val is written only
                        // for the other underline kinds.
                        if (rule.Font.Underline != XLUnderlineStyle.Single)
                            writer.WriteAttributeString("val", GetUnderlineText(rule.Font.Underline));
                        writer.WriteEndElement();
                    }

                    if (rule.Font.Strikeout)
                    {
                        writer.WriteStartElement("strike");
                        writer.WriteEndElement();
                    }

                    if (XLStyle.IsTransparent(rule.Font.FontColor) == false)
                        WriteColor(writer, "color", rule.Font.FontColor);

                    writer.WriteEndElement();
                }

                if (rule.Pattern != null)
                {
                    writer.WriteStartElement("fill");
                    writer.WriteStartElement("patternFill");

                    // A pattern of None leaves out patternType; the foreground color is left out
                    // when it is transparent or the automatic color.
                    if (rule.Pattern.Pattern != XLPatternEnum.None)
                        writer.WriteAttributeString("patternType", GetPatternText(rule.Pattern.Pattern));

                    if (XLStyle.IsTransparent(rule.Pattern.ForeColor) == false && XLStyle.IsAuto(rule.Pattern.ForeColor) == false)
                        WriteColor(writer, "fgColor", rule.Pattern.ForeColor);

                    if (XLStyle.IsTransparent(rule.Pattern.BackColor) == false)
                        WriteColor(writer, "bgColor", rule.Pattern.BackColor);

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                if (rule.Border != null)
                {
                    writer.WriteStartElement("border");
                    writer.WriteStartElement("left");
                    if (rule.Border.LeftBorder != XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetLineText(rule.Border.LeftBorder));
                        // Border colors in dxfs go through the onlyRgb path, so they come out as
                        // rgb or auto, never as a theme or indexed color.
                        WriteColor(writer, "color", rule.Border.LeftColor, true);
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("right");
                    if (rule.Border.RightBorder != XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetLineText(rule.Border.RightBorder));
                        WriteColor(writer, "color", rule.Border.RightColor, true);
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("top");
                    if (rule.Border.TopBorder != XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetLineText(rule.Border.TopBorder));
                        WriteColor(writer, "color", rule.Border.TopColor, true);
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("bottom");
                    if (rule.Border.BottomBorder != XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetLineText(rule.Border.BottomBorder));
                        WriteColor(writer, "color", rule.Border.BottomColor, true);
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("vertical");
                    if (rule.Border.DiagonalStyle != XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetLineText(rule.Border.DiagonalStyle));
                        WriteColor(writer, "color", rule.Border.DiagonalColor, true);
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("horizontal");
                    if (rule.Border.DiagonalStyle != XLLineStyleEnum.None)
                    {
                        writer.WriteAttributeString("style", GetLineText(rule.Border.DiagonalStyle));
                        WriteColor(writer, "color", rule.Border.DiagonalColor, true);
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // Table Styles
            writer.WriteStartElement("tableStyles");
            writer.WriteAttributeString("count", "0");
            // No table styles are defined; only the default table style name is set.
            writer.WriteAttributeString("defaultTableStyle", "TableStyleMedium9");
            writer.WriteEndElement();

            // Indexed Colors
            if (_book.Palette != null && _book.Palette.Length > 8)
            {
                // The palette is written as indexedColors only when it has more than 8 entries,
                // one rgbColor per entry in palette order.
                writer.WriteStartElement("colors");

                writer.WriteStartElement("indexedColors");
                for (int i = 0; i < _book.Palette.Length; i++)
                {
                    Color clr = _book.Palette[i];

                    writer.WriteStartElement("rgbColor");
                    writer.WriteAttributeString("rgb", XLStyle.GetHexColor(clr));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes one xf element. A negative xfId marks the single style-level entry: it gets no
        /// xfId attribute, no applyAlignment or applyProtection and no protection element, though
        /// an alignment element can still appear. The apply flags are written only for ids other
        /// than zero, so slot 0 counts as the unapplied default.
        /// </summary>
        private void WriteStyle(XmlWriter writer, XLStyle style, int fontId, int fillId, int borderId, int xfId)
        {
            writer.WriteStartElement("xf");
            // An empty Format uses number format 0; any other format asks the style for its format
            // index.
            int numId = style.Format == string.Empty ? 0 : style.GetFormatIndex();
            writer.WriteAttributeString("numFmtId", numId.ToString());
            writer.WriteAttributeString("fontId", fontId.ToString());
            writer.WriteAttributeString("fillId", fillId.ToString());
            writer.WriteAttributeString("borderId", borderId.ToString());
            if (xfId >= 0) writer.WriteAttributeString("xfId", xfId.ToString());

            // apply attributes
            if (fontId != 0) writer.WriteAttributeString("applyFont", "1");
            if (fillId != 0) writer.WriteAttributeString("applyFill", "1");
            if (borderId != 0) writer.WriteAttributeString("applyBorder", "1");
            if (numId != 0) writer.WriteAttributeString("applyNumberFormat", "1");

            // Alignment is needed when any property differs from the defaults: General or
            // Undefined horizontally, Bottom or Undefined vertically, and no wrap, rotation,
            // indent, shrink or explicit direction. For example, Center with Bottom sets alignment
            // but writes only horizontal="center".
            bool alignment =
                style.WordWrap || style.Rotation != 0 || style.Indent != 0 ||
                style.ShrinkToFit || style.Direction != XLReadDirectionEnum.Context ||
                (style.AlignHorz != XLAlignHorzEnum.Undefined &&
                    style.AlignHorz != XLAlignHorzEnum.General) ||
                (style.AlignVert != XLAlignVertEnum.Undefined &&
                    style.AlignVert != XLAlignVertEnum.Bottom);

            if (alignment && xfId >= 0)
                writer.WriteAttributeString("applyAlignment", "1");

            if (!style.Locked && xfId >= 0)
                writer.WriteAttributeString("applyProtection", "1");


            if (alignment)
            {
                writer.WriteStartElement("alignment");

                if (style.AlignHorz != XLAlignHorzEnum.Undefined &&
                    style.AlignHorz != XLAlignHorzEnum.General)
                    writer.WriteAttributeString("horizontal", GetAlignmentText(style.AlignHorz));

                if (style.AlignVert != XLAlignVertEnum.Undefined &&
                    style.AlignVert != XLAlignVertEnum.Bottom)
                    writer.WriteAttributeString("vertical", GetAlignmentText(style.AlignVert));

                // Rotation is left out for Fill and Selection horizontal alignment even when it is
                // set.
                if (style.Rotation != 0 &&
                    style.AlignHorz != XLAlignHorzEnum.Fill &&
                    style.AlignHorz != XLAlignHorzEnum.Selection)
                    writer.WriteAttributeString("textRotation", style.Rotation.ToString());

                if (style.ShrinkToFit)
                    writer.WriteAttributeString("shrinkToFit", "1");

                // readingOrder is the numeric value of the direction enum.
                if (style.Direction != XLReadDirectionEnum.Context)
                    writer.WriteAttributeString("readingOrder", ((int)style.Direction).ToString());

                if (style.WordWrap)
                    writer.WriteAttributeString("wrapText", "1");

                if (style.Indent != 0)
                    writer.WriteAttributeString("indent", style.Indent.ToString());

                writer.WriteEndElement();
            }

            if (!style.Locked && xfId >= 0)
            {
                writer.WriteStartElement("protection");
                writer.WriteAttributeString("locked", "0");
                writer.WriteEndElement();
            }


            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes workbook.xml: file version, the optional VBA code names, one book view, the sheet
        /// list, defined names, calculation settings and the web publishing code page. Sheet i
        /// (from 0) gets sheetId i+1 and r:id rId(i+1), which SaveBookRelationships maps to
        /// worksheets/sheet(i+1).xml.
        /// </summary>
        private void SaveBook(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement(string.Empty, "workbook", _nsMain);
            writer.WriteAttributeString("xmlns", _nsMain);
            writer.WriteAttributeString("xmlns", "r", null, _nsOfficeRelationships);

            writer.WriteStartElement("fileVersion");
            writer.WriteAttributeString("appName", "xl");
            writer.WriteAttributeString("lastEdited", "4");
            writer.WriteAttributeString("lowestEdited", "4");
            writer.WriteAttributeString("rupBuild", "4505");

            // The fileVersion codeName is the VBA GUID in braces form, upper-cased, written only
            // for macro files with a non-empty GUID.
            if (_book.FileFormat == FileFormat.OpenXmlMacro && _book.vbaCodeGuid != Guid.Empty)
                writer.WriteAttributeString("codeName", _book.vbaCodeGuid.ToString("B").ToUpper());
            writer.WriteEndElement();

            writer.WriteStartElement("workbookPr");
            // workbookPr gets the VBA code name only for macro files that have one.
            if (_book.FileFormat == FileFormat.OpenXmlMacro && !string.IsNullOrEmpty(_book.vbaCodeName))
                writer.WriteAttributeString("codeName", _book.vbaCodeName);
            writer.WriteEndElement();

            writer.WriteStartElement("bookViews");
            writer.WriteStartElement("workbookView");
            writer.WriteAttributeString("xWindow", "100");
            writer.WriteAttributeString("yWindow", "100");
            writer.WriteAttributeString("windowWidth", "9000");
            writer.WriteAttributeString("windowHeight", "8000");
            // firstSheet and activeTab are written only when above 0.
            if (_book.Sheets.FirstIndex > 0)
                writer.WriteAttributeString("firstSheet", _book.Sheets.FirstIndex.ToString());
            if (_book.Sheets.SelectedIndex > 0)
                writer.WriteAttributeString("activeTab", _book.Sheets.SelectedIndex.ToString());
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("sheets");
            for (int i = 0; i < _book.Sheets.Count; i++)
            {
                string id = (1 + i).ToString();
                XLSheet sheet = _book.Sheets[i];

                writer.WriteStartElement("sheet");
                writer.WriteAttributeString("name", sheet.Name);
                writer.WriteAttributeString("sheetId", id);
                // Hidden sheets are marked with state="hidden"; visible ones carry no state
                // attribute.
                if (!sheet.Visible) writer.WriteAttributeString("state", "hidden");
                writer.WriteAttributeString("r", "id",
                    _nsOfficeRelationships, "rId" + id);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            if (_book.NamedRanges.Count > 0)
            {
                writer.WriteStartElement("definedNames");
                foreach (XLNamedRange nr in _book.NamedRanges)
                {
                    // Only names that are Corrected and not IsNameOnly are written. TabSheet
                    // counts from 1, so TabSheet 2 becomes localSheetId 1, and a TabSheet of 0
                    // writes no localSheetId.
                    if (nr.Corrected && !nr.IsNameOnly)
                    {
                        writer.WriteStartElement("definedName");
                        writer.WriteAttributeString("name", GetRangeName(nr));
                        if (nr.Comment.Length > 0)
                            writer.WriteAttributeString("comment", nr.Comment);
                        if (nr.TabSheet > 0)
                            writer.WriteAttributeString("localSheetId",
                                (nr.TabSheet - 1).ToString());
                        if ((nr.Options & XLNamedRange.NamedRangeOptions.Passed) != 0)
                            writer.WriteAttributeString("hidden", "1");
                        // The value is the text of every cell range, joined with commas.
                        StringBuilder sb = new StringBuilder();
                        foreach (XLCellRange area in nr.CellRanges)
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

            {
                // Any mode other than Manual and AutoNoTable writes "auto".
                string calcMode;
                switch (_book.CalculationMode)
                {
                    default:
                        calcMode = "auto";
                        break;
                    case CalculationMode.Manual:
                        calcMode = "manual";
                        break;
                    case CalculationMode.AutoNoTable:
                        calcMode = "autoNoTable";
                        break;
                }

                writer.WriteStartElement("calcPr");
                writer.WriteAttributeString("calcId", "124519");
                writer.WriteAttributeString("calcMode", calcMode);
                writer.WriteEndElement();

                writer.WriteStartElement("webPublishing");
                // The code page comes from the current UI culture, not from the book.
                writer.WriteAttributeString("codePage", 
                    C1XLBook.GetCodePage(CultureInfo.CurrentUICulture).ToString());
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                
            }
        }

        /// <summary>
        /// Writes xl/_rels/workbook.xml.rels. Sheet relations are listed from the last sheet down,
        /// but each keeps rIdN for worksheets/sheetN.xml, matching SaveBook. The other parts take
        /// ids counting down from a starting value, and parts that are absent are skipped.
        /// </summary>
        private void SaveBookRelationships(XmlWriter writer, bool chain, bool sst)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement(string.Empty, "Relationships", _nsRelationships);
            writer.WriteAttributeString("xmlns", _nsRelationships);

            for (int i = 0; i < _book.Sheets.Count; i++)
            {
                int inverse = _book.Sheets.Count - i;
                string id = inverse.ToString();
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + id);
                writer.WriteAttributeString("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet");
                writer.WriteAttributeString("Target",
                    "worksheets/sheet" + id + ".xml");
                writer.WriteEndElement();
            }

            string[,] relations = new string[,] {
                { "vbaProject.bin", "http://schemas.microsoft.com/office/2006/relationships/vbaProject" },
                { "calcChain.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/calcChain" },
                { "sharedStrings.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings" },
                { "styles.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles" },
                { "theme/theme1.xml", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme" }
            };

            int count = relations.GetLength(0);
            // Take 2 sheets with chain false and sst true: index starts at 2 + 5 - 1 - 0 = 6. In a
            // macro file with a VBA GUID, the VBA project is rId6, shared strings rId5, styles
            // rId4 and theme rId3. Without the VBA part, shared strings take rId6, styles rId5 and
            // theme rId4. A skipped entry does not decrement index, so these ids stay above the
            // sheets' rId1 and rId2.
            int index = _book.Sheets.Count + count - (chain ? 0 : 1) - (sst ? 0 : 1);
            for (int i = 0; i < count; i++)
            {
                string target = relations[i, 0];
                if (target == "calcChain.xml" && !chain) continue;
                if (target == "vbaProject.bin" && (_book.FileFormat != FileFormat.OpenXmlMacro || _book.vbaCodeGuid == Guid.Empty)) continue;
                if (target == "sharedStrings.xml" && !sst) continue;

                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + index.ToString());
                writer.WriteAttributeString("Type", relations[i, 1]);
                writer.WriteAttributeString("Target", ConvertPath(target));
                writer.WriteEndElement();
                index--;
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes one worksheet part in this order: sheetPr, dimension, sheetViews, sheetFormatPr,
        /// cols, sheetData, protection, merges, hyperlinks, conditional formats, print options,
        /// margins, page setup, header/footer and breaks. It reads the sheet's Prepare for bounds,
        /// rows and breaks, and takes dxf ids from the shared counter. It returns the external
        /// hyperlinks whose rId1, rId2... values SaveSheetRelationships must repeat.
        /// </summary>
        internal HLinkPositionCollection SaveSheet(XmlWriter writer, XLSheet sheet)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            writer.WriteStartElement(string.Empty, "worksheet", _nsMain);
            writer.WriteAttributeString("xmlns", _nsMain);
            writer.WriteAttributeString("xmlns", "r", null, _nsOfficeRelationships);

            // Prepares is indexed by the sheet's position in the book.
            Prepare prepare = this.Prepares[_book.Sheets.IndexOf(sheet)];

            XLPrintSettings ps = sheet.PrintSettings;


            writer.WriteStartElement("sheetPr");

            // The sheet name is also used as codeName only when it has 1 to 32 characters, does
            // not start with a digit and has no punctuation. "Sheet1" qualifies because its digit
            // is not first; "1st" stops at once, and "Q1-Q2" stops at the dash.
            if (sheet.Name.Length > 0 && sheet.Name.Length <= 32)
            {
                int invalid = 0;
                foreach (char c in sheet.Name)
                {
                    if ((invalid == 0 && char.IsDigit(c)) || char.IsPunctuation(c))
                        break;
                    invalid++;
                }

                if (invalid == sheet.Name.Length)
                    writer.WriteAttributeString("codeName", sheet.Name);
            }

            // The tab color goes through WriteColor, so it can come out as a theme, indexed or rgb
            // color.
            if (XLStyle.IsTransparent(sheet.TabColor) == false)
                WriteColor(writer, "tabColor", sheet.TabColor);

            // AutoScale sets fitToPage here; the fit counts themselves are written in pageSetup.
            if (ps.AutoScale)
            {
                writer.WriteStartElement("pageSetUpPr");
                writer.WriteAttributeString("fitToPage", "1");
                writer.WriteEndElement();
            }

            // Only the summary positions that differ from below and right are written, as "0".
            if (!ps.OutlinesBelow || !ps.OutlinesRight)
            {
                writer.WriteStartElement("outlinePr");
                if (!ps.OutlinesBelow)
                    writer.WriteAttributeString("summaryBelow", "0");
                if (!ps.OutlinesRight)
                    writer.WriteAttributeString("summaryRight", "0");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();


            writer.WriteStartElement("dimension");
            // With MinRow 0, MinCol 0, MaxRow 9 and MaxCol 2, the ref is "A1:C10".
            writer.WriteAttributeString("ref", ToA1Format(prepare.MinRow, prepare.MinCol) + ':' +
                ToA1Format(prepare.MaxRow, prepare.MaxCol));
            writer.WriteEndElement();

            writer.WriteStartElement("sheetViews");
            writer.WriteStartElement("sheetView");
            if (!sheet.ShowGridLines)
                writer.WriteAttributeString("showGridLines", "0");
            if (!sheet.ShowHeaders)
                writer.WriteAttributeString("showRowColHeaders", "0");
            if (!sheet.ShowZeros)
                writer.WriteAttributeString("showZeros", "0");
            if (sheet.Scale != 100)
                writer.WriteAttributeString("zoomScale", sheet.Scale.ToString());
            // tabSelected marks the sheet whose index equals the book's SelectedIndex.
            if (sheet.Book.Sheets.IndexOf(sheet) == sheet.Book.Sheets.SelectedIndex)
                writer.WriteAttributeString("tabSelected", "1");
            // A grid color that is not transparent turns off the default grid color and stores the
            // color's palette index.
            if (!XLStyle.IsTransparent(sheet.GridColor))
            {
                writer.WriteAttributeString("defaultGridColor", "0");
                writer.WriteAttributeString("colorId", sheet.Book.IndexFromColor(sheet.GridColor).ToString());
            }
            writer.WriteAttributeString("workbookViewId", "0");

            // For frozen panes, the split counts are the frozen row and column counts, and the
            // pane's topLeftCell is (TopRow, LeftColumn). When TopRow or LeftColumn lies beyond
            // the split, the view also gets topLeftCell at the split. Two frozen rows with TopRow
            // 10 write A3 on the view and A11 on the pane.
            if (sheet.Rows.Frozen > 0 || sheet.Columns.Frozen > 0)
            {
                int col_split = sheet.Columns.Frozen;
                int row_split = sheet.Rows.Frozen;
                int top = sheet.TopRow;
                int left = sheet.LeftColumn;
                if (row_split < top || col_split < left)
                    writer.WriteAttributeString("topLeftCell", ToA1Format(row_split, col_split));
                writer.WriteStartElement("pane");
                if (col_split > 0)
                    writer.WriteAttributeString("xSplit", col_split.ToString());
                if (row_split > 0)
                    writer.WriteAttributeString("ySplit", row_split.ToString());
                writer.WriteAttributeString("topLeftCell", ToA1Format(top, left));
                switch (sheet.PaneIndex)
                {
                    case XLSheet.PaneIndexEnum.HorizSplit:
                        writer.WriteAttributeString("activePane", "bottomLeft");
                        break;
                    case XLSheet.PaneIndexEnum.VertSplit:
                        writer.WriteAttributeString("activePane", "topRight");
                        break;
                    case XLSheet.PaneIndexEnum.TwoSplit:
                        writer.WriteAttributeString("activePane", 
                            "bottomRight");
                        break;
                }
                writer.WriteAttributeString("state", "frozen");
                writer.WriteEndElement();
            }

            // Selections are grouped by the pane that GetPane reports for each range. Each pane's
            // ranges are joined with spaces into its sqref. Its active cell is the first cell of
            // the range at ActiveIndex, or else of the first range seen for that pane.
            if (sheet.SelectedCells.Count > 0)
            {
                int active_cell = sheet.SelectedCells.ActiveIndex;
                string active_top = string.Empty;
                string active_right = string.Empty;
                string active_bottom = string.Empty;
                string active_range = string.Empty;
                string active_bottom_right = string.Empty;

                StringBuilder sb_top_left = new StringBuilder();
                StringBuilder sb_top_right = new StringBuilder();
                StringBuilder sb_bottom_left = new StringBuilder();
                StringBuilder sb_bottom_right = new StringBuilder();

                for (int i = 0; i < sheet.SelectedCells.Count; i++)
                {
                    XLCellRange range = sheet.SelectedCells[i];
                    string htable_of_web_url = range.ToCellString();
                    // Any sheet prefix up to '!' is dropped, so only the cell part goes into
                    // sqref.
                    int indexTag = htable_of_web_url.IndexOf('!');
                    if (indexTag != -1)
                        htable_of_web_url = htable_of_web_url.Substring(indexTag + 1);

                    // active_range ends up holding the last range's text; below, it decides
                    // whether the top-left selection is the active one.
                    active_range = htable_of_web_url;
                    XLSheet.PaneEnum pane = sheet.GetPane(range);
                    // The last range can be moved into the pane the split marks as active when
                    // that pane has no ranges yet and the range is not already the top-left
                    // content. For example, with a horizontal split it goes to bottom-left.
                    if (!string.IsNullOrEmpty(htable_of_web_url) && i == sheet.SelectedCells.Count - 1)
                    {
                        switch (sheet.PaneIndex)
                        {
                            case XLSheet.PaneIndexEnum.HorizSplit:
                                if (htable_of_web_url != sb_top_left.ToString() && sb_bottom_left.Length == 0)
                                    pane = XLSheet.PaneEnum.BottomLeft;
                                break;

                            case XLSheet.PaneIndexEnum.VertSplit:
                                if (htable_of_web_url != sb_top_left.ToString() && sb_top_right.Length == 0)
                                    pane = XLSheet.PaneEnum.TopRight;
                                break;

                            case XLSheet.PaneIndexEnum.TwoSplit:
                                if (htable_of_web_url != active_bottom && sb_bottom_right.Length == 0)
                                    pane = XLSheet.PaneEnum.BottomRight;
                                break;
                        }
                    }

                    switch (pane)
                    {
                        case XLSheet.PaneEnum.TopLeft:
                            // Only the text before ':' is kept, so the active cell of a range
                            // "B2:D4" is "B2".
                            if (i == active_cell || active_top == string.Empty)
                                active_top = htable_of_web_url.Split(':')[0];
                            if (sb_top_left.Length > 0)
                                sb_top_left.Append(' ');
                            sb_top_left.Append(htable_of_web_url);
                            break;

                        case XLSheet.PaneEnum.TopRight:
                            if (i == active_cell || active_right == string.Empty)
                                active_right = htable_of_web_url.Split(':')[0];
                            if (sb_top_right.Length > 0)
                                sb_top_right.Append(' ');
                            sb_top_right.Append(htable_of_web_url);
                            break;

                        case XLSheet.PaneEnum.BottomLeft:
                            if (i == active_cell || active_bottom == string.Empty)
                                active_bottom = htable_of_web_url.Split(':')[0];
                            if (sb_bottom_left.Length > 0)
                                sb_bottom_left.Append(' ');
                            sb_bottom_left.Append(htable_of_web_url);
                            break;

                        case XLSheet.PaneEnum.BottomRight:
                            if (i == active_cell || active_bottom_right == string.Empty)
                                active_bottom_right = htable_of_web_url.Split(':')[0];
                            if (sb_bottom_right.Length > 0)
                                sb_bottom_right.Append(' ');
                            sb_bottom_right.Append(htable_of_web_url);
                            break;
                    }
                }

                // When the top-left list is exactly the last range's text, that selection gets the
                // split's active pane name, and the top-right and bottom-left selections are
                // skipped.
                bool passActive = false;
                if (sb_top_left.Length > 0)
                {
                    writer.WriteStartElement("selection");
                    if (active_range == sb_top_left.ToString())
                    {
                        switch (sheet.PaneIndex)
                        {
                            case XLSheet.PaneIndexEnum.HorizSplit:
                                writer.WriteAttributeString("pane", "bottomLeft");
                                break;

                            case XLSheet.PaneIndexEnum.VertSplit:
                                writer.WriteAttributeString("pane", "topRight");
                                break;
                        }
                        passActive = true;
                    }
                    sb_bottom_left.Remove(0, sb_bottom_left.Length);

                    if (!string.IsNullOrEmpty(active_top) && sheet.PaneIndex != XLSheet.PaneIndexEnum.NoSplit)
                        writer.WriteAttributeString("activeCell", active_top);
                    // activeCellId is written only for a non-zero ActiveIndex when there are no
                    // top-right or bottom-right ranges.
                    if (active_cell > 0 && sb_top_right.Length == 0 && sb_bottom_left.Length == 0 && sb_bottom_right.Length == 0)
                        writer.WriteAttributeString("activeCellId", active_cell.ToString());

                    writer.WriteAttributeString("sqref", sb_top_left.ToString());
                    writer.WriteEndElement();
                }

                if (!passActive)
                {
                    // Without a split, the top-right and bottom-left selections are still written,
                    // with no sqref when they hold no ranges; with a split, only the pane matching
                    // the split direction is forced.
                    if (sb_top_right.Length > 0 || sheet.PaneIndex == XLSheet.PaneIndexEnum.VertSplit ||
                        sheet.PaneIndex == XLSheet.PaneIndexEnum.NoSplit)
                    {
                        writer.WriteStartElement("selection");
                        writer.WriteAttributeString("pane", "topRight");
                        if (!string.IsNullOrEmpty(active_right) && sheet.PaneIndex == XLSheet.PaneIndexEnum.VertSplit)
                            writer.WriteAttributeString("activeCell", active_right);
                        else if (sb_top_right.Length > 0 && sb_top_right.ToString() == active_right)
                            writer.WriteAttributeString("activeCell", active_right);
                        if (sb_top_right.Length > 0)
                            writer.WriteAttributeString("sqref", sb_top_right.ToString());

                        writer.WriteEndElement();
                    }
                }

                if (!passActive)
                {
                    if (sb_bottom_left.Length > 0 || sheet.PaneIndex == XLSheet.PaneIndexEnum.HorizSplit ||
                        sheet.PaneIndex == XLSheet.PaneIndexEnum.NoSplit)
                    {
                        writer.WriteStartElement("selection");
                        writer.WriteAttributeString("pane", "bottomLeft");
                        if (!string.IsNullOrEmpty(active_bottom) && sheet.PaneIndex == XLSheet.PaneIndexEnum.HorizSplit)
                            writer.WriteAttributeString("activeCell", active_bottom);
                        else if (sb_bottom_left.Length > 0 && sb_bottom_left.ToString().Equals(active_bottom))
                            writer.WriteAttributeString("activeCell", active_bottom);
                        if (sb_bottom_left.Length > 0)
                            writer.WriteAttributeString("sqref", sb_bottom_left.ToString());
                        writer.WriteEndElement();
                    }
                }

                // A bottom-right selection is written when it has ranges or when there is no
                // split, with its active cell when one was found.
                if (sb_bottom_right.Length > 0 || sheet.PaneIndex == XLSheet.PaneIndexEnum.NoSplit)
                {
                    writer.WriteStartElement("selection");
                    writer.WriteAttributeString("pane", "bottomRight");
                    if (!string.IsNullOrEmpty(active_bottom_right))
                        writer.WriteAttributeString("activeCell", active_bottom_right);
                    if (sb_bottom_right.Length > 0)
                        writer.WriteAttributeString("sqref", sb_bottom_right.ToString());
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("sheetFormatPr");
            // Widths are stored in twips and divided by the book's TwipsPerChar to get character
            // units; heights in twips are divided by 20 to get points, so 255 twips becomes 12.75.
            float width = (float)sheet.DefaultColumnWidth / (float)_book.TwipsPerChar;
            writer.WriteAttributeString("defaultColWidth",
                width.ToString(CultureInfo.InvariantCulture));
            float height = sheet.DefaultRowHeight / 20f;
            writer.WriteAttributeString("defaultRowHeight",
                height.ToString(CultureInfo.InvariantCulture));
            // customHeight is set when the default height is not 12.75 points or when bit 4096 of
            // the sheet's default-row flags is set.
            if (height != 12.75f ||
                (sheet._defRowHeightFlags & 4096) != 0)
                writer.WriteAttributeString("customHeight", "1");
            if (sheet.RowMaxLevel > 0)
                writer.WriteAttributeString("outlineLevelRow", sheet.RowMaxLevel.ToString());
            if (sheet.ColumnMaxLevel > 0)
                writer.WriteAttributeString("outlineLevelCol", sheet.ColumnMaxLevel.ToString());
            writer.WriteEndElement();

            // since we're saving cell style as cell-xf one, we have to restore an order of styles
            List<XLStyle> styles = new List<XLStyle>();
            // Built the same way as the cellXfs list in SaveStyles, so IndexOf here gives the
            // index styles.xml writes for that style. A result of -1 means the style is an XF
            // style or not in the book, and then no style attribute is written.
            foreach (XLStyle style in _book._styles)
            {
                if (!style.IsStyleXF) styles.Add(style);
            }

            Extreme current = null;

            // Neighbouring columns with equal visibility, width, style and outline level are
            // merged into one Extreme by raising Maximum. A column with all defaults (visible,
            // width -1, no style, level 0) ends the run and writes nothing. Columns 0–2 at width
            // 2000, a default column 3 and a hidden column 4 give col elements min 1 max 3 and min
            // 5 max 5.
            List<Extreme> colsInfo = new List<Extreme>();
            for (int i = 0; i < sheet.Columns.Count; i++)
            {
                XLColumn col = sheet.Columns[i];
                if (current != null)
                {
                    // The run is compared against its first column, found through Position.
                    XLColumn col2 = sheet.Columns[current.Position];
                    if (col.Visible == col2.Visible && col.Width == col2.Width &&
                        col._style == col2._style && col.OutlineLevel == col2.OutlineLevel)
                    {
                        current.Maximum++;
                        continue;
                    }
                }
                if (col.Visible && col.Width == -1 &&
                    col._style == null && col.OutlineLevel == 0)
                    current = null;
                else
                {
                    current = new Extreme(i, i, i);
                    colsInfo.Add(current);
                }
            }

            if (colsInfo.Count > 0)
            {
                writer.WriteStartElement("cols");
                foreach (Extreme xt in colsInfo)
                {
                    writer.WriteStartElement("col");
                    XLColumn col = sheet.Columns[xt.Position];
                    writer.WriteAttributeString("min", (1 + xt.Minimum).ToString());
                    writer.WriteAttributeString("max", (1 + xt.Maximum).ToString());
                    // A visible column without its own width (-1) is written at the sheet's
                    // default width; a hidden column gets width 0 and hidden.
                    if (col.Visible)
                    {
                        width = (float)(col.Width != -1 ?
                            col.Width : 
                            sheet.DefaultColumnWidth) / (float)_book.TwipsPerChar;
                        writer.WriteAttributeString("width", width.ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        writer.WriteAttributeString("width", "0");
                        writer.WriteAttributeString("hidden", "1");
                    }
                    if (col.Style != null)
                    {
                        int styleIndex = styles.IndexOf(col.Style);
                        if (styleIndex != -1)
                            writer.WriteAttributeString("style", styleIndex.ToString());
                    }
                    // customWidth marks both an explicit width and a hidden column.
                    if (col.Width != -1 || !col.Visible)
                        writer.WriteAttributeString("customWidth", "1");
                    if (col.OutlineLevel > 0)
                        writer.WriteAttributeString("outlineLevel", col.OutlineLevel.ToString());
                    if (col.Collapsed)
                        writer.WriteAttributeString("collapsed", "1");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }


            // hyperDict maps a cleaned link text to its index in hyperlinks; hyperCount numbers
            // the external links for their r:id.
            int hyperCount = 0;
            Dictionary<string, int> hyperDict = new Dictionary<string, int>();
            HLinkPositionCollection hyperlinks = new HLinkPositionCollection();

            writer.WriteStartElement("sheetData");
            // Each Extreme from Prepare names a row (Position) and its column span; a span of 0 to
            // 0 is replaced by the sheet-wide MinCol..MaxCol.
            foreach (Extreme xt in prepare.Extrimes)
            {
                int row = xt.Position;
                int minCol = xt.Minimum;
                int maxCol = xt.Maximum;
                if (minCol == maxCol && maxCol == 0)
                {
                    minCol = prepare.MinCol; maxCol = prepare.MaxCol;
                }

                XLRow r = sheet.Rows[row];
                writer.WriteStartElement("row");
                writer.WriteAttributeString("r", (row + 1).ToString());
                // spans is 1-based, so columns 0..4 give "1:5".
                writer.WriteAttributeString("spans", (minCol + 1).ToString() + ':' + (maxCol + 1).ToString());
                if (!r.Visible)
                    writer.WriteAttributeString("hidden", "1");
                // A row style not found in the cellXfs list writes neither s nor customFormat.
                if (r._style != null)
                {
                    int rowStyle = styles.IndexOf(r._style);
                    if (rowStyle != -1)
                    {
                        writer.WriteAttributeString("s", rowStyle.ToString());
                        writer.WriteAttributeString("customFormat", "1");
                    }
                }
                // A negative height writes no ht; otherwise ht is the height in twips divided by
                // 20.
                if (r.Height >= 0)
                {
                    height = r.Height / 20f;
                    writer.WriteAttributeString("ht", height.ToString(CultureInfo.InvariantCulture));
                    if (r.IsCustomHeight)
                        writer.WriteAttributeString("customHeight", "1");
                }
                // outlineLevel is written only for rows flagged IsSubtotal.
                if (r.IsSubtotal)
                    writer.WriteAttributeString("outlineLevel", r.OutlineLevel.ToString());
                if (r.Collapsed)
                    writer.WriteAttributeString("collapsed", "1");

                for (int col = minCol; col <= maxCol; col++)
                {
                    // Columns with no cell object are skipped, leaving gaps in the row.
                    XLCell td = sheet.GetCell(row, col);
                    if (td == null) continue;

                    // The style used falls back from the cell to the row to the column. A cell
                    // whose style is only inherited, with no value, formula or link, is left out,
                    // because the test below checks the cell's own style.
                    XLStyle style = td.Style;
                    if (style == null) style = r._style;
                    if (style == null) style = sheet.Columns[col]._style;
                    // A WriteableBitmap does not count as a cell value, so a cell holding only a
                    // bitmap is written only if something else qualifies it.
                    bool validValue = td.Value != null && !(td.Value is WriteableBitmap);
                    if (validValue || td.Hyperlink != null || td._formula != null || (td.Style != null && !td.Style.IsStyleXF))
                    {
                        writer.WriteStartElement("c");
                        writer.WriteAttributeString("r", ToA1Format(row, col));

                        if (style != null && !style.IsStyleXF)
                        {
                            int sellaRex = styles.IndexOf(style);
                            if (sellaRex != -1)
                                writer.WriteAttributeString("s", sellaRex.ToString());
                        }

                        // SaveCellValue writes the t attribute before adding any child element, so
                        // it has to come after the r and s attributes on c.
                        if (td.Value != null || td._formula != null)
                            SaveCellValue(writer, td.Value, td._formula);

                        if (td.Hyperlink != null)
                        {
                            // The link key drops a leading '#' and then trims spaces, quotes,
                            // nulls and control characters 1, 8 and 9, so "#Sheet2!A1" and
                            // "'Sheet2!A1'" share one entry. The stored text loses only the '#'.
                            string htable_of_web_url = td.Hyperlink.TrimStart('#');
                            string tag = htable_of_web_url.Trim(' ', '\0', (char)0x1, (char)0x8, (char)0x9, '\'');
                            if (hyperDict.ContainsKey(tag))
                            {
                                int n = hyperDict[tag];
                                if (n >= 0 && n < hyperlinks.Count)
                                {
                                    HLinkPosition pos = hyperlinks[n];
                                    // A repeated link grows the first one's rectangle when the
                                    // cell lies inside it or on the next row or column. A link at
                                    // B2 (row 1, col 1, 1x1) repeated at C2 has col 2 = 1 + 1, so
                                    // Columns becomes 2 and the ref later reads B2:C2. Repeats
                                    // farther away are not recorded.
                                    if (pos.Row <= row && row <= (pos.Row + pos.Rows) &&
                                        pos.Column <= col && col <= (pos.Column + pos.Columns))
                                    {
                                        if (col == (pos.Column + pos.Columns)) pos.Columns++;
                                        if (row == pos.Row + pos.Rows) pos.Rows++;
                                    }
                                }
                            }
                            else
                            {
                                // The index is taken before Add. If the collection has reached its
                                // 65530 cap, the add is ignored, and the stored index equals
                                // Count, which the n < Count check above then rejects.
                                hyperDict.Add(tag, hyperlinks.Count);
                                hyperlinks.Add(new HLinkPosition(htable_of_web_url, row, col));
                            }
                        }
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // A locked sheet writes protection for the sheet, its objects and its scenarios, with
            // no password attribute.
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
                // Each merged range becomes a ref from its top-left to its bottom-right cell; rows
                // 0–1 and columns 0–2 give A1:C2.
                foreach (XLCellRange range in sheet.MergedCells)
                {
                    writer.WriteStartElement("mergeCell");
                    writer.WriteAttributeString("ref", ToA1Format(range.RowFrom, range.ColumnFrom) + ':' +
                        ToA1Format(range.RowTo, range.ColumnTo));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            if (hyperlinks.Count > 0)
            {
                writer.WriteStartElement("hyperlinks");
                for (int i = 0; i < hyperlinks.Count; i++)
                {
                    HLinkPosition pos = hyperlinks[i];

                    writer.WriteStartElement("hyperlink");
                    // A link grown beyond one cell writes a range from its top-left corner to (Row
                    // + Rows - 1, Column + Columns - 1).
                    if (pos.Rows > 1 || pos.Columns > 1)
                    {
                        writer.WriteAttributeString("ref", string.Format("{0}:{1}",
                            ToA1Format(pos.Row, pos.Column),
                            ToA1Format(pos.Row + pos.Rows - 1, pos.Column + pos.Columns - 1)));
                    }
                    else
                    {
                        writer.WriteAttributeString("ref", ToA1Format(pos.Row, pos.Column));
                    }

                    // Internal links go into a location attribute and are removed from the
                    // collection; i steps back so the next item, now at i, is not skipped.
                    // External links take rId1, rId2... in the order they remain, which is the
                    // order SaveSheetRelationships numbers them.
                    if (IsInternalLink(pos.HLink, sheet.Book))
                    {
                        writer.WriteAttributeString("location", pos.HLink);
                        hyperlinks.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        writer.WriteAttributeString("r", "id", 
                            _nsOfficeRelationships, "rId" + (1 + hyperCount).ToString());
                        hyperCount++;
                    }

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // Rules with Priority 0 are counted first and then numbered from that count downward
            // as they are written, so three such rules get 3, 2 and 1. The numbers are stored back
            // on the rules.
            if (sheet.ConditionalFormattings.Count > 0)
            {
                int index = 0;
                foreach (XLConditionalFormatting cf in sheet.ConditionalFormattings)
                {
                    foreach (XLConditionalFormattingRule cfr in cf.Rules)
                    {
                        if (cfr.Priority == 0) index++;
                    }
                }

                foreach (XLConditionalFormatting cf in sheet.ConditionalFormattings)
                {
                    writer.WriteStartElement("conditionalFormatting");
                    // sqref is the formatting's range list as text.
                    writer.WriteAttributeString("sqref", cf.Ranges.ToString());

                    foreach (XLConditionalFormattingRule cfr in cf.Rules)
                    {
                        // op and type are the enum names with their first letter lowered. For
                        // types whose numeric value is above 2, the operator text is the type
                        // name.
                        StringBuilder sb = new StringBuilder();
                        sb.Append(cfr.Operator);
                        sb[0] = char.ToLower(sb[0]);

                        string op = sb.ToString();
                        sb = new StringBuilder();
                        sb.Append(cfr.Type);
                        sb[0] = char.ToLower(sb[0]);

                        string type = sb.ToString();
                        if ((int)cfr.Type > 2)
                            op = type;
                        if (cfr.Priority == 0)
                        {
                            cfr.Priority = index;
                            index--;
                        }

                        bool rank = false;
                        bool bottom = false;
                        bool percent = false;
                        Dictionary<string, string> props = new Dictionary<string, string>();

                        // The bottom and percent variants are written as type top10 with bottom
                        // and percent flags; BelowAverage is written as aboveAverage with
                        // aboveAverage="0".
                        switch (cfr.Type)
                        {
                            case XLConditionalFormattingType.Expression:
                                props.Add("stopIfTrue", "1");
                                break;
                            case XLConditionalFormattingType.ContainsText:
                                props.Add("text", cfr.Parameter.ToString());
                                break;
                            case XLConditionalFormattingType.TimePeriod:
                                props.Add("timePeriod", cfr.Parameter.ToString());
                                break;
                            case XLConditionalFormattingType.Top10:
                                rank = true;
                                break;
                            case XLConditionalFormattingType.Bottom10:
                                type = "top10";
                                rank = bottom = true;
                                break;
                            case XLConditionalFormattingType.Top10Percent:
                                type = "top10";
                                rank = percent = true;
                                break;
                            case XLConditionalFormattingType.Bottom10Percent:
                                type = "top10";
                                bottom = percent = rank = true;
                                break;
                            case XLConditionalFormattingType.BelowAverage:
                                type = "aboveAverage";
                                props.Add("aboveAverage", "0");
                                break;
                        }

                        if (percent)
                            props.Add("percent", "1");
                        if (bottom)
                            props.Add("bottom", "1");
                        if (rank)
                        {
                            int param = -1;
                            // rank comes from Parameter, or 10 when Parameter is not an integer.
                            if (!int.TryParse(cfr.Parameter.ToString(), out param)) param = 10;
                            props.Add("rank", param.ToString());
                        }

                        writer.WriteStartElement("cfRule");
                        writer.WriteAttributeString("type", type);
                        // dxfId is the running counter over all sheets, which equals this rule's
                        // position in the dxfs list SaveStyles writes.
                        writer.WriteAttributeString("dxfId", _dxfId.ToString());
                        writer.WriteAttributeString("priority", cfr.Priority.ToString());
                        writer.WriteAttributeString("operator", op);

                        foreach (string key in props.Keys)
                            writer.WriteAttributeString(key, props[key]);

                        // Formulas are written as element values, so the writer escapes characters
                        // such as '<'.
                        if (!string.IsNullOrEmpty(cfr.FirstFormula))
                        {
                            writer.WriteStartElement("formula");
                            writer.WriteValue(cfr.FirstFormula);
                            writer.WriteEndElement();
                        }
                        if (!string.IsNullOrEmpty(cfr.SecondFormula))
                        {
                            writer.WriteStartElement("formula");
                            writer.WriteValue(cfr.SecondFormula);
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        _dxfId++;
                    }
                    writer.WriteEndElement();
                }
            }


            // printOptions is written only when at least one of its four flags is set, and carries
            // only the set ones.
            if (ps.CenterHorizontal || ps.CenterVertical || ps.PrintGridlines || ps.PrintHeaders)
            {
                writer.WriteStartElement("printOptions");
                if (ps.CenterHorizontal)
                    writer.WriteAttributeString("horizontalCentered", "1");
                if (ps.CenterVertical)
                    writer.WriteAttributeString("verticalCentered", "1");
                if (ps.PrintHeaders)
                    writer.WriteAttributeString("headings", "1");
                if (ps.PrintGridlines)
                    writer.WriteAttributeString("gridLines", "1");
                writer.WriteEndElement();
            }

            {
            writer.WriteStartElement("pageMargins");
            // Negative margins mean unset and take fixed values: 0.75 for left and right, 1.0 for
            // top and bottom, 0.5 for header and footer.
            double left = (ps.MarginLeft < 0) ? 0.75 : ps.MarginLeft;
            double right = (ps.MarginRight < 0) ? 0.75 : ps.MarginRight;
            double top = (ps.MarginTop < 0) ? 1.0 : ps.MarginTop;
            double bottom = (ps.MarginBottom < 0) ? 1.0 : ps.MarginBottom;
            double header = (ps.MarginHeader < 0) ? 0.5 : ps.MarginHeader;
            double footer = (ps.MarginFooter < 0) ? 0.5 : ps.MarginFooter;

            CultureInfo ci = CultureInfo.InvariantCulture;
            writer.WriteAttributeString("left", left.ToString(ci));
            writer.WriteAttributeString("right", right.ToString(ci));
            writer.WriteAttributeString("top", top.ToString(ci));
            writer.WriteAttributeString("bottom", bottom.ToString(ci));
            writer.WriteAttributeString("header", header.ToString(ci));
            writer.WriteAttributeString("footer", footer.ToString(ci));
            writer.WriteEndElement();
            }

            // pageSetup is written only when one of the listed options is set. Inside it, each
            // attribute is written only when it differs from its default, except orientation,
            // which is always written.
            if (ps.PrintHeaders || ps.ScalingFactor != 100 || ps.StartPage != 1 || ps.BlackAndWhite ||
                ps.FitPagesAcross != 0 || ps.FitPagesDown != 0 || ps.DraftQuality ||
                ps.Landscape || ps.PrintPagesInRows || ps.Copies > 1)
            {
                writer.WriteStartElement("pageSetup");
                if (ps.PaperKind != 1)
                    writer.WriteAttributeString("paperSize", ps.PaperKind.ToString());
                if (ps.ScalingFactor != 100)
                    writer.WriteAttributeString("scale", ps.ScalingFactor.ToString());
                if (ps.StartPage != 1)
                    writer.WriteAttributeString("firstPageNumber", ps.StartPage.ToString());
                // fitToWidth and fitToHeight are written only under AutoScale and only when the
                // count is not 1.
                if (ps.AutoScale && ps.FitPagesAcross != 1)
                    writer.WriteAttributeString("fitToWidth", ps.FitPagesAcross.ToString());
                if (ps.AutoScale && ps.FitPagesDown != 1)
                    writer.WriteAttributeString("fitToHeight", ps.FitPagesDown.ToString());

                writer.WriteAttributeString("orientation",
                    ps.Landscape ? "landscape" : "portrait");

                if (ps.BlackAndWhite)
                    writer.WriteAttributeString("blackAndWhite", "1");
                if (ps.DraftQuality)
                    writer.WriteAttributeString("draft", "1");
                // useFirstPageNumber goes with firstPageNumber, so a custom start page takes
                // effect.
                if (ps.StartPage != 1)
                    writer.WriteAttributeString("useFirstPageNumber", "1");
                if (ps.PrintPagesInRows)
                    writer.WriteAttributeString("pageOrder", "overThenDown");
                if (ps.Copies > 1)
                    writer.WriteAttributeString("copies", ps.Copies.ToString());
                writer.WriteEndElement();
            }


            // headerFooter is written when any of the six texts is non-empty. Even-page and
            // first-page texts also set differentOddEven and differentFirst so that they are used.
            if (ps.Header.Length > 0 || ps.Footer.Length > 0 || ps.HeaderEven.Length > 0 ||
                ps.FooterEven.Length > 0 || ps.HeaderFirst.Length > 0 || ps.FooterFirst.Length > 0)
            {
                writer.WriteStartElement("headerFooter");

                if (ps.HeaderEven.Length > 0 || ps.FooterEven.Length > 0)
                    writer.WriteAttributeString("differentOddEven", "1");

                if (ps.HeaderFirst.Length > 0 || ps.FooterFirst.Length > 0)
                    writer.WriteAttributeString("differentFirst", "1");

                // scaleWithDoc and alignWithMargins are always written, as 1 or 0.
                writer.WriteAttributeString("scaleWithDoc", ps.ScaleWithDocument ? "1" : "0");
                writer.WriteAttributeString("alignWithMargins", ps.AlignWithMargins ? "1" : "0");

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

            if (prepare.RowBreaks.Count > 0)
            {
                writer.WriteStartElement("rowBreaks");
                writer.WriteAttributeString("count", prepare.RowBreaks.Count.ToString());
                writer.WriteAttributeString("manualBreakCount", prepare.RowBreaks.Count.ToString());
                for (int i = 0; i < prepare.RowBreaks.Count; i++)
                {
                    writer.WriteStartElement("brk");
                    // Break ids are written 1-based, each with a fixed max and the manual flag.
                    writer.WriteAttributeString("id", (prepare.RowBreaks[i] + 1).ToString());
                    writer.WriteAttributeString("max", "16383");
                    writer.WriteAttributeString("man", "1");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            if (prepare.ColBreaks.Count > 0)
            {
                writer.WriteStartElement("colBreaks");
                writer.WriteAttributeString("count", prepare.ColBreaks.Count.ToString());
                writer.WriteAttributeString("manualBreakCount", prepare.ColBreaks.Count.ToString());
                for (int i = 0; i < prepare.ColBreaks.Count; i++)
                {
                    writer.WriteStartElement("brk");
                    writer.WriteAttributeString("id", (prepare.ColBreaks[i] + 1).ToString());
                    writer.WriteAttributeString("max", "1048575");
                    writer.WriteAttributeString("man", "1");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            // close the sheet
            writer.WriteEndDocument();
            return hyperlinks;
        }

        /// <summary>
        /// Writes a sheet's relationship part with one relationship per remaining hyperlink,
        /// rId(i+1) in list order, matching the r:id values SaveSheet gave. Types come from
        /// GetRelationType. A target that ends a zip entry name gets a package type; anything else
        /// is written as an external hyperlink with TargetMode External.
        /// </summary>
        internal void SaveSheetRelationships(XmlWriter writer, HLinkPositionCollection hyperlinks)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("Relationships", _nsRelationships);

            for (int i = 0; i < hyperlinks.Count; i++)
            {
                HLinkPosition pos = hyperlinks[i];
                string hlink = pos.HLink;
                string id = (i + 1).ToString();
                string type = GetRelationType(hlink);

                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Id", "rId" + id);
                writer.WriteAttributeString("Type",
                    "http://schemas.openxmlformats.org/officeDocument/2006/relationships/" + type);
                writer.WriteAttributeString("Target", ConvertPath(hlink));
                if (type == "hyperlink")
                    writer.WriteAttributeString("TargetMode", "External");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes the shared strings part; count is the table's total use count and uniqueCount its
        /// number of entries. Strings that start with the RTF header are split into formatted runs;
        /// others become a single t element with control characters escaped.
        /// </summary>
        private void SaveSharedStringTable(XmlWriter writer)
        {
            SharedStringTable sst = _book._sst;
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("sst", _nsMain);
            writer.WriteAttributeString("count", sst._total.ToString());
            writer.WriteAttributeString("uniqueCount", sst.Count.ToString());
            for (int i = 0; i < sst.Count; i++)
            {
                string text = sst[i];
                writer.WriteStartElement("si");
                if (text.StartsWith("{\\rtf1"))
                    WriteRtf(writer, text);
                else
                    WriteText(writer, text, "t", true);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Replaces control characters with spaces instead of escaping them; WriteRtf uses this
        /// form for its run texts.
        /// </summary>
        private void WriteText(XmlWriter writer, string text, string tag)
        {
            WriteText(writer, text, tag, false);
        }

        /// <summary>
        /// Control characters other than CR and LF are either escaped as _xHHHH_ or replaced by a
        /// space, depending on escapes; a tab becomes _x0009_. xml:space="preserve" is added when
        /// the text starts or ends with whitespace, so readers keep it. Empty text writes an empty
        /// element.
        /// </summary>
        private void WriteText(XmlWriter writer, string text, string tag, bool escapes)
        {
            bool changed = false;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (ch < ' ' && ch != '\r' && ch != '\n')
                {
                    if (escapes)
                        sb.Append("_x").Append(((int)ch).ToString("X4")).Append('_');
                    else
                        sb.Append(' ');
                    changed = true;
                }
                else
                {
                    sb.Append(ch);
                }
            }
            if (changed) text = sb.ToString();

            writer.WriteStartElement(tag);
            if (text.Length > 0)
            {
                if (char.IsWhiteSpace(text, 0) || char.IsWhiteSpace(text, text.Length - 1))
                    writer.WriteAttributeString("xml", "space", null, "preserve");
            }
            writer.WriteString(text);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Parses the RTF through XLRichText and writes one r per run. Runs maps a start position
        /// to a font index, and the text between two starts closes the previous run. "Hello world"
        /// with runs at 0 and 6 gives r(rPr, "Hello ") and r(rPr, "world"). Starts must come in
        /// rising order, since a start not past the previous one writes no text.
        /// </summary>
        private void WriteRtf(XmlWriter writer, string rtf)
        {
            int start = 0;
            XLRichText richText = new XLRichText(_book);
            richText.Rtf = rtf;
            writer.WriteStartElement("r");
            foreach (int pos in richText.Runs.Keys)
            {
                if (pos > start)
                {
                    WriteText(writer, richText.Text.Substring(start, pos - start), "t");
                    start = pos;
                    writer.WriteEndElement();
                    writer.WriteStartElement("r");
                }
                int fontIndex = richText.Runs[pos];
                XLFont font = _book._fonts[fontIndex];
                // The run properties are written right after r opens, so each rPr comes before its
                // t.
                WriteFont(writer, font, true);
            }
            WriteText(writer, richText.Text.Substring(start), "t");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Colors compare on red, green and blue only; alpha is ignored.
        /// </summary>
        internal static bool IsEqual(Color clr1, Color clr2)
        {
            return clr1.R == clr2.R && clr1.G == clr2.G && clr1.B == clr2.B;
        }

        internal static bool IsEqual(Color clr, byte r, byte g, byte b)
        {
            return clr.R == r && clr.G == g && clr.B == b;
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
        /// Chooses how a color is written. With onlyRgb it writes auto when the palette index is 64
        /// and the color matches that slot, and rgb otherwise. Without it, the order is: a theme
        /// reference (tint when non-zero) if theme lookup is on and the color is a theme color;
        /// auto for index 32767 matching its slot; indexed when the book's or the default palette
        /// matches at that index; rgb otherwise.
        /// </summary>
        internal void WriteColor(XmlWriter writer, string name, Color clr, bool onlyRgb, bool useTheme)
        {
            writer.WriteStartElement(name);
            int index = _book.IndexFromColor(clr);
            if (onlyRgb)
            {
                if (index == 64 && IsEqual(clr, _book.ColorFromIndex(index)))
                    writer.WriteAttributeString("auto", "1");
                else
                    writer.WriteAttributeString("rgb", XLStyle.GetHexColor(clr));
            }
            else
            {
                int theme;
                double tint;
                if (useTheme && index != 64 && _book.IsThemeColor(clr, out theme, out tint))
                {
                    writer.WriteAttributeString("theme", theme.ToString());
                    if (tint != 0d)
                        writer.WriteAttributeString("tint", tint.ToString(CultureInfo.InvariantCulture));
                }
                else if (index == 32767 && IsEqual(clr, _book.ColorFromIndex(index)))
                {
                    writer.WriteAttributeString("auto", "1");
                }
                else if (IsEqual(clr, _book.ColorFromIndex(index)) || IsEqual(clr, XLStyle.ColorFromIndex(index)))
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
            WriteFont(writer, xlf, false);
        }

        private void WriteFont(XmlWriter writer, XLFont xlf, bool sst)
        {
            // The same properties are written for styles and for shared string runs; only the
            // wrapper and font-name element names change (rPr/rFont instead of font/name).
            writer.WriteStartElement(sst ? "rPr" : "font");
            if (xlf.Script != XLFontScript.None)
            {
                writer.WriteStartElement("vertAlign");
                writer.WriteAttributeString("val", xlf.Script == XLFontScript.Superscript ? "superscript" : "subscript");
                writer.WriteEndElement();
            }
            if (xlf.Bold)
                writer.WriteElementString("b", "");
            if (xlf.Italic)
                writer.WriteElementString("i", "");

            // Single underline writes u without val; None or an unlisted value writes no u.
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
                if (underline.Length > 0)
                    writer.WriteAttributeString("val", underline);
                writer.WriteEndElement();
            }
            if (xlf.Strikeout)
                writer.WriteElementString("strike", "");

            writer.WriteStartElement("sz");
            // The font size uses the invariant culture, so a decimal comma never appears.
            writer.WriteAttributeString("val", xlf.FontSize.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();

            // The color is left out when it is fully transparent white or opaque black.
            if (xlf.Color != Color.FromArgb(0, 255, 255, 255) && xlf.Color != Color.FromArgb(255, 0, 0, 0))
                WriteColor(writer, "color", xlf.Color);

            writer.WriteStartElement(sst ? "rFont" : "name");
            writer.WriteAttributeString("val", xlf.FontName);
            writer.WriteEndElement();

            // charset is written only when it is positive.
            if (xlf.CharSet > 0)
            {
                writer.WriteStartElement("charset");
                writer.WriteAttributeString("val", xlf.CharSet.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the t attribute, the optional f element and the v element for one cell. Numbers
        /// are written in the invariant culture, dates as serial numbers, booleans as 1 or 0 with
        /// t="b", and errors with t="e". An empty string without a formula writes nothing.
        /// </summary>
        private void SaveCellValue(XmlWriter writer, object value, BiffFormula formula)
        {
            string text = string.Empty;
            string type = string.Empty;

            // StringBuilder values are treated as strings through ToString. Without a formula the
            // text is stored as its shared string index with t="s", looked up by text; with a
            // formula it is cached inline as t="str".
            if (value is string || value is StringBuilder)
            {
                if (value.ToString().Length > 0)
                {
                    if (formula != null)
                    {
                        text = value.ToString();
                        type = "str";
                    }
                    else
                    {
                        text = _book._sst.IndexOf(value.ToString()).ToString();
                        type = "s";
                    }
                }
            }
            else if (value is byte || value is sbyte || value is short || value is ushort ||
                value is int || value is uint || value is long || value is ulong)
            {
                text = value.ToString();
            }
            else if (value is float || value is double || value is decimal)
            {
                // A float goes through decimal first. Convert.ToDecimal(float) keeps about 7
                // significant digits, so 0.1f is written as "0.1" rather than "0.100000001490116".
                // NaN, infinity and floats beyond decimal's range, which decimal cannot hold, go straight to double.
                double dbl = value is float && Math.Abs((float)value) < 7.9e28f ? Convert.ToDouble(Convert.ToDecimal(value)) : Convert.ToDouble(value);
                if (double.IsNaN(dbl))
                {
                    // NaN becomes #N/A and infinities become #DIV/0!, both as error cells.
                    text = "#N/A";
                    type = "e";
                }
                else if (double.IsInfinity(dbl))
                {
                    text = "#DIV/0!";
                    type = "e";
                }
                else
                {
                    text = dbl.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (value is bool)
            {
                text = (bool)value ? "1" : "0";
                type = "b";
            }
            else if (value is DateTime)
            {
                // DateTime values become serial numbers through XLCell.ToExcelDate and are written
                // without a type, so the cell's number format decides how they show.
                double date = XLCell.ToExcelDate((DateTime)value);
                text = date.ToString(CultureInfo.InvariantCulture);
            }
            else if (value is Exception)
            {
                text = ((Exception)value).Message;
                // An error whose message contains "N/A" writes an empty value.
                if (text.IndexOf("N/A") != -1) text = string.Empty;
                type = "e";
            }
            else if (formula != null)
            {
                // A formula with no cached value takes its type from formula.Value: strings,
                // booleans and NaN write an empty value, errors write their message, and anything
                // else writes "0".
                if (formula.Value is string)
                {
                    text = string.Empty;
                    type = "str";
                }
                else if (formula.Value is bool)
                {
                    text = string.Empty;
                    type = "b";
                }
                else if (formula.Value is Exception)
                {
                    text = ((Exception)formula.Value).Message;
                    if (text.IndexOf("N/A") != -1) text = string.Empty;
                    type = "e";
                }
                else if (formula.Value is double && double.IsNaN((double)formula.Value))
                {
                    text = string.Empty;
                    type = "str";
                }
                else
                {
                    text = "0";
                }
            }

            if (formula != null || text != string.Empty || type != string.Empty)
            {
                if (type != string.Empty)
                    writer.WriteAttributeString("t", type);

                if (formula != null)
                {
                    // Cells inside a data table, other than its main cell, write no f element,
                    // only the value.
                    if (!formula.IsTable || formula.IsMainTable)
                    {
                        // ca="1" requests recalculation when the book's calculation mode is not 0
                        // or the formula has the RecalcAlways flag.
                        bool recalc = (int)_book.CalculationMode != 0 || (formula.Options & FormulaFlags.RecalcAlways) != 0;
                        writer.WriteStartElement("f");
                        // For shared and array formulas, only the parent carries the ref and the
                        // formula text; the other cells carry just t, ca and si.
                        if (formula.IsShared)
                        {
                            writer.WriteAttributeString("t", formula.IsArray ? "array" : "shared");
                            if (formula.IsParentShared)
                                writer.WriteAttributeString("ref", formula.SharedArea.ToString());
                            if (recalc)
                                writer.WriteAttributeString("ca", "1");
                            int sharedIndex = formula.SharedIndex;
                            if (sharedIndex >= 0)
                                writer.WriteAttributeString("si", sharedIndex.ToString());
                            if (formula.IsParentShared)
                                writer.WriteValue(formula.SharedText);
                        }
                        else if (formula.IsMainTable)
                        {
                            writer.WriteAttributeString("t", "dataTable");
                            writer.WriteAttributeString("ref", formula.SharedArea.ToString());
                            if (recalc)
                                writer.WriteAttributeString("ca", "1");
                            writer.WriteAttributeString("dt2D", (formula.Options & FormulaFlags.DT2D) != 0 ? "1" : "0");
                            writer.WriteAttributeString("dtr", (formula.Options & FormulaFlags.DTR) != 0 ? "1" : "0");
                            // r1 is the input cell: the column through
                            // CellReference.ColumnToString and the row counted from 1. r2 is added
                            // only when a second shared row or column is set.
                            writer.WriteAttributeString("r1", string.Format("{0}{1}",
                                CellReference.ColumnToString(formula.InputColumn), formula.InputRow + 1));
                            if (formula.SharedRow > 0 || formula.SharedColumn > 0)
                            {
                                writer.WriteAttributeString("r2", string.Format("{0}{1}",
                                    CellReference.ColumnToString(formula.SharedColumn), formula.SharedRow + 1));
                            }
                        }
                        else
                        {
                            if (recalc)
                                writer.WriteAttributeString("ca", "1");
                            writer.WriteValue(formula.Text);
                        }
                        writer.WriteEndElement();
                    }
                }
                // v is always written after f, even when it is empty.
                WriteText(writer, text, "v", true);
            }
        }

        /// <summary>
        /// A link together with the rectangle it covers. Rows and Columns start at 1, and SaveSheet
        /// grows them as neighbouring cells repeat the link.
        /// </summary>
        internal class HLinkPosition
        {
            internal readonly string HLink;
            internal readonly int Row, Column;
            internal HLinkPosition(string hlink) : this(hlink, 0, 0) { }
            internal HLinkPosition(string hlink, int row, int col)
            {
                HLink = hlink; Row = row; Column = col;
                Rows = 1; Columns = 1;
            }
            internal int Rows { get; set; }
            internal int Columns { get; set; }
        }

        /// <summary>
        /// Caps the collection at 65530 items; further inserts are ignored without an error.
        /// </summary>
        internal class HLinkPositionCollection : Collection<HLinkPosition>
        {
            protected override void InsertItem(int index, HLinkPosition item)
            {
                if (this.Count >= 65530) return;
                base.InsertItem(index, item);
            }
        }

        /// <summary>
        /// A position with a Minimum..Maximum span. For columns, all three start at the column
        /// index and Maximum grows over a run; for Prepare rows, Position is the row and the span
        /// covers its columns.
        /// </summary>
        internal class Extreme
        {
            internal int Minimum { get; set; }
            internal int Maximum { get; set; }
            internal int Position { get; private set; }
            internal Extreme(int pos, int min, int max) // for columns
            {
                Position = pos; Minimum = min; Maximum = max;
            }
        }

        /// <summary>
        /// Supplies the streams that sheet XML is written to. When the book asks for temp storage
        /// these are isolated-storage files named by new GUIDs; otherwise they are memory streams.
        /// Every file created is tracked, deleted on Dispose, and the store is then closed.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1812")]
        internal class Storage : IDisposable
        {
            private C1XLBook _book;
            private IsolatedStorageFile _isf;
            private List<string> _files;

            internal Storage(C1XLBook book)
                : base()
            {
                _book = book;
                if (_book.UseTempStorage)
                {
                    _isf = IsolatedStorageFile.GetUserStoreForApplication();
                    _files = new List<string>();
                }
            }

            void IDisposable.Dispose()
            {
                if (_files != null)
                {
                    foreach (string id in _files)
                        _isf.DeleteFile(id);
                    _files.Clear();
                    _files = null; // MSDN says: Dispose() can be called multiple times
                }
                if (_isf != null)
                {
                    _isf.Dispose();
                    _isf = null; // MSDN says: Dispose() can be called multiple times
                }
            }

            public Stream CreateStream()
            {
                if (_book.UseTempStorage)
                {
                    // FileMode.CreateNew fails if the name already exists; a fresh GUID keeps the
                    // names distinct.
                    string id = Guid.NewGuid().ToString();
                    _files.Add(id);
                    return new IsolatedStorageFileStream(id, FileMode.CreateNew, _isf);
                }
                else
                {
                    return new MemoryStream();
                }
            }
        }

        internal const int Coefficient = 635;

        /// <summary>
        /// Namespace URIs used for the package parts written above.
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
        internal const string _nsVml = "urn:schemas-microsoft-com:vml";
        internal const string _nsOffice = "urn:schemas-microsoft-com:office:office";
        internal const string _nsExcel = "urn:schemas-microsoft-com:office:excel";

        /// <summary>
        /// Maps a file extension to the content type written as a Default entry in
        /// [Content_Types].xml.
        /// </summary>
        private Dictionary<string, string> _extensions;
        /// <summary>
        /// Maps a domain folder to the targets recorded under it; SaveContextType reads the list
        /// under the domain current at that point, which is "xl".
        /// </summary>
        private Dictionary<string, List<string>> _relations;
        private Dictionary<int, string> _media;

        private C1ZipFile _zipFile;
        private C1XLBook _book;
        /// <summary>
        /// "xl" except while a sheet is written, when it names that sheet.
        /// </summary>
        private string _domain;
        /// <summary>
        /// Counts conditional formatting rules across all sheets in writing order, starting at 0
        /// for a new writer.
        /// </summary>
        private int _dxfId;

        /// <summary>
        /// Registers the rels and xml default content types, starts in the "xl" domain with an
        /// empty target list, and reserves room for one Prepare per sheet.
        /// </summary>
        public OpenXmlWriter(C1XLBook book)
        {
            _media = new Dictionary<int, string>();
            _relations = new Dictionary<string, List<string>>();
            _extensions = new Dictionary<string, string>();
            _extensions.Add("rels", "application/vnd.openxmlformats-package.relationships+xml");
            _extensions.Add("xml", "application/xml");
            _book = book;
            _domain = "xl";
            _relations.Add(_domain, new List<string>());
            this.Prepares = new List<Prepare>(book.Sheets.Count);
        }
    }
}
