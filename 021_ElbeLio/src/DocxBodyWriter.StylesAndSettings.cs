/*
 * Writes three WordprocessingML XML documents (styles, settings and web settings) to an XmlWriter
 * supplied by the caller, and each method opens and closes a whole document of its own.
 * WriteStyles takes the default run font and size from document.Font and writes a fixed table of
 * latent style exceptions. It then writes one style element per entry of document.Body.Styles and
 * hands paragraph, run, border and cell-margin output to other methods of this partial class.
 * Along the way it fills in empty Title and Name values on those style objects, and the changes
 * stay on the objects. WriteSettings writes mostly fixed content; it branches only on
 * document.ShapesWord2007Compatible and reads the current UI culture. WriteWebSettings writes two
 * fixed flags.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Globalization;
using System.Collections.Generic;
using C1.ElbeLio;
using C1.ElbeLio.Objects;

#pragma warning disable 1591

partial class DocxBodyWriter
{
    /// <summary>
    /// Builds the styles document in this order: docDefaults, versionOfBuiltInStylenames,
    /// latentStyles, then the document's own styles. Empty style titles and names are replaced
    /// before they are written.
    /// </summary>
    private void WriteStyles(XmlWriter writer)
    {
        const string wordNs = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        // Passing true writes standalone="yes" in the XML declaration, and the raw newline puts
        // the root element on its own line after it.
        writer.WriteStartDocument(true);
        writer.WriteRaw(Environment.NewLine);

        writer.WriteStartElement("w", "styles", wordNs);
        // Namespace declarations have to be written right after the root start element, because
        // XmlWriter accepts attributes only before the element has any child content.
        WriteNamespaceDeclarations(writer, ControlFlags.Combo10272);

        writer.WriteStartElement("docDefaults", wordNs);

        writer.WriteStartElement("rPrDefault", wordNs);

        writer.WriteStartElement("rPr", wordNs);

        // The default font gives the ascii, hAnsi and complex-script font names; the eastAsia font
        // is fixed and does not depend on the document.
        Font fDefault = document.Font;

        writer.WriteStartElement("rFonts", wordNs);
        writer.WriteAttributeString("w", "ascii", wordNs, fDefault.Name);
        writer.WriteAttributeString("w", "eastAsia", wordNs, "SimSun");
        writer.WriteAttributeString("w", "hAnsi", wordNs, fDefault.Name);
        writer.WriteAttributeString("w", "cs", wordNs, fDefault.Name);
        writer.WriteEndElement(); //rFonts

        // Only the eastAsia language follows the UI culture of the writing thread, so the same
        // document can produce different output on machines with different cultures. The ASCII and
        // bidi languages are fixed.
        CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
        writer.WriteStartElement("lang", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "en-US");
        writer.WriteAttributeString("w", "eastAsia", wordNs, ci.Name);
        writer.WriteAttributeString("w", "bidi", wordNs, "ar-SA");
        writer.WriteEndElement(); //lang

        // WordprocessingML sizes are in half-points, so the font size is doubled and then
        // truncated. For example, 10.5 gives "21" and 11.3 gives 22.6, which becomes "22". This
        // treats Font.Size as points, which holds only when the font's Unit is Point.
        string sFontSize = ((int)(fDefault.Size * 2)).ToString();

        writer.WriteStartElement("sz", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, sFontSize);
        writer.WriteEndElement(); //sz

        // The complex-script size gets the same half-point value, so right-to-left and
        // complex-script text matches the Latin text size.
        writer.WriteStartElement("szCs", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, sFontSize);
        writer.WriteEndElement(); //szCs

        writer.WriteEndElement(); //rPr
        writer.WriteEndElement(); //rPrDefault

        writer.WriteStartElement("pPrDefault", wordNs);

        writer.WriteStartElement("pPr", wordNs);

        // A line value of 240 with lineRule auto is measured in 240ths of a line, so it means
        // single spacing. after="0" removes any space after paragraphs by default.
        writer.WriteStartElement("spacing", wordNs);
        writer.WriteAttributeString("w", "lineRule", wordNs, "auto");
        writer.WriteAttributeString("w", "line", wordNs, "240");
        writer.WriteAttributeString("w", "after", wordNs, "0");
        writer.WriteEndElement(); //spacing

        writer.WriteEndElement(); //pPr

        writer.WriteEndElement(); //pPrDefault

        writer.WriteEndElement(); //docDefaults

        writer.WriteStartElement("versionOfBuiltInStylenames", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "7");
        writer.WriteEndElement(); //versionOfBuiltInStylenames

        // Each row holds name, semiHidden, uiPriority, unhideWhenUsed and qFormat, in that order.
        // A uiPriority of -1 means the attribute is left out. The casts further down expect
        // exactly these types in each column, so a row with a wrong type throws
        // InvalidCastException.
        object[,] LatentStyles = {
            {"Normal", false, 0, false, true}, 
            {"heading 1", false, 9, false, true}, 
            {"heading 2", false, 9, false, true}, 
            {"heading 3", false, 9, false, true}, 
            {"heading 4", true, 9, true, true}, 
            {"heading 5", true, 9, true, true}, 
            {"heading 6", true, 9, true, true}, 
            {"heading 7", true, 9, true, true}, 
            {"heading 8", true, 9, true, true}, 
            {"heading 9", true, 9, true, true}, 
            {"toc 1", true, 39, true, true}, 
            {"toc 2", true, 39, true, true}, 
            {"toc 3", true, 39, true, true}, 
            {"toc 4", true, 39, true, true}, 
            {"toc 5", true, 39, true, true}, 
            {"toc 6", true, 39, true, true}, 
            {"toc 7", true, 39, true, true}, 
            {"toc 8", true, 39, true, true}, 
            {"toc 9", true, 39, true, true}, 
            {"caption", false, 35, false, true}, 
            {"Title", false, 10, false, true}, 
            {"Default Paragraph Font", true, -1, false, false}, 
            {"Subtitle", false, 11, false, true}, 
            {"Strong", false, 22, false, true}, 
            {"Emphasis", false, 20, false, true}, 
            {"Table Grid", false, 40, false, false}, 
            {"Placeholder Text", true, -1, false, false}, 
            {"No Spacing", false, 1, false, true}, 
            {"B2 Light Shading", false, 40, false, false}, 
            {"B2 Light List", false, 40, false, false}, 
            {"B2 Light Grid", false, 40, false, false}, 
            {"B2 Medium Shading 1", false, 40, false, false}, 
            {"B2 Medium Shading 2", false, 40, false, false}, 
            {"B2 Medium List 1", false, 40, false, false}, 
            {"B2 Medium List 2", false, 40, false, false}, 
            {"B2 Medium Grid 1", false, 40, false, false}, 
            {"B2 Medium Grid 2", false, 40, false, false}, 
            {"B2 Medium Grid 3", false, 40, false, false}, 
            {"B2 Dark List", false, 40, false, false}, 
            {"B2 Colorful Shading", false, 40, false, false}, 
            {"B2 Colorful List", false, 40, false, false}, 
            {"B2 Colorful Grid", false, 40, false, false}, 
            {"B2 Light Shading Accent 1", false, 41, false, false}, 
            {"B2 Light List Accent 1", false, 41, false, false}, 
            {"B2 Light Grid Accent 1", false, 41, false, false}, 
            {"B2 Medium Shading 1 Accent 1", false, 41, false, false}, 
            {"B2 Medium Shading 2 Accent 1", false, 41, false, false}, 
            {"B2 Medium List 1 Accent 1", false, 41, false, false}, 
            {"Revision", true, -1, false, false}, 
            {"List Paragraph", false, 34, false, true}, 
            {"Quote", false, 29, false, true}, 
            {"Intense Quote", false, 30, false, true}, 
            {"B2 Medium List 2 Accent 1", false, 41, false, false}, 
            {"B2 Medium Grid 1 Accent 1", false, 41, false, false}, 
            {"B2 Medium Grid 2 Accent 1", false, 41, false, false}, 
            {"B2 Medium Grid 3 Accent 1", false, 41, false, false}, 
            {"B2 Dark List Accent 1", false, 41, false, false}, 
            {"B2 Colorful Shading Accent 1", false, 41, false, false}, 
            {"B2 Colorful List Accent 1", false, 41, false, false}, 
            {"B2 Colorful Grid Accent 1", false, 41, false, false}, 
            {"B2 Light Shading Accent 2", false, 42, false, false}, 
            {"B2 Light List Accent 2", false, 42, false, false}, 
            {"B2 Light Grid Accent 2", false, 42, false, false}, 
            {"B2 Medium Shading 1 Accent 2", false, 42, false, false}, 
            {"B2 Medium Shading 2 Accent 2", false, 42, false, false}, 
            {"B2 Medium List 1 Accent 2", false, 42, false, false}, 
            {"B2 Medium List 2 Accent 2", false, 42, false, false}, 
            {"B2 Medium Grid 1 Accent 2", false, 42, false, false}, 
            {"B2 Medium Grid 2 Accent 2", false, 42, false, false}, 
            {"B2 Medium Grid 3 Accent 2", false, 42, false, false}, 
            {"B2 Dark List Accent 2", false, 42, false, false}, 
            {"B2 Colorful Shading Accent 2", false, 42, false, false}, 
            {"B2 Colorful List Accent 2", false, 42, false, false}, 
            {"B2 Colorful Grid Accent 2", false, 42, false, false}, 
            {"B2 Light Shading Accent 3", false, 43, false, false}, 
            {"B2 Light List Accent 3", false, 43, false, false}, 
            {"B2 Light Grid Accent 3", false, 43, false, false}, 
            {"B2 Medium Shading 1 Accent 3", false, 43, false, false}, 
            {"B2 Medium Shading 2 Accent 3", false, 43, false, false}, 
            {"B2 Medium List 1 Accent 3", false, 43, false, false}, 
            {"B2 Medium List 2 Accent 3", false, 43, false, false}, 
            {"B2 Medium Grid 1 Accent 3", false, 43, false, false}, 
            {"B2 Medium Grid 2 Accent 3", false, 43, false, false}, 
            {"B2 Medium Grid 3 Accent 3", false, 43, false, false}, 
            {"B2 Dark List Accent 3", false, 43, false, false}, 
            {"B2 Colorful Shading Accent 3", false, 43, false, false}, 
            {"B2 Colorful List Accent 3", false, 43, false, false}, 
            {"B2 Colorful Grid Accent 3", false, 43, false, false}, 
            {"B2 Light Shading Accent 4", false, 44, false, false}, 
            {"B2 Light List Accent 4", false, 44, false, false}, 
            {"B2 Light Grid Accent 4", false, 44, false, false}, 
            {"B2 Medium Shading 1 Accent 4", false, 44, false, false}, 
            {"B2 Medium Shading 2 Accent 4", false, 44, false, false}, 
            {"B2 Medium List 1 Accent 4", false, 44, false, false}, 
            {"B2 Medium List 2 Accent 4", false, 44, false, false}, 
            {"B2 Medium Grid 1 Accent 4", false, 44, false, false}, 
            {"B2 Medium Grid 2 Accent 4", false, 44, false, false}, 
            {"B2 Medium Grid 3 Accent 4", false, 44, false, false}, 
            {"B2 Dark List Accent 4", false, 44, false, false}, 
            {"B2 Colorful Shading Accent 4", false, 44, false, false}, 
            {"B2 Colorful List Accent 4", false, 44, false, false}, 
            {"B2 Colorful Grid Accent 4", false, 44, false, false}, 
            {"B2 Light Shading Accent 5", false, 45, false, false}, 
            {"B2 Light List Accent 5", false, 45, false, false}, 
            {"B2 Light Grid Accent 5", false, 45, false, false}, 
            {"B2 Medium Shading 1 Accent 5", false, 45, false, false}, 
            {"B2 Medium Shading 2 Accent 5", false, 45, false, false}, 
            {"B2 Medium List 1 Accent 5", false, 45, false, false}, 
            {"B2 Medium List 2 Accent 5", false, 45, false, false}, 
            {"B2 Medium Grid 1 Accent 5", false, 45, false, false}, 
            {"B2 Medium Grid 2 Accent 5", false, 45, false, false}, 
            {"B2 Dark List Accent 5", false, 45, false, false}, 
            {"B2 Colorful Shading Accent 5", false, 45, false, false}, 
            {"B2 Colorful List Accent 5", false, 45, false, false}, 
            {"B2 Colorful Grid Accent 5", false, 45, false, false}, 
            {"B2 Light Shading Accent 6", false, 46, false, false}, 
            {"B2 Light List Accent 6", false, 46, false, false}, 
            {"B2 Light Grid Accent 6", false, 46, false, false}, 
            {"B2 Medium Shading 1 Accent 6", false, 46, false, false}, 
            {"B2 Medium Shading 2 Accent 6", false, 46, false, false}, 
            {"B2 Medium List 1 Accent 6", false, 46, false, false}, 
            {"B2 Medium List 2 Accent 6", false, 46, false, false}, 
            {"B2 Medium Grid 1 Accent 6", false, 46, false, false}, 
            {"B2 Medium Grid 2 Accent 6", false, 46, false, false}, 
            {"B2 Medium Grid 3 Accent 6", false, 46, false, false}, 
            {"B2 Dark List Accent 6", false, 46, false, false}, 
            {"B2 Colorful Shading Accent 6", false, 46, false, false}, 
            {"B2 Colorful List Accent 6", false, 46, false, false}, 
            {"B2 Colorful Grid Accent 6", false, 46, false, false}, 
            {"Subtle Emphasis", false, 19, false, true}, 
            {"Intense Emphasis", false, 21, false, true}, 
            {"Subtle Reference", false, 31, false, true}, 
            {"Intense Reference", false, 32, false, true}, 
            {"Book Title", false, 33, false, true}
        };

        // These attributes set the defaults for every latent style that is not listed:
        // semi-hidden, unhidden when used, priority 99, not locked, not a quick format. The count
        // of 256 is fixed and does not depend on how many rows the table has.
        writer.WriteStartElement("latentStyles", wordNs);
        writer.WriteAttributeString("w", "defLockedState", wordNs, "off");
        writer.WriteAttributeString("w", "defUIPriority", wordNs, "99");
        writer.WriteAttributeString("w", "defSemiHidden", wordNs, "on");
        writer.WriteAttributeString("w", "defUnhideWhenUsed", wordNs, "on");
        writer.WriteAttributeString("w", "defQFormat", wordNs, "off");
        writer.WriteAttributeString("w", "count", wordNs, "256");
        // Each exception writes only the attributes that differ from the latentStyles defaults.
        // For example, the "Normal" row {false, 0, false, true} gives semiHidden off, uiPriority
        // 0, unhideWhenUsed off and qformat on. The "Revision" row {true, -1, false, false} gives
        // only unhideWhenUsed off.
        for (int i = 0; i < LatentStyles.GetLength(0); i++)
        {
            writer.WriteStartElement("lsdException", wordNs);
            writer.WriteAttributeString("w", "name", wordNs, (string)LatentStyles[i, 0]);
            // A false in column 1 overrides the default defSemiHidden="on". A true writes nothing
            // because the default already applies.
            if (!(bool)LatentStyles[i, 1])
            {
                writer.WriteAttributeString("w", "semiHidden", wordNs, "off");
            }
            // Negative priorities are skipped, so the style inherits defUIPriority 99. Zero is
            // written, as the "Normal" row shows.
            if ((int)LatentStyles[i, 2] >= 0)
            {
                writer.WriteAttributeString("w", "uiPriority", wordNs, ((int)LatentStyles[i, 2]).ToString());
            }
            if (!(bool)LatentStyles[i, 3])
            {
                writer.WriteAttributeString("w", "unhideWhenUsed", wordNs, "off");
            }
            // qformat is written only when it is true, because defQFormat is already off.
            if ((bool)LatentStyles[i, 4])
            {
                writer.WriteAttributeString("w", "qformat", wordNs, "on");
            }
            writer.WriteEndElement();
        }
        writer.WriteEndElement(); //latentStyles

        // The counter starts at -1, so the first unnamed style gets the id "a" and later ones get
        // "a0", "a1" and so on. For example, three unnamed styles become "a", "a0" and "a1".
        int autoStyleId = -1;
        // Any Title or Name filled in below is stored on the style object itself, so a later pass
        // over the same collection finds those values already set and generates no new ids.
        foreach (RtfStyle rtfStyle in document.Body.Styles)
        {
            // If a style is none of the four handled kinds, type stays empty: the style element
            // gets an empty type and the switch below writes no type-specific content.
            string type = string.Empty;
            if (rtfStyle is RtfListStyle)
            {
                type = "numbering";
                if (string.IsNullOrEmpty(rtfStyle.Title))
                {
                    rtfStyle.Title = "No List";
                }
            }
            else if (rtfStyle is RtfTableStyle)
            {
                type = "table";
                if (string.IsNullOrEmpty(rtfStyle.Title))
                {
                    rtfStyle.Title = "Normal Table";
                }
            }
            else if (rtfStyle is RtfParagraphStyle)
            {
                type = "paragraph";
                if (string.IsNullOrEmpty(rtfStyle.Title))
                {
                    rtfStyle.Title = "Normal";
                }
            }
            else if (rtfStyle is RtfCharacterStyle)
            {
                type = "character";
                if (string.IsNullOrEmpty(rtfStyle.Title))
                {
                    rtfStyle.Title = "Default Paragraph Font";
                }
            }
            // An id is generated only when Name is null or empty; a non-empty Name is written
            // unchanged as the styleId.
            if (string.IsNullOrEmpty(rtfStyle.Name))
            {
                rtfStyle.Name = autoStyleId < 0 ? "a" : string.Format("a{0}", autoStyleId);
                autoStyleId++;
            }

            writer.WriteStartElement("style", wordNs);
            writer.WriteAttributeString("w", "type", wordNs, type);
            // Every style without a base style is marked as a default, so more than one style of
            // the same type can carry default="1".
            if (rtfStyle.Based == null)
            {
                writer.WriteAttributeString("w", "default", wordNs, "1");
            }
            writer.WriteAttributeString("w", "styleId", wordNs, rtfStyle.Name);

            writer.WriteStartElement("name", wordNs);
            writer.WriteAttributeString("w", "val", wordNs, rtfStyle.Title);
            writer.WriteEndElement();//name

            if (rtfStyle.Based != null)
            {
                writer.WriteStartElement("basedOn", wordNs);
                // basedOn refers to the base style's Name, which is the styleId, not its display
                // Title.
                writer.WriteAttributeString("w", "val", wordNs, rtfStyle.Based.Name);
                writer.WriteEndElement(); //basedOn
            }

            // Only positive priorities are written; a zero or negative uiPriority leaves the
            // element out.
            if (rtfStyle.uiPriority > 0)
            {
                writer.WriteStartElement("uiPriority", wordNs);
                writer.WriteAttributeString("w", "val", wordNs, rtfStyle.uiPriority.ToString());
                writer.WriteEndElement(); //uiPriority
            }

            switch (type)
            {
                case "paragraph":
                    {
                        // mainStyle is null when there is no base or the base is not a paragraph
                        // style. In that case null goes to both writers in place of the base's
                        // paragraph and string formatting.
                        RtfParagraphStyle mainStyle = rtfStyle.Based as RtfParagraphStyle;

                        // Every paragraph style gets an empty qFormat element, which marks it as a
                        // quick style.
                        writer.WriteStartElement("qFormat", wordNs);
                        writer.WriteEndElement();

                        // In a style, pPr has to come before rPr, so the paragraph properties are
                        // written before the run properties.
                        WriteParagraphProperties(writer, ((RtfParagraphStyle)rtfStyle).Paragraph, mainStyle != null ? mainStyle.Paragraph : null, true, false);

                        WriteRunProperties(writer, ((RtfParagraphStyle)rtfStyle).String, mainStyle != null ? mainStyle.String : null, false, false, false);
                    }
                    break;
                case "character":
                    {
                        // Character styles get only the hidden and unhide flags; no run properties
                        // are written for them here.
                        writer.WriteStartElement("semiHidden", wordNs);
                        writer.WriteEndElement();

                        writer.WriteStartElement("unhideWhenUsed", wordNs);
                        writer.WriteEndElement();
                    }
                    break;
                case "table":
                    {
                        // A direct cast is safe to make here because type is "table" only when the
                        // style passed the RtfTableStyle check above.
                        RtfTableStyle style = (RtfTableStyle)rtfStyle;

                        writer.WriteStartElement("semiHidden", wordNs);
                        writer.WriteEndElement();

                        writer.WriteStartElement("unhideWhenUsed", wordNs);
                        writer.WriteEndElement();

                        writer.WriteStartElement("tblPr", wordNs);

                        writer.WriteStartElement("tblInd", wordNs);
                        // ToTwips turns the row's left offset into the indent value. type "dxa"
                        // marks that value as twentieths of a point.
                        writer.WriteAttributeString("w", "w", wordNs, ToTwips(style.Table.rowLeft));
                        writer.WriteAttributeString("w", "type", wordNs, "dxa");
                        writer.WriteEndElement();//tblInd

                        // Table-level borders are written only when the table has borders on all
                        // cells; otherwise the tblBorders element is left out entirely.
                        if (style.Table.AllCellBorders)
                        {
                            WriteBorders(writer, "tblBorders", style.Table);
                        }

                        // Cell margins are written only when at least one side has positive
                        // padding, so all-zero padding produces no tblCellMar element.
                        if (style.Cell.LeftPadding > 0 || style.Cell.TopPadding > 0 ||
                            style.Cell.RightPadding > 0 || style.Cell.BottomPadding > 0)
                        {
                            WriteCellMargins(writer, "tblCellMar", style.Cell);
                        }
                        writer.WriteEndElement();//tblPr
                    }
                    break;
            }
            writer.WriteEndElement();//style
        }

        // Closes the w:styles root, and WriteEndDocument then finishes the document.
        writer.WriteEndElement();
        writer.WriteEndDocument();
    }

    /// <summary>
    /// Writes the settings part. Everything is fixed except the compat content and
    /// themeFontLang.
    /// </summary>
    private void WriteSettings(XmlWriter writer)
    {
        // Besides the WordprocessingML namespace, the Office and VML namespaces are needed only
        // for the shapeDefaults block at the end.
        const string wordNs = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        const string officeNs = "urn:schemas-microsoft-com:office:office";
        const string vmlNs = "urn:schemas-microsoft-com:vml";

        // As with the styles document, this writes a standalone declaration followed by a newline.
        writer.WriteStartDocument(true);
        writer.WriteRaw(Environment.NewLine);

        writer.WriteStartElement("w", "settings", wordNs);
        // This uses a different flag combination from the styles and web settings documents, so
        // the root declares a different set of namespace prefixes.
        WriteNamespaceDeclarations(writer, ControlFlags.Combo14377);

        // Zoom 100 sets the view to actual size when the document is opened.
        writer.WriteStartElement("zoom", wordNs);
        writer.WriteAttributeString("w", "percent", wordNs, "100");
        writer.WriteEndElement(); //w:zoom

        writer.WriteStartElement("bordersDoNotSurroundHeader", wordNs);
        writer.WriteEndElement(); //w:bordersDoNotSurroundHeader

        writer.WriteStartElement("bordersDoNotSurroundFooter", wordNs);
        writer.WriteEndElement(); //w:bordersDoNotSurroundFooter

        // The default tab stop of 720 twips is 0.5 inch.
        writer.WriteStartElement("defaultTabStop", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "720");
        writer.WriteEndElement(); //w:defaultTabStop

        writer.WriteStartElement("characterSpacingControl", wordNs);
        // This value is the same whether or not the compatibility flag is set.
        writer.WriteAttributeString("w", "val", wordNs, "doNotCompress");
        writer.WriteEndElement(); //w:characterSpacingControl

        // The compatibility flags before the branch are empty marker elements, and they are
        // written no matter which setting the document has.
        writer.WriteStartElement("compat", wordNs);
        writer.WriteStartElement("spaceForUL", wordNs);
        writer.WriteEndElement(); //spaceForUL

        writer.WriteStartElement("balanceSingleByteDoubleByteWidth", wordNs);
        writer.WriteEndElement(); //balanceSingleByteDoubleByteWidth

        writer.WriteStartElement("doNotLeaveBackslashAlone", wordNs);
        writer.WriteEndElement(); //doNotLeaveBackslashAlone

        writer.WriteStartElement("ulTrailSpace", wordNs);
        writer.WriteEndElement(); //ulTrailSpace

        writer.WriteStartElement("doNotExpandShiftReturn", wordNs);
        writer.WriteEndElement(); //doNotExpandShiftReturn

        writer.WriteStartElement("adjustLineHeightInTable", wordNs);
        writer.WriteEndElement(); //adjustLineHeightInTable

        writer.WriteStartElement("doNotUseHTMLParagraphAutoSpacing", wordNs);
        writer.WriteEndElement(); //doNotUseHTMLParagraphAutoSpacing

        writer.WriteStartElement("splitPgBreakAndParaMark", wordNs);
        writer.WriteEndElement(); //splitPgBreakAndParaMark

        // When ShapesWord2007Compatible is true, only the extra useWord97LineBreakRules flag is
        // written and no compatSetting entries appear. Otherwise two compatSetting entries set
        // compatibilityMode and enableOpenTypeFeatures under the Word URI.
        if (document.ShapesWord2007Compatible)
        {
            writer.WriteStartElement("useWord97LineBreakRules", wordNs);
            writer.WriteEndElement(); //useWord97LineBreakRules
        }
        else
        {
            writer.WriteStartElement("compatSetting", wordNs);
            writer.WriteAttributeString("w", "val", wordNs, "15");
            writer.WriteAttributeString("w", "uri", wordNs, "http://schemas.microsoft.com/office/word");
            writer.WriteAttributeString("w", "name", wordNs, "compatibilityMode");
            writer.WriteEndElement(); //compatSetting

            writer.WriteStartElement("compatSetting", wordNs);
            writer.WriteAttributeString("w", "val", wordNs, "1");
            writer.WriteAttributeString("w", "uri", wordNs, "http://schemas.microsoft.com/office/word");
            writer.WriteAttributeString("w", "name", wordNs, "enableOpenTypeFeatures");
            writer.WriteEndElement(); //compatSetting
        }

        writer.WriteEndElement(); //w:compat

        // The revision ids are fixed values, so every output gets the same rsid list, and the
        // rsidRoot below repeats the second entry.
        List<string> rsidInfo = new List<string>();
        rsidInfo.Add("00000000");
        rsidInfo.Add("0001323F");
        rsidInfo.Add("00C96063");

        writer.WriteStartElement("rsids", wordNs);
        writer.WriteStartElement("rsidRoot", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "0001323F");
        writer.WriteEndElement(); //rsidRoot

        // One rsid element is written per list entry, in list order, after the rsidRoot element.
        for (int i = 0; i < rsidInfo.Count; i++)
        {
            writer.WriteStartElement("rsid", wordNs);
            writer.WriteAttributeString("w", "val", wordNs, rsidInfo[i].ToString());
            writer.WriteEndElement(); //rsid
        }
        writer.WriteEndElement(); //rsids

        // The math properties are fixed, with Cambria Math as the math font and binary operators
        // breaking before.
        writer.WriteStartElement("mathPr", wordNs);
        writer.WriteStartElement("mathFont", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "Cambria Math");
        writer.WriteEndElement(); //mathFont

        writer.WriteStartElement("brkBin", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "before");
        writer.WriteEndElement(); //brkBin

        writer.WriteStartElement("brkBinSub", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "--");
        writer.WriteEndElement(); //brkBinSub

        writer.WriteStartElement("smallFrac", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "off");
        writer.WriteEndElement(); //smallFrac

        writer.WriteStartElement("dispDef", wordNs);
        writer.WriteEndElement(); //dispDef

        // Left and right math margins are zero. wrapIndent 1440 twips indents wrapped equation
        // lines by 1 inch.
        writer.WriteStartElement("lMargin", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "0");
        writer.WriteEndElement(); //lMargin

        writer.WriteStartElement("rMargin", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "0");
        writer.WriteEndElement(); //rMargin

        writer.WriteStartElement("defJc", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "centerGroup");
        writer.WriteEndElement(); //defJc

        writer.WriteStartElement("wrapIndent", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "1440");
        writer.WriteEndElement(); //wrapIndent

        writer.WriteStartElement("intLim", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "subSup");
        writer.WriteEndElement(); //intLim

        writer.WriteStartElement("naryLim", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, "undOvr");
        writer.WriteEndElement(); //naryLim

        writer.WriteEndElement(); //mathPr

        // themeFontLang is read from the writing thread's UI culture at write time, so it matches
        // the eastAsia language written in the styles document by the same thread.
        writer.WriteStartElement("themeFontLang", wordNs);
        writer.WriteAttributeString("w", "val", wordNs, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
        writer.WriteEndElement(); //themeFontLang

        // Each slot is mapped to the theme color of the matching role: backgrounds to light
        // colors, text to dark colors, and accents and hyperlinks to themselves.
        writer.WriteStartElement("clrSchemeMapping", wordNs);
        writer.WriteAttributeString("w", "bg1", wordNs, "light1");
        writer.WriteAttributeString("w", "t1", wordNs, "dark1");
        writer.WriteAttributeString("w", "bg2", wordNs, "light2");
        writer.WriteAttributeString("w", "t2", wordNs, "dark2");
        writer.WriteAttributeString("w", "accent1", wordNs, "accent1");
        writer.WriteAttributeString("w", "accent2", wordNs, "accent2");
        writer.WriteAttributeString("w", "accent3", wordNs, "accent3");
        writer.WriteAttributeString("w", "accent4", wordNs, "accent4");
        writer.WriteAttributeString("w", "accent5", wordNs, "accent5");
        writer.WriteAttributeString("w", "accent6", wordNs, "accent6");
        writer.WriteAttributeString("w", "hyperlink", wordNs, "hyperlink");
        writer.WriteAttributeString("w", "followedHyperlink", wordNs, "followedHyperlink");
        writer.WriteEndElement(); //clrSchemeMapping

        // The shape defaults are written in VML form. Each v:ext attribute declares the v prefix
        // where it appears, while spidmax and data are written without a namespace.
        writer.WriteStartElement("shapeDefaults", wordNs);

        writer.WriteStartElement("shapedefaults", officeNs);
        writer.WriteAttributeString("v", "ext", vmlNs, "edit");
        writer.WriteAttributeString("spidmax", "2050");
        writer.WriteEndElement();//shapedefaults

        writer.WriteStartElement("shapelayout", officeNs);
        writer.WriteAttributeString("v", "ext", vmlNs, "edit");

        writer.WriteStartElement("idmap", officeNs);
        writer.WriteAttributeString("v", "ext", vmlNs, "edit");
        writer.WriteAttributeString("data", "1");
        writer.WriteEndElement(); //idmap

        writer.WriteEndElement(); //shapelayout

        writer.WriteEndElement(); //shapeDefaults

        // Closes the w:settings root, and the document is then ended.
        writer.WriteEndElement();
        writer.WriteEndDocument();
    }

    /// <summary>
    /// Writes a minimal web settings document with just the optimizeForBrowser and allowPNG flags.
    /// It uses the same namespace flag combination as the styles document.
    /// </summary>
    private void WriteWebSettings(XmlWriter writer)
    {
        const string wordNs = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        writer.WriteStartDocument(true);
        writer.WriteRaw(Environment.NewLine);

        writer.WriteStartElement("w", "webSettings", wordNs);
        WriteNamespaceDeclarations(writer, ControlFlags.Combo10272);

        writer.WriteStartElement("optimizeForBrowser", wordNs);
        writer.WriteEndElement(); //optimizeForBrowser

        writer.WriteStartElement("allowPNG", wordNs);
        writer.WriteEndElement(); //allowPNG

        // Only the root has to be closed here, because both child elements were closed right after
        // they were opened.
        writer.WriteEndElement(); //end webSettings

        writer.WriteEndDocument();
    }
}
