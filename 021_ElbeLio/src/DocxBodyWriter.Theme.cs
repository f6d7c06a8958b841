/*
 * Writes a DrawingML theme for a DOCX package as a fixed "Office" theme: a color scheme taken from
 * the document's theme color set, a font scheme with per-script fonts, and a format scheme of
 * fills, lines, effects and background fills. WriteTheme streams everything in element order
 * through one XmlWriter, which must have written nothing yet because WriteStartDocument is called
 * first. Hard-coded string tables feed loops that emit one element per row, and an empty cell
 * means an attribute or child is left out. Gradients go through WriteLinearGradient, which calls
 * WriteGradientFill with an empty path. The only instance state read is the document field, for
 * the colors.
 */
using C1.ElbeLio;
using System;
using System.Drawing;
using System.Xml;

internal partial class DocxBodyWriter
{
    /// <summary>
    /// Start and end calls must pair exactly, because each WriteEndElement closes the most recently
    /// opened element; adding or dropping one shifts every later child into the wrong parent.
    /// </summary>
    private void WriteTheme(XmlWriter w)
    {
        const string DrawingMl = "http://schemas.openxmlformats.org/drawingml/2006/main";

        // Passing false writes standalone="no" in the XML declaration, and the raw newline then
        // puts the root element on its own line.
        w.WriteStartDocument(false);
        w.WriteRaw(Environment.NewLine);

        w.WriteStartElement("a", "theme", DrawingMl);
        // Declaring the a prefix explicitly makes the writer bind every later element in this
        // namespace to that prefix.
        w.WriteAttributeString("xmlns", "a", null, DrawingMl);
        w.WriteAttributeString("name", "Office Theme");
        w.WriteStartElement("themeElements", DrawingMl);

        // The array is read at indexes 0 through 11, so the set must hold at least twelve colors
        // or an IndexOutOfRangeException ends the write partway through.
        Color[] colors = document.GetThemeColorSet("Office");

        //colorscheme
        w.WriteStartElement("clrScheme", DrawingMl);
        w.WriteAttributeString("name", "Office");
        // dk1 and lt1 are system colors ("windowText", "window"), so the set color is stored only
        // as lastClr. Note the order: dk1 takes index 1 and lt1 takes index 0, and likewise dk2
        // takes 3 and lt2 takes 2.
        w.WriteStartElement("dk1", DrawingMl);
        w.WriteStartElement("sysClr", DrawingMl);
        w.WriteAttributeString("val", "windowText");
        w.WriteAttributeString("lastClr", ElbeLioDocument.ColorToString(colors[1]));
        w.WriteEndElement();
        w.WriteEndElement();

        w.WriteStartElement("lt1", DrawingMl);
        w.WriteStartElement("sysClr", DrawingMl);
        w.WriteAttributeString("val", "window");
        w.WriteAttributeString("lastClr", ElbeLioDocument.ColorToString(colors[0]));
        w.WriteEndElement();
        w.WriteEndElement();

        w.WriteStartElement("dk2", DrawingMl);
        w.WriteStartElement("srgbClr", DrawingMl);
        w.WriteAttributeString("val", ElbeLioDocument.ColorToString(colors[3]));
        w.WriteEndElement();
        w.WriteEndElement();

        w.WriteStartElement("lt2", DrawingMl);
        w.WriteStartElement("srgbClr", DrawingMl);
        w.WriteAttributeString("val", ElbeLioDocument.ColorToString(colors[2]));
        w.WriteEndElement();
        w.WriteEndElement();

        // Accents are numbered from 1 while their colors start at index 4: accent1 reads colors[4]
        // and accent6 reads colors[9], leaving 10 and 11 for the two hyperlink colors.
        for (int i = 1; i <= 6; i++)
        {
            w.WriteStartElement("accent" + i.ToString(), DrawingMl);
            w.WriteStartElement("srgbClr", DrawingMl);
            w.WriteAttributeString("val", ElbeLioDocument.ColorToString(colors[i + 3]));
            w.WriteEndElement();
            w.WriteEndElement();
        }

        w.WriteStartElement("hlink", DrawingMl);
        w.WriteStartElement("srgbClr", DrawingMl);
        w.WriteAttributeString("val", ElbeLioDocument.ColorToString(colors[10]));
        w.WriteEndElement();
        w.WriteEndElement();

        w.WriteStartElement("folHlink", DrawingMl);
        w.WriteStartElement("srgbClr", DrawingMl);
        w.WriteAttributeString("val", ElbeLioDocument.ColorToString(colors[11]));
        w.WriteEndElement();
        w.WriteEndElement();

        // Closes clrScheme.
        w.WriteEndElement();

        //fontScheme
        w.WriteStartElement("fontScheme", DrawingMl);
        w.WriteAttributeString("name", "Office");

        // Each row holds a script code, the typeface written under majorFont, and an optional
        // typeface for minorFont; an empty third cell makes minorFont reuse the second column.
        string[,] fontSchemeMinor = new string[,]
        {
            {"Grek", "", ""},
            {"Cyrl", "", ""},
            {"Jpan", "ＭＳ Ｐゴシック", ""},
            {"Hang", "맑은 고딕", ""},
            {"Hans", "宋体", ""},
            {"Hant", "微軟正黑體", "新細明體"},
            {"Arab", "Times New Roman", "Arial"},
            {"Hebr", "Times New Roman", "Arial"},
            {"Thai", "Angsana New", "Cordia New"},
            {"Ethi", "Nyala", ""},
            {"Beng", "Vrinda", ""},
            {"Gujr", "Shruti", ""},
            {"Khmr", "MoolBoran", "DaunPenh"},
            {"Knda", "Tunga", ""},
            {"Guru", "Raavi", ""},
            {"Cans", "Euphemia", ""},
            {"Cher", "Plantagenet Cherokee", ""},
            {"Yiii", "Microsoft Yi Baiti", ""},
            {"Tibt", "Microsoft Himalaya", ""},
            {"Thaa", "MV Boli", ""},
            {"Deva", "Mangal", ""},
            {"Telu", "Gautami", ""},
            {"Taml", "Latha", ""},
            {"Syrc", "Estrangelo Edessa", ""},
            {"Orya", "Kalinga", ""},
            {"Mlym", "Kartika", ""},
            {"Laoo", "DokChampa", ""},
            {"Sinh", "Iskoola Pota", ""},
            {"Mong", "Mongolian Baiti", ""},
            {"Viet", "Times New Roman", "Arial"}
        };

        // majorFont and minorFont differ only in the latin typeface and in how the script table is
        // read; ea and cs are written with empty typefaces.
        w.WriteStartElement("majorFont", DrawingMl);
        w.WriteStartElement("latin", DrawingMl);
        w.WriteAttributeString("typeface", "Cambria");
        w.WriteEndElement();
        w.WriteStartElement("ea", DrawingMl);
        w.WriteAttributeString("typeface", "");
        w.WriteEndElement();
        w.WriteStartElement("cs", DrawingMl);
        w.WriteAttributeString("typeface", "");
        w.WriteEndElement();

        for (int i = 0; i < fontSchemeMinor.GetLength(0); i++)
        {
            w.WriteStartElement("font", DrawingMl);
            w.WriteAttributeString("script", fontSchemeMinor[i, 0]);
            w.WriteAttributeString("typeface", fontSchemeMinor[i, 1]);
            w.WriteEndElement();
        }

        // Closes majorFont.
        w.WriteEndElement();

        w.WriteStartElement("minorFont", DrawingMl);
        w.WriteStartElement("latin", DrawingMl);
        w.WriteAttributeString("typeface", "Calibri");
        w.WriteEndElement();
        w.WriteStartElement("ea", DrawingMl);
        w.WriteAttributeString("typeface", "");
        w.WriteEndElement();
        w.WriteStartElement("cs", DrawingMl);
        w.WriteAttributeString("typeface", "");
        w.WriteEndElement();

        // The third column wins when present. For example, the "Thai" row gives "Cordia New" here
        // but "Angsana New" under majorFont, while the "Grek" row gives an empty typeface in both.
        for (int i = 0; i < fontSchemeMinor.GetLength(0); i++)
        {
            w.WriteStartElement("font", DrawingMl);
            w.WriteAttributeString("script", fontSchemeMinor[i, 0]);
            string name = fontSchemeMinor[i, 2];
            if (name != "")
                w.WriteAttributeString("typeface", name);
            else
                w.WriteAttributeString("typeface", fontSchemeMinor[i, 1]);
            w.WriteEndElement();
        }
        w.WriteEndElement();

        // Closes fontScheme; the format scheme follows as its sibling under themeElements.
        w.WriteEndElement();

        //fmtScheme
        w.WriteStartElement("fmtScheme", DrawingMl);
        w.WriteAttributeString("name", "Office");

        //fillStyleLst
        w.WriteStartElement("fillStyleLst", DrawingMl);

        //solid fill
        w.WriteStartElement("solidFill", DrawingMl);
        // phClr is the DrawingML placeholder color, filled in with whatever color the consumer
        // applies the style to; every fill, line and contour in this scheme uses it.
        w.WriteStartElement("schemeClr", DrawingMl);
        w.WriteAttributeString("val", "phClr");
        w.WriteEndElement();
        w.WriteEndElement();

        //grad fill
        string[,] gradFillInfo = new string[,]
        {
            {"0", "50000", "98000", "300000"},
            {"25000", "37000", "98000", "300000"},
            {"100000", "5000", "", "350000"}
        };
        WriteLinearGradient(w, gradFillInfo, true);

        //grad fill
        string[,] gradFillInfo2 = new string[,]
        {
            {"0", "", "75000", "160000"},
            {"62000", "", "", "125000"},
            {"100000", "80000", "", "140000"}
        };
        // Passing false makes the lin element carry scaled="0"; every other gradient in this theme
        // passes true.
        WriteLinearGradient(w, gradFillInfo2, false);

        // Closes fillStyleLst after one solid and two gradient fills.
        w.WriteEndElement();

        //lnStyleLst
        string[,] lnStyleInfo = new string[,]
        {
            {"6350", "solid"},
            {"25400", "solid"},
            {"34925", "solid"}
        };
        //ln
        w.WriteStartElement("lnStyleLst", DrawingMl);
        // Runs three times, writing one ln element per lnStyleInfo row. Widths are EMUs, 12700 per
        // point, so 6350 is half a point and 25400 is two points.
        for (int i = 0; i < gradFillInfo2.GetLength(0); i++)
        {
            w.WriteStartElement("ln", DrawingMl);
            w.WriteAttributeString("w", lnStyleInfo[i, 0]);
            w.WriteAttributeString("cap", "rnd");
            w.WriteAttributeString("cmpd", "sng");
            w.WriteAttributeString("algn", "ctr");
            //solid fill
            {
                w.WriteStartElement("solidFill", DrawingMl);
                w.WriteStartElement("schemeClr", DrawingMl);
                w.WriteAttributeString("val", "phClr");
                w.WriteEndElement();
                w.WriteEndElement();
            }
            //prstDash
            {
                w.WriteStartElement("prstDash", DrawingMl);
                w.WriteAttributeString("val", lnStyleInfo[i, 1]);
                w.WriteEndElement();
            }

            w.WriteEndElement();
        }
        w.WriteEndElement();

        //effectStyleLst
        string[,] effectStyleInfo = new string[,]
        {
            {"63500", "", "", "25400", "5400000", "", "43137", "", "", "", "", "", ""},
            {"50800", "", "", "38100", "5400000", "", "45882", "0", "16500000", "12700", "powder", "", "50800"},
            {"12700", "25000", "28000", "38100", "5400000", "-100000", "", "0", "0", "", "", "139700", "38100" },
        };
        w.WriteStartElement("effectStyleLst", DrawingMl);
        for (int i = 0; i < effectStyleInfo.GetLength(0); i++)
        {
            w.WriteStartElement("effectStyle", DrawingMl);
            w.WriteStartElement("effectLst", DrawingMl);

            string blurRad = effectStyleInfo[i, 0];
            string stA = effectStyleInfo[i, 1];
            string endPos = effectStyleInfo[i, 2];
            string dist = effectStyleInfo[i, 3];
            string dir = effectStyleInfo[i, 4];
            string sy = effectStyleInfo[i, 5];

            // A non-empty stA chooses a reflection effect; otherwise the row becomes an outer
            // shadow. Only the third row has stA, so rows one and two are shadows and row three is
            // a reflection with sy -100000.
            w.WriteStartElement(stA != "" ? "reflection" : "outerShdw", DrawingMl);
            if (blurRad != "")
                w.WriteAttributeString("blurRad", blurRad);
            if (stA != "")
                w.WriteAttributeString("stA", stA);
            if (endPos != "")
                w.WriteAttributeString("endPos", endPos);
            if (dist != "")
                w.WriteAttributeString("dist", dist);
            if (dir != "")
                w.WriteAttributeString("dir", dir);
            if (sy != "")
                w.WriteAttributeString("sy", sy);

            string alpha = effectStyleInfo[i, 6];
            // Only shadow rows set alpha, which gives the effect a black color at that opacity.
            // The reflection row has no alpha and so gets no color child.
            if (alpha != "")
            {
                w.WriteStartElement("srgbClr", DrawingMl);
                w.WriteAttributeString("val", "000000");
                w.WriteStartElement("alpha", DrawingMl);
                w.WriteAttributeString("val", alpha);
                w.WriteEndElement();
                w.WriteEndElement();
            }

            // These close the effect element and effectLst, so scene3d and sp3d below become
            // siblings of effectLst inside effectStyle.
            w.WriteEndElement();
            w.WriteEndElement();

            string rev1, rev2, contourW, prstMaterial, bevelTw, bevelTh;

            rev1 = effectStyleInfo[i, 7];
            rev2 = effectStyleInfo[i, 8];
            contourW = effectStyleInfo[i, 9];
            prstMaterial = effectStyleInfo[i, 10];
            bevelTw = effectStyleInfo[i, 11];
            bevelTh = effectStyleInfo[i, 12];

            // Any non-empty rev adds 3-D scene and shape settings. "0" counts as present, so rows
            // two and three both get a camera. The first row, with both empty, ends with effectLst
            // only.
            if (rev1 != "" || rev2 != "")
            {
                //scene3d
                w.WriteStartElement("scene3d", DrawingMl);
                //camera
                if (rev1 != "")
                {
                    w.WriteStartElement("camera", DrawingMl);
                    w.WriteAttributeString("prst", "orthographicFront");
                    w.WriteAttributeString("fov", "0");
                    w.WriteStartElement("rot", DrawingMl);
                    w.WriteAttributeString("lat", "0");
                    w.WriteAttributeString("lon", "0");
                    w.WriteAttributeString("rev", rev1);
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                //lightRig
                if (rev2 != "")
                {
                    w.WriteStartElement("lightRig", DrawingMl);
                    // Any rev2 other than "0" picks a contrasting rig. Row two ("16500000") gets
                    // contrasting and row three ("0") gets threePt.
                    w.WriteAttributeString("rig", rev2 != "0" ? "contrasting" : "threePt");
                    w.WriteAttributeString("dir", "t");
                    w.WriteStartElement("rot", DrawingMl);
                    w.WriteAttributeString("lat", "0");
                    w.WriteAttributeString("lon", "0");
                    w.WriteAttributeString("rev", rev2);
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();

                //sp3d
                w.WriteStartElement("sp3d", DrawingMl);
                // Row two writes contourW 12700 and the powder material with only a bevel height.
                // Row three writes neither, but sets both bevel width and height.
                if (contourW != "") w.WriteAttributeString("contourW", contourW);
                if (prstMaterial != "") w.WriteAttributeString("prstMaterial", prstMaterial);

                //bevelT
                w.WriteStartElement("bevelT", DrawingMl);
                if (bevelTw != "") w.WriteAttributeString("w", bevelTw);
                if (bevelTh != "") w.WriteAttributeString("h", bevelTh);
                w.WriteEndElement();

                //contourColor
                w.WriteStartElement("contourClr", DrawingMl);
                w.WriteStartElement("schemeClr", DrawingMl);
                w.WriteAttributeString("val", "phClr");
                w.WriteEndElement();
                w.WriteEndElement();

                w.WriteEndElement();
            }

            w.WriteEndElement();
        }
        w.WriteEndElement();

        //bgFillStyleLst
        w.WriteStartElement("bgFillStyleLst", DrawingMl);
        //solid fill
        w.WriteStartElement("solidFill", DrawingMl);
        w.WriteStartElement("schemeClr", DrawingMl);
        w.WriteAttributeString("val", "phClr");
        w.WriteEndElement();
        w.WriteEndElement();

        //grad fill
        string[,] bgFillInfo = new string[,]
        {
            {"0", "", "75000", "250000"},
            {"20000", "", "85000", "175000"},
            {"100000", "5000", "", "350000"}
        };
        // Both background gradients pass true, so both get scaled="1".
        WriteLinearGradient(w, bgFillInfo, true);

        //grad fill
        string[,] bgFillInfo2 = new string[,]
        {
            {"0", "", "50000", "145000"},
            {"30000", "", "65000", "155000"},
            {"100000", "60000", "", "170000"}
        };
        WriteLinearGradient(w, bgFillInfo2, true);

        // Closes bgFillStyleLst. The next two calls close fmtScheme and then themeElements.
        w.WriteEndElement();

        w.WriteEndElement();

        w.WriteEndElement();

        //objectDefaults
        w.WriteStartElement("objectDefaults", DrawingMl);
        w.WriteEndElement();

        //extraClrSchemeLst
        w.WriteStartElement("extraClrSchemeLst", DrawingMl);
        w.WriteEndElement();

        w.WriteEndElement();

        // Closes the root theme element and any element still open, then ends the document.
        w.WriteEndDocument();
    }

    /// <summary>
    /// Always passes an empty path, so gradients written this way end with a lin element and never
    /// with path.
    /// </summary>
    private void WriteLinearGradient(XmlWriter w, string[,] value, bool linear)
    {
        this.WriteGradientFill(w, value, linear, string.Empty);
    }

    /// <summary>
    /// Writes one gradFill. Each row of value becomes a gs stop whose phClr color takes tint, shade
    /// and satMod children only for non-empty cells, so every row needs at least four columns. Row
    /// lengths are checked with Length and would throw NullReferenceException on a null cell.
    /// </summary>
    private void WriteGradientFill(XmlWriter w, string[,] value, bool linear, string path)
    {
        const string DrawingMl = "http://schemas.openxmlformats.org/drawingml/2006/main";

        w.WriteStartElement("gradFill", DrawingMl);
        w.WriteAttributeString("rotWithShape", "1");
        w.WriteStartElement("gsLst", DrawingMl);

        for (int i = 0; i < value.GetLength(0); i++)
        {
            w.WriteStartElement("gs", DrawingMl);
            w.WriteAttributeString("pos", value[i, 0]);
            w.WriteStartElement("schemeClr", DrawingMl);
            w.WriteAttributeString("val", "phClr");
            // For the row {"100000", "5000", "", "350000"}, this writes a stop at pos 100000 with
            // tint 5000 and satMod 350000 and no shade.
            if (value[i, 1].Length > 0)
            {
                w.WriteStartElement("tint", DrawingMl);
                w.WriteAttributeString("val", value[i, 1]);
                w.WriteEndElement();
            }
            if (value[i, 2].Length > 0)
            {
                w.WriteStartElement("shade", DrawingMl);
                w.WriteAttributeString("val", value[i, 2]);
                w.WriteEndElement();
            }
            if (value[i, 3].Length > 0)
            {
                w.WriteStartElement("satMod", DrawingMl);
                w.WriteAttributeString("val", value[i, 3]);
                w.WriteEndElement();
            }


            // Closes schemeClr and then gs, so the modifiers stay inside the color and the color
            // inside the stop.
            w.WriteEndElement();
            w.WriteEndElement();
        }
        w.WriteEndElement();

        // A non-empty path produces a path gradient whose fillToRect is 100000 on every side.
        // Otherwise a linear gradient is written.
        if (path.Length > 0)
        {
            w.WriteStartElement("path", DrawingMl);
            w.WriteAttributeString("path", path);
            w.WriteStartElement("fillToRect", DrawingMl);
            w.WriteAttributeString("l", "100000");
            w.WriteAttributeString("t", "100000");
            w.WriteAttributeString("r", "100000");
            w.WriteAttributeString("b", "100000");
            w.WriteEndElement();
            w.WriteEndElement();
        }
        else
        {
            w.WriteStartElement("lin", DrawingMl);
            // 16200000 in 60000ths of a degree is 270 degrees. The linear flag only switches
            // scaled between "1" and "0".
            w.WriteAttributeString("ang", "16200000");
            w.WriteAttributeString("scaled", linear ? "1" : "0");
            w.WriteEndElement();
        }

        w.WriteEndElement();
    }
}
