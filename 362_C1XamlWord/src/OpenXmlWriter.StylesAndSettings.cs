using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
#if WINDOWS_UWP
using C1.Xaml.Word.Objects;
#else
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
        #region Styles

        /// <summary>
        /// Writes the styles part. This covers document defaults, the latent style list and one
        /// style element per document style. Missing names and titles are filled in on the style
        /// objects themselves.
        /// </summary>
        private void SaveStyles(XmlWriter writer)
        {
            // The true argument writes standalone="yes" in the XML declaration. The raw newline
            // puts the root element on its own line.
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            #region Styles
            writer.WriteStartElement("w", "styles", _nsMain);
            WriteAttributes(writer, AtributePart.Set);

            #region Default styles

            #region Document defaults
            // Child elements are written with only the namespace URI. XmlWriter finds the "w"
            // prefix declared on the root element, so they come out as w:docDefaults and so on.
            writer.WriteStartElement("docDefaults", _nsMain);

            writer.WriteStartElement("rPrDefault", _nsMain);
            writer.WriteStartElement("rPr", _nsMain);

            Font defaultFont = _document.DefaultFont;

            //Font theme
            writer.WriteStartElement("rFonts", _nsMain);
            writer.WriteAttributeString("w", "ascii", _nsMain, defaultFont.Name);
            // Only the East Asian slot is fixed to SimSun. The ascii, hAnsi and cs slots all take
            // the document's default font name.
            writer.WriteAttributeString("w", "eastAsia", _nsMain, "SimSun");
            writer.WriteAttributeString("w", "hAnsi", _nsMain, defaultFont.Name);
            writer.WriteAttributeString("w", "cs", _nsMain, defaultFont.Name);
            writer.WriteEndElement();

            // The East Asian language follows the UI culture of the machine doing the save, so the
            // same document saves differently on different machines. The val and bidi languages
            // are fixed.
            CultureInfo ci = CultureInfo.CurrentUICulture;
            //Language
            writer.WriteStartElement("lang", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "en-US");
            writer.WriteAttributeString("w", "eastAsia", _nsMain, ci.Name);
            writer.WriteAttributeString("w", "bidi", _nsMain, "ar-SA");
            writer.WriteEndElement();

            //Font size and span
            string fsz = ((int)(defaultFont.Size * 2)).ToString();
            // The size is in half-points: a 12 pt font gives "24". The int cast truncates, so 10.3
            // pt gives 20.6 and then "20", not 21.
            writer.WriteStartElement("sz", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, fsz);
            writer.WriteEndElement();
            writer.WriteStartElement("szCs", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, fsz);
            writer.WriteEndElement();

            //Finish  document default
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("pPrDefault", _nsMain);
            writer.WriteStartElement("pPr", _nsMain);

            //Paragraph spacing
            writer.WriteStartElement("spacing", _nsMain);
            writer.WriteAttributeString("w", "lineRule", _nsMain, "auto");
            // With lineRule "auto", line is in 240ths of a line, so 240 is single spacing. after
            // is in twips, and 0 gives no space after the paragraph.
            writer.WriteAttributeString("w", "line", _nsMain, "240");
            writer.WriteAttributeString("w", "after", _nsMain, "0");
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndElement();

            //Finish default styles
            writer.WriteEndElement();

            #endregion

            writer.WriteStartElement("versionOfBuiltInStylenames", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "7");
            writer.WriteEndElement();

            // Each row holds name, semiHidden, priority, unhideWhenUsed and qFormat, in that
            // order. The loop below unboxes the columns with direct casts, so a cell of another
            // type, such as a long in the priority column, throws InvalidCastException.
            object[,] defStyleList = new object[,]
            {  
                //{ string stName, bool semiHidden, int stPriority, bool unhideWhenUsed, bool qFormat}
                { "Normal", false, 0, false, true},
                { "heading 1", false, 9, false, true},
                { "heading 2", false, 9, false, true},
                { "heading 3", false, 9, false, true},
                { "heading 4", true, 9, true, true},
                { "heading 5", true, 9, true, true},
                { "heading 6", true, 9, true, true},
                { "heading 7", true, 9, true, true},
                { "heading 8", true, 9, true, true},
                { "heading 9", true, 9, true, true},
                { "toc 1", true, 39, true, true},
                { "toc 2", true, 39, true, true},
                { "toc 3", true, 39, true, true},
                { "toc 4", true, 39, true, true},
                { "toc 5", true, 39, true, true},
                { "toc 6", true, 39, true, true},
                { "toc 7", true, 39, true, true},
                { "toc 8", true, 39, true, true},
                { "toc 9", true, 39, true, true},
                { "caption", false, 35, false, true},
                { "Title", false, 10, false, true},
                { "Default Paragraph Font", true, -1, false, false},
                { "Subtitle", false, 11, false, true},
                { "Strong", false, 22, false, true},
                { "Emphasis", false, 20, false, true},
                { "Table Grid", false, 40, false, false},
                { "Placeholder Text", true, -1, false, false},
                { "No Spacing", false, 1, false, true},
                { "B2 Light Shading", false, 40, false, false},
                { "B2 Light List", false, 40, false, false},
                { "B2 Light Grid", false, 40, false, false},
                { "B2 Medium Shading 1", false, 40, false, false},
                { "B2 Medium Shading 2", false, 40, false, false},
                { "B2 Medium List 1", false, 40, false, false},
                { "B2 Medium List 2", false, 40, false, false},
                { "B2 Medium Grid 1", false, 40, false, false},
                { "B2 Medium Grid 2", false, 40, false, false},
                { "B2 Medium Grid 3", false, 40, false, false},
                { "B2 Dark List", false, 40, false, false},
                { "B2 Colorful Shading", false, 40, false, false},
                { "B2 Colorful List", false, 40, false, false},
                { "B2 Colorful Grid", false, 40, false, false},
                { "B2 Light Shading Accent 1", false, 41, false, false},
                { "B2 Light List Accent 1", false, 41, false, false},
                { "B2 Light Grid Accent 1", false, 41, false, false},
                { "B2 Medium Shading 1 Accent 1", false, 41, false, false},
                { "B2 Medium Shading 2 Accent 1", false, 41, false, false},
                { "B2 Medium List 1 Accent 1", false, 41, false, false},
                { "Revision", true, -1, false, false},
                { "List Paragraph", false, 34, false, true},
                { "Quote", false, 29, false, true},
                { "Intense Quote", false, 30, false, true},
                { "B2 Medium List 2 Accent 1", false, 41, false, false},
                { "B2 Medium Grid 1 Accent 1", false, 41, false, false},
                { "B2 Medium Grid 2 Accent 1", false, 41, false, false},
                { "B2 Medium Grid 3 Accent 1", false, 41, false, false},
                { "B2 Dark List Accent 1", false, 41, false, false},
                { "B2 Colorful Shading Accent 1", false, 41, false, false},
                { "B2 Colorful List Accent 1", false, 41, false, false},
                { "B2 Colorful Grid Accent 1", false, 41, false, false},
                { "B2 Light Shading Accent 2", false, 42, false, false},
                { "B2 Light List Accent 2", false, 42, false, false},
                { "B2 Light Grid Accent 2", false, 42, false, false},
                { "B2 Medium Shading 1 Accent 2", false, 42, false, false},
                { "B2 Medium Shading 2 Accent 2", false, 42, false, false},
                { "B2 Medium List 1 Accent 2", false, 42, false, false},
                { "B2 Medium List 2 Accent 2", false, 42, false, false},
                { "B2 Medium Grid 1 Accent 2", false, 42, false, false},
                { "B2 Medium Grid 2 Accent 2", false, 42, false, false},
                { "B2 Medium Grid 3 Accent 2", false, 42, false, false},
                { "B2 Dark List Accent 2", false, 42, false, false},
                { "B2 Colorful Shading Accent 2", false, 42, false, false},
                { "B2 Colorful List Accent 2", false, 42, false, false},
                { "B2 Colorful Grid Accent 2", false, 42, false, false},
                { "B2 Light Shading Accent 3", false, 43, false, false},
                { "B2 Light List Accent 3", false, 43, false, false},
                { "B2 Light Grid Accent 3", false, 43, false, false},
                { "B2 Medium Shading 1 Accent 3", false, 43, false, false},
                { "B2 Medium Shading 2 Accent 3", false, 43, false, false},
                { "B2 Medium List 1 Accent 3", false, 43, false, false},
                { "B2 Medium List 2 Accent 3", false, 43, false, false},
                { "B2 Medium Grid 1 Accent 3", false, 43, false, false},
                { "B2 Medium Grid 2 Accent 3", false, 43, false, false},
                { "B2 Medium Grid 3 Accent 3", false, 43, false, false},
                { "B2 Dark List Accent 3", false, 43, false, false},
                { "B2 Colorful Shading Accent 3", false, 43, false, false},
                { "B2 Colorful List Accent 3", false, 43, false, false},
                { "B2 Colorful Grid Accent 3", false, 43, false, false},
                { "B2 Light Shading Accent 4", false, 44, false, false},
                { "B2 Light List Accent 4", false, 44, false, false},
                { "B2 Light Grid Accent 4", false, 44, false, false},
                { "B2 Medium Shading 1 Accent 4", false, 44, false, false},
                { "B2 Medium Shading 2 Accent 4", false, 44, false, false},
                { "B2 Medium List 1 Accent 4", false, 44, false, false},
                { "B2 Medium List 2 Accent 4", false, 44, false, false},
                { "B2 Medium Grid 1 Accent 4", false, 44, false, false},
                { "B2 Medium Grid 2 Accent 4", false, 44, false, false},
                { "B2 Medium Grid 3 Accent 4", false, 44, false, false},
                { "B2 Dark List Accent 4", false, 44, false, false},
                { "B2 Colorful Shading Accent 4", false, 44, false, false},
                { "B2 Colorful List Accent 4", false, 44, false, false},
                { "B2 Colorful Grid Accent 4", false, 44, false, false},
                { "B2 Light Shading Accent 5", false, 45, false, false},
                { "B2 Light List Accent 5", false, 45, false, false},
                { "B2 Light Grid Accent 5", false, 45, false, false},
                { "B2 Medium Shading 1 Accent 5", false, 45, false, false},
                { "B2 Medium Shading 2 Accent 5", false, 45, false, false},
                { "B2 Medium List 1 Accent 5", false, 45, false, false},
                { "B2 Medium List 2 Accent 5", false, 45, false, false},
                { "B2 Medium Grid 1 Accent 5", false, 45, false, false},
                { "B2 Medium Grid 2 Accent 5", false, 45, false, false},
                { "B2 Dark List Accent 5", false, 45, false, false},
                { "B2 Colorful Shading Accent 5", false, 45, false, false},
                { "B2 Colorful List Accent 5", false, 45, false, false},
                { "B2 Colorful Grid Accent 5", false, 45, false, false},
                { "B2 Light Shading Accent 6", false, 46, false, false},
                { "B2 Light List Accent 6", false, 46, false, false},
                { "B2 Light Grid Accent 6", false, 46, false, false},
                { "B2 Medium Shading 1 Accent 6", false, 46, false, false},
                { "B2 Medium Shading 2 Accent 6", false, 46, false, false},
                { "B2 Medium List 1 Accent 6", false, 46, false, false},
                { "B2 Medium List 2 Accent 6", false, 46, false, false},
                { "B2 Medium Grid 1 Accent 6", false, 46, false, false},
                { "B2 Medium Grid 2 Accent 6", false, 46, false, false},
                { "B2 Medium Grid 3 Accent 6", false, 46, false, false},
                { "B2 Dark List Accent 6", false, 46, false, false},
                { "B2 Colorful Shading Accent 6", false, 46, false, false},
                { "B2 Colorful List Accent 6", false, 46, false, false},
                { "B2 Colorful Grid Accent 6", false, 46, false, false},
                { "Subtle Emphasis", false, 19, false, true},
                { "Intense Emphasis", false, 21, false, true},
                { "Subtle Reference", false, 31, false, true},
                { "Intense Reference", false, 32, false, true},
                { "Book Title", false, 33, false, true}
            };

            writer.WriteStartElement("latentStyles", _nsMain);
            writer.WriteAttributeString("w", "defLockedState", _nsMain, "off");
            writer.WriteAttributeString("w", "defUIPriority", _nsMain, "99");
            writer.WriteAttributeString("w", "defSemiHidden", _nsMain, "on");
            writer.WriteAttributeString("w", "defUnhideWhenUsed", _nsMain, "on");
            writer.WriteAttributeString("w", "defQFormat", _nsMain, "off");
            writer.WriteAttributeString("w", "count", _nsMain, "256");
            // The count attribute above is a fixed value and is not derived from the number of
            // rows walked here.
            for (int i = 0; i < defStyleList.GetLength(0); i++)
            {
                writer.WriteStartElement("lsdException", _nsMain);
                writer.WriteAttributeString("w", "name", _nsMain, (string)defStyleList[i, 0]);

                // Each entry writes only the attributes that differ from the latentStyles defaults
                // above. Since defSemiHidden and defUnhideWhenUsed are "on", only false values are
                // written, as "off".
                if (!(bool)defStyleList[i, 1])
                {
                    writer.WriteAttributeString("w", "semiHidden", _nsMain, "off");
                }
                // A negative priority, as used for "Revision", omits the attribute, so the entry
                // keeps the defUIPriority of 99 from the parent.
                if ((int)defStyleList[i, 2] >= 0)
                {
                    writer.WriteAttributeString("w", "uiPriority", _nsMain, ((int)defStyleList[i, 2]).ToString());
                }
                if (!(bool)defStyleList[i, 3])
                {
                    writer.WriteAttributeString("w", "unhideWhenUsed", _nsMain, "off");
                }
                if ((bool)defStyleList[i, 4])
                {
                    writer.WriteAttributeString("w", "qformat", _nsMain, "on");
                }

                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            #endregion

            #region Document style
            int styleIndex = -1;
            foreach (RtfStyle st in _document.Inner.Styles)
            {
                // A style that matches none of the four classes keeps an empty type, gets an empty
                // w:type attribute and falls through the switch with no type-specific content.
                string type = String.Empty;
                // The first matching test wins, so a class deriving from one tested later must be
                // tested before it.
                if (st is RtfListStyle)
                {
                    type = "numbering";
                    if (String.IsNullOrEmpty(st.Title))
                        st.Title = "No List";
                }
                else if (st is RtfTableStyle)
                {
                    type = "table";
                    if (String.IsNullOrEmpty(st.Title))
                        st.Title = "Normal Table";
                }
                else if (st is RtfParagraphStyle)
                {
                    type = "paragraph";
                    if (String.IsNullOrEmpty(st.Title))
                        st.Title = "Normal";
                }
                else if (st is RtfCharacterStyle)
                {
                    type = "character";
                    if (String.IsNullOrEmpty(st.Title))
                        st.Title = "Default Paragraph Font";
                }

                if (String.IsNullOrEmpty(st.Name))
                {
                    // Unnamed styles get generated ids in loop order: the first becomes "a", then
                    // "a0", "a1" and so on, because styleIndex starts at -1 and only reaches 0
                    // after the plain "a" has been used. The generated Name and any default Title
                    // are written back into the style objects, so they remain on the document
                    // after saving.
                    st.Name = (styleIndex < 0) ? "a" : String.Format("a{0}", styleIndex);
                    styleIndex++;
                }

                writer.WriteStartElement("style", _nsMain);
                writer.WriteAttributeString("w", "type", _nsMain, type);
                // Every style without a base style is marked default="1", not just one style per
                // type.
                if (st.BaseStyle == null)
                    writer.WriteAttributeString("w", "default", _nsMain, "1");
                writer.WriteAttributeString("w", "styleId", _nsMain, st.Name);

                writer.WriteStartElement("name", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, st.Title);
                writer.WriteEndElement();

                if (st.BaseStyle != null)
                {
                    writer.WriteStartElement("basedOn", _nsMain);
                    // The base style's Name is read here as it stands. A generated name is
                    // assigned only when the loop reaches that style, so the base must already
                    // have a Name when this style is written.
                    writer.WriteAttributeString("w", "val", _nsMain, st.BaseStyle.Name);
                    writer.WriteEndElement();
                }

                // A zero or negative priority writes no uiPriority element.
                if (st.Priority > 0)
                {
                    writer.WriteStartElement("uiPriority", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, st.Priority.ToString());
                    writer.WriteEndElement();
                }

                switch (type)
                {
                    case "paragraph":

                        // The as-cast gives null when there is no base style or when the base is
                        // not a paragraph style. The property writers then receive null in place
                        // of the base values.
                        RtfParagraphStyle baseStyle = st.BaseStyle as RtfParagraphStyle;

                        // Every paragraph style is written with qFormat, whatever its own
                        // settings.
                        writer.WriteStartElement("qFormat", _nsMain);
                        writer.WriteEndElement();

                        WriteParagraphProperties(writer, ((RtfParagraphStyle)st).Paragraph,
                            baseStyle != null ? baseStyle.Paragraph : null, true, false);
                        WriteTextProperties(writer, ((RtfParagraphStyle)st).String,
                            baseStyle != null ? baseStyle.String : null, false, false, false);

                        break;
                    case "character":

                        writer.WriteStartElement("semiHidden", _nsMain);
                        writer.WriteEndElement();

                        writer.WriteStartElement("unhideWhenUsed", _nsMain);
                        writer.WriteEndElement();

                        break;

                    case "table":

                        RtfTableStyle tabStyle = (RtfTableStyle)st;
                        // A null BaseStyle casts to null without error, but a base style that is
                        // not an RtfTableStyle throws InvalidCastException here.
                        RtfTableStyle baseTable = (RtfTableStyle)st.BaseStyle;

                        writer.WriteStartElement("semiHidden", _nsMain);
                        writer.WriteEndElement();
                        writer.WriteStartElement("unhideWhenUsed", _nsMain);
                        writer.WriteEndElement();

                        writer.WriteStartElement("tblPr", _nsMain);
                        writer.WriteStartElement("tblInd", _nsMain);
                        writer.WriteAttributeString("w", "w", _nsMain, PointToTwips(tabStyle.Table.Indent));
                        // dxa declares the width in twentieths of a point, so PointToTwips must
                        // produce that unit. For example, a 12 pt indent gives "240".
                        writer.WriteAttributeString("w", "type", _nsMain, "dxa");
                        writer.WriteEndElement();

                        // tblBorders is written only when at least one of the eight widths is
                        // positive. All-zero or negative widths leave it out entirely.
                        if (tabStyle.Table.TopBorderWidth > 0 ||
                            tabStyle.Table.LeftBorderWidth > 0 ||
                            tabStyle.Table.BottomBorderWidth > 0 ||
                            tabStyle.Table.RightBorderWidth > 0 ||
                            tabStyle.Table.HorizontalGridWidth > 0 ||
                            tabStyle.Table.VerticalGridWidth > 0 ||
                            tabStyle.Table.ForwardDiagonalWidth > 0 ||
                            tabStyle.Table.BackwardDiagonalWidth > 0)
                        {
                            // This cast throws InvalidCastException if Table is not an
                            // RtfBorderObject.
                            RtfBorderObject defBrd = (RtfBorderObject)tabStyle.Table;

                            WriteBorders(writer, "tblBorders", defBrd);
                        }

                        // tblCellMar is written only when at least one padding is positive.
                        if (tabStyle.Cell.LeftPadding > 0 ||
                            tabStyle.Cell.TopPadding > 0 ||
                            tabStyle.Cell.RightPadding > 0 ||
                            tabStyle.Cell.BottomPadding > 0)
                        {
                            WriteCellMargings(writer, "tblCellMar", tabStyle.Cell);
                        }

                        // This closes tblPr, which table styles always write because the indent is
                        // unconditional.
                        writer.WriteEndElement();

                        break;
                }

                // This closes the style element opened for every entry, including those with an
                // empty type.
                writer.WriteEndElement();
            }
            #endregion

            writer.WriteEndElement();

            #endregion

            writer.WriteEndDocument();
        }

        #endregion

        #region Settings

        /// <summary>
        /// Writes the document settings part. Most values are fixed; only the compatibility options
        /// and the theme font language vary.
        /// </summary>
        private void SaveSettings(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            #region Settings
            writer.WriteStartElement("w", "settings", _nsMain);
            WriteAttributes(writer, AtributePart.Settings);

            writer.WriteStartElement("zoom", _nsMain);
            writer.WriteAttributeString("w", "percent", _nsMain, "100");
            writer.WriteEndElement();

            writer.WriteStartElement("defaultTabStop", _nsMain);
            // The value is in twips: 720 twips is 36 pt, or half an inch, between default tab
            // stops.
            writer.WriteAttributeString("w", "val", _nsMain, "720");
            writer.WriteEndElement();

            writer.WriteStartElement("characterSpacingControl", _nsMain);
            // doNotCompress in either mode (ShapesWord2007Compatible selects only which
            // compatibility children are written below).
            writer.WriteAttributeString("w", "val", _nsMain, "doNotCompress");
            writer.WriteEndElement();

            writer.WriteStartElement("compat", _nsMain);
            writer.WriteStartElement("spaceForUL", _nsMain);
            writer.WriteEndElement();
            writer.WriteStartElement("balanceSingleByteDoubleByteWidth", _nsMain);
            writer.WriteEndElement();
            writer.WriteStartElement("doNotLeaveBackslashAlone", _nsMain);
            writer.WriteEndElement();
            writer.WriteStartElement("ulTrailSpace", _nsMain);
            writer.WriteEndElement();
            writer.WriteStartElement("doNotExpandShiftReturn", _nsMain);
            writer.WriteEndElement();
            writer.WriteStartElement("adjustLineHeightInTable", _nsMain);
            writer.WriteEndElement();
            writer.WriteStartElement("doNotUseHTMLParagraphAutoSpacing", _nsMain);
            writer.WriteEndElement();
            writer.WriteStartElement("splitPgBreakAndParaMark", _nsMain);
            writer.WriteEndElement();

            // The two branches are exclusive. The Word 97 line-break rule is written only in the
            // compatible mode, and the compatSetting entries only otherwise.
            if (_document.ShapesWord2007Compatible)
            {
                writer.WriteStartElement("useWord97LineBreakRules", _nsMain);
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("compatSetting", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, "15");
                writer.WriteAttributeString("w", "uri", _nsMain, _word);
                writer.WriteAttributeString("w", "name", _nsMain, "compatibilityMode");
                writer.WriteEndElement();

                writer.WriteStartElement("compatSetting", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, "1");
                writer.WriteAttributeString("w", "uri", _nsMain, _word);
                writer.WriteAttributeString("w", "name", _nsMain, "enableOpenTypeFeatures");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // The rsidRoot value written below also appears in this list, so the root id is among
            // the declared rsids. Keep the two in step when changing either.
            List<string> rsidIds = new List<string>() { "00000000", "0001323F", "00C96063" };

            writer.WriteStartElement("rsids", _nsMain);
            writer.WriteStartElement("rsidRoot", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "0001323F");
            writer.WriteEndElement();
            for (int i = 0; i < rsidIds.Count; i++)
            {
                writer.WriteStartElement("rsid", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, rsidIds[i].ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("mathPr", _nsMain);
            writer.WriteStartElement("mathFont", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "Cambria Math");
            writer.WriteEndElement();
            writer.WriteStartElement("brkBin", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "before");
            writer.WriteEndElement();
            writer.WriteStartElement("brkBinSub", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "--");
            writer.WriteEndElement();
            writer.WriteStartElement("smallFrac", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "off");
            writer.WriteEndElement();
            writer.WriteStartElement("dispDef", _nsMain);
            writer.WriteEndElement();
            writer.WriteStartElement("lMargin", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "0");
            writer.WriteEndElement();
            writer.WriteStartElement("rMargin", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "0");
            writer.WriteEndElement();
            writer.WriteStartElement("defJc", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "centerGroup");
            writer.WriteEndElement();
            writer.WriteStartElement("wrapIndent", _nsMain);
            // 1440 twips is 72 pt, or one inch.
            writer.WriteAttributeString("w", "val", _nsMain, "1440");
            writer.WriteEndElement();
            writer.WriteStartElement("intLim", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "subSup");
            writer.WriteEndElement();
            writer.WriteStartElement("naryLim", _nsMain);
            writer.WriteAttributeString("w", "val", _nsMain, "undOvr");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("themeFontLang", _nsMain);
            // This reads CurrentUICulture again, separately from the style defaults, so both
            // depend on the culture at the time of each call.
            writer.WriteAttributeString("w", "val", _nsMain, CultureInfo.CurrentUICulture.Name);
            writer.WriteEndElement();

            writer.WriteStartElement("clrSchemeMapping", _nsMain);
            writer.WriteAttributeString("w", "bg1", _nsMain, "light1");
            writer.WriteAttributeString("w", "t1", _nsMain, "dark1");
            writer.WriteAttributeString("w", "bg2", _nsMain, "light2");
            writer.WriteAttributeString("w", "t2", _nsMain, "dark2");
            writer.WriteAttributeString("w", "accent1", _nsMain, "accent1");
            writer.WriteAttributeString("w", "accent2", _nsMain, "accent2");
            writer.WriteAttributeString("w", "accent3", _nsMain, "accent3");
            writer.WriteAttributeString("w", "accent4", _nsMain, "accent4");
            writer.WriteAttributeString("w", "accent5", _nsMain, "accent5");
            writer.WriteAttributeString("w", "accent6", _nsMain, "accent6");
            writer.WriteAttributeString("w", "hyperlink", _nsMain, "hyperlink");
            writer.WriteAttributeString("w", "followedHyperlink", _nsMain, "followedHyperlink");
            writer.WriteEndElement();

            writer.WriteStartElement("shapeDefaults", _nsMain);
            // shapedefaults is in the Office namespace but carries v:ext from the VML namespace.
            // spidmax is written with no namespace.
            writer.WriteStartElement("shapedefaults", _nsOffice);
            writer.WriteAttributeString("v", "ext", _nsVml, "edit");
            writer.WriteAttributeString("spidmax", "2050");
            writer.WriteEndElement();

            writer.WriteStartElement("shapelayout", _nsOffice);
            writer.WriteAttributeString("v", "ext", _nsVml, "edit");
            writer.WriteStartElement("idmap", _nsOffice);
            writer.WriteAttributeString("v", "ext", _nsVml, "edit");
            // data is written as an unqualified attribute, like spidmax above.
            writer.WriteAttributeString("data", "1");
            writer.WriteEndElement();
            writer.WriteEndElement();

            // This closes shapeDefaults. The next end element closes the settings root.
            writer.WriteEndElement();

            #endregion

            writer.WriteEndElement();

            writer.WriteEndDocument();
        }

        #endregion

        #region Web Settings

        /// <summary>
        /// Writes the web settings part with a fixed set of options.
        /// </summary>
        private void SaveWebSettings(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            #region Settings
            writer.WriteStartElement("w", "webSettings", _nsMain);
            WriteAttributes(writer, AtributePart.Set);

            writer.WriteStartElement("optimizeForBrowser", _nsMain);
            writer.WriteEndElement();

            writer.WriteStartElement("allowPNG", _nsMain);
            writer.WriteEndElement();

            writer.WriteEndElement();
            #endregion

            writer.WriteEndDocument();
        }

        #endregion

        #region FontTable

        /// <summary>
        /// Writes the font table part with one entry per document font, including panose, charset,
        /// family, pitch and signature values.
        /// </summary>
        private void SaveFontTable(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);

            #region Fonts
            writer.WriteStartElement("w", "fonts", _nsMain);
            WriteAttributes(writer, AtributePart.Set);

            foreach (RtfFont font in _document.Inner.Fonts)
            {
                Font f = font.Font;
                // The table lists the font under OriginalName. The Font object is used only to get
                // the signatures.
                string name = font.OriginalName;

                writer.WriteStartElement("font", _nsMain);
                writer.WriteAttributeString("w", "name", _nsMain, name);

                writer.WriteStartElement("panose1", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, font.RtfPanose);
                writer.WriteEndElement();

                writer.WriteStartElement("charset", _nsMain);
                // CharSet is written as two uppercase hex digits: 0 gives "00" and 204 gives "CC".
                writer.WriteAttributeString("w", "val", _nsMain, font.CharSet.ToString("X2"));
                writer.WriteEndElement();

                writer.WriteStartElement("family", _nsMain);
                var family = font.RtfFamily;
                // The RTF family "nil" maps to "auto", and any other family name passes through
                // unchanged. RtfFamily must not be null, because Equals is called on it.
                writer.WriteAttributeString("w", "val", _nsMain, family.Equals("nil") ? "auto" : family);
                writer.WriteEndElement();

                writer.WriteStartElement("pitch", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, font.IsFixedPitch ? "fixed" : "variable");
                writer.WriteEndElement();

                // The result must have at least six entries. Indices 0 to 3 become usb0 to usb3,
                // and 4 and 5 become csb0 and csb1.
                uint[] signs = GetFontSings(f);

                writer.WriteStartElement("sig", _nsMain);
                // X8 pads to eight uppercase hex digits, so 1 gives "00000001".
                writer.WriteAttributeString("w", "usb0", _nsMain, signs[0].ToString("X8"));
                writer.WriteAttributeString("w", "usb1", _nsMain, signs[1].ToString("X8"));
                writer.WriteAttributeString("w", "usb2", _nsMain, signs[2].ToString("X8"));
                writer.WriteAttributeString("w", "usb3", _nsMain, signs[3].ToString("X8"));
                writer.WriteAttributeString("w", "csb0", _nsMain, signs[4].ToString("X8"));
                writer.WriteAttributeString("w", "csb1", _nsMain, signs[5].ToString("X8"));
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            #endregion

            writer.WriteEndDocument();
        }

        #endregion
    }
}
