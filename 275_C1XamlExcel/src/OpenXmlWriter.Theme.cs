/*
 * Writes the workbook's DrawingML theme document through a caller-supplied XmlWriter, opening and
 * ending the document itself, so it expects a writer with nothing written yet. Only the colour
 * scheme comes from the workbook: the twelve colours that _book.GetColorSchema("Office") returns
 * are placed by fixed index into the clrScheme slots. The font scheme, the line and effect styles
 * and the fill lists are built from literal tables. Each gradient fill in the format scheme,
 * foreground and background, is written by handing a small row table to WriteGradFill, which
 * shares the same _nsMainDrawing namespace field.
 */
using System;
using System.Xml;
using Windows.UI;

namespace C1.Xaml.Excel
{
    internal partial class OpenXmlWriter
    {
        private void SaveTheme(XmlWriter writer)
        {
            // ------------- Color schema---------------
            writer.WriteStartDocument(true);
            // Puts a line break after the standalone XML declaration, so the root element starts
            // on its own line.
            writer.WriteRaw(Environment.NewLine);
            // The root is written with the "a" prefix, and xmlns:a is declared on it by hand.
            // Every later element is written with only the namespace, so the writer finds the
            // prefix already in scope and emits each element as a:name.
            writer.WriteStartElement("a", "theme", _nsMainDrawing);
            writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
            writer.WriteAttributeString("name", "Office Theme");
            writer.WriteStartElement("themeElements", _nsMainDrawing);

            // The array must hold at least twelve colours (indexes 0 to 11 are read below); a
            // shorter array throws IndexOutOfRangeException partway through, after some of the
            // document is already written.
            Color[] scheme = this._book.GetColorSchema("Office");

            // save Color Schema
            writer.WriteStartElement("clrScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");

            writer.WriteStartElement("dk1", _nsMainDrawing);
            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "windowText");
            // The dark-1 slot takes index 1 and light-1 takes index 0, so the array's order is not
            // the slot order. Substring(2) drops the first two characters of the string from
            // GetHexColor before it becomes lastClr.
            writer.WriteAttributeString("lastClr", XLStyle.GetHexColor(scheme[1]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("lt1", _nsMainDrawing);
            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "window");
            writer.WriteAttributeString("lastClr", XLStyle.GetHexColor(scheme[0]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("dk2", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            // The second pair is swapped the same way: dk2 reads index 3 and lt2 reads index 2.
            writer.WriteAttributeString("val", XLStyle.GetHexColor(scheme[3]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("lt2", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(scheme[2]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            // The six accents read consecutive entries through i + 3: accent1 gets scheme[4] and
            // accent6 gets scheme[9], leaving 10 and 11 for the hyperlink colours.
            for (int i = 1; i <= 6; i++)
            {
                writer.WriteStartElement("accent" + i, _nsMainDrawing);
                writer.WriteStartElement("srgbClr", _nsMainDrawing);
                writer.WriteAttributeString("val", XLStyle.GetHexColor(scheme[i + 3]).Substring(2));
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            writer.WriteStartElement("hlink", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(scheme[10]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("folHlink", _nsMainDrawing);
            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", XLStyle.GetHexColor(scheme[11]).Substring(2));
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Closes clrScheme.
            writer.WriteEndElement();
            // ------------- Fonts scheme---------------
            writer.WriteStartElement("fontScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");

            // Each row is a script code, the typeface for the major (heading) font and an optional
            // different typeface for the minor (body) font. An empty second or third column is
            // written through as written, so some scripts get an empty typeface.
            string[,] fontScheme = new string[30, 3]{{"Grek","",""},
                    {"Cyrl","",""},
                    {"Jpan","ＭＳ Ｐゴシック",""},
                    {"Hang","맑은 고딕",""},
                    {"Hans","宋体",""},
                    {"Hant","微軟正黑體","新細明體"},
                    {"Arab","Times New Roman","Arial"},
                    {"Hebr","Times New Roman","Arial"},
                    {"Thai","Angsana New","Cordia New"},
                    {"Ethi","Nyala",""},
                    {"Beng","Vrinda",""},
                    {"Gujr","Shruti",""},
                    {"Khmr","MoolBoran","DaunPenh"},
                    {"Knda","Tunga",""},
                    {"Guru","Raavi",""},
                    {"Cans","Euphemia",""},
                    {"Cher","Plantagenet Cherokee",""},
                    {"Yiii","Microsoft Yi Baiti",""},
                    {"Tibt","Microsoft Himalaya",""},
                    {"Thaa","MV Boli",""},
                    {"Deva","Mangal",""},
                    {"Telu","Gautami",""},
                    {"Taml","Latha",""},
                    {"Syrc","Estrangelo Edessa",""},
                    {"Orya","Kalinga",""},
                    {"Mlym","Kartika",""},
                    {"Laoo","DokChampa",""},
                    {"Sinh","Iskoola Pota",""},
                    {"Mong","Mongolian Baiti",""},
                    {"Viet","Times New Roman","Arial"}};

            // The heading font is Cambria for Latin text, with empty east-Asian and complex-script
            // faces, then one font element per table row using column 1.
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

            // GetLength(0) is 30, so thirty script entries follow the latin, ea and cs elements.
            for (int i = 0; i < fontScheme.GetLength(0); i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", fontScheme[i, 0]);
                writer.WriteAttributeString("typeface", fontScheme[i, 1]);
                writer.WriteEndElement();
            }
            // Closes majorFont.
            writer.WriteEndElement();

            // The body font uses Calibri for Latin text; the per-script loop below differs from
            // the major one only in which column it prefers.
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
            for (int i = 0; i < fontScheme.GetLength(0); i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", fontScheme[i, 0]);
                // Column 2 wins when it is not empty, otherwise column 1 is reused. For example,
                // the Arab row gives Arial here but Times New Roman in majorFont, while the Grek
                // row has both columns empty and gets an empty typeface in both.
                string s = fontScheme[i, 2];
                if (s != string.Empty)
                {
                    writer.WriteAttributeString("typeface", s);
                }
                else
                {
                    writer.WriteAttributeString("typeface", fontScheme[i, 1]);
                }
                writer.WriteEndElement();
            }
            // The first end element closes minorFont and the second closes fontScheme.
            writer.WriteEndElement();
            writer.WriteEndElement();
            // The format scheme follows. Its first fill style is a plain fill of the placeholder
            // colour phClr; the two gradient fills come next.
            writer.WriteStartElement("fmtScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");
            writer.WriteStartElement("fillStyleLst", _nsMainDrawing);
            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Each row is gradient stop position, tint, shade and saturation modulation, all in
            // DrawingML thousandths of a percent, so 98000 is 98% and 300000 is 300%. An empty
            // cell drops that child element in WriteGradFill.
            string[,] gfills = new string[3, 4] {
                  { "0", "50000","98000","300000" }, {"25000","37000","98000", "300000" }, {"100000","5000","", "350000" }}
    ;

            this.WriteGradFill(writer, gfills, true);
            // second group
            gfills = new string[3, 4] { {"0","","75000","160000"}
                        ,{"62000","", "","125000"},
                        {"100000","80000","", "140000" }};
            // The second gradient is written with scaled set to "0", unlike every other gradient
            // in the theme.
            this.WriteGradFill(writer, gfills, false);

            // Closes fillStyleLst.
            writer.WriteEndElement();
            // Widths are in EMUs (12700 per point), so the three lines are 0.5, 2 and 2.75 points,
            // all with solid dashes.
            string[,] lnStyles = new string[3, 2] { { "6350", "solid" }, { "25400", "solid" }, { "34925", "solid" } };
            writer.WriteStartElement("lnStyleLst", _nsMainDrawing);
            // The bound comes from gfills, which has three rows at this point, so one ln element
            // is written per row of lnStyles.
            for (int i = 0; i < gfills.GetLength(0); i++)
            {
                writer.WriteStartElement("ln", _nsMainDrawing);
                writer.WriteAttributeString("w", lnStyles[i, 0]);
                writer.WriteAttributeString("cap", "rnd");
                writer.WriteAttributeString("cmpd", "sng");
                writer.WriteAttributeString("algn", "ctr");
                writer.WriteStartElement("solidFill", _nsMainDrawing);
                writer.WriteStartElement("schemeClr", _nsMainDrawing);
                writer.WriteAttributeString("val", "phClr");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("prstDash", _nsMainDrawing);
                writer.WriteAttributeString("val", lnStyles[i, 1]);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // Closes lnStyleLst.
            writer.WriteEndElement();

            // Columns follow the header below. An empty cell omits that attribute or element. An
            // empty stA makes the row an outer shadow instead of a reflection, and a row with both
            // rotation columns empty gets no 3D part.
            string[,] effStyles = new string[3, 13] {
                 //blurRad stA endPos dist dir sy alpha cameraRev lightRev contourW prstMaterial bevelW bevelH
                 { "63500", "",   "",  "25400", "5400000", "", "43137", "", "", "" ,"", "","", }
                ,{ "50800", "",  "",  "38100", "5400000", "", "45882", "0", "16500000", "12700", "powder", "", "50800" }
                ,{ "12700", "25000", "28000","38100", "5400000", "-100000", "", "0", "0", "" ,"", "139700" ,"38100"}
            };
            writer.WriteStartElement("effectStyleLst", _nsMainDrawing);
            for (int i = 0; i < effStyles.GetLength(0); i++)
            {
                writer.WriteStartElement("effectStyle", _nsMainDrawing);
                writer.WriteStartElement("effectLst", _nsMainDrawing);
                var blurRad = effStyles[i, 0];
                var stA = effStyles[i, 1];
                var endPos = effStyles[i, 2];
                var dist = effStyles[i, 3];
                var dir = effStyles[i, 4];
                var sy = effStyles[i, 5];
                // Only the third row has stA set, so the first two rows become outerShdw and the
                // third becomes reflection.
                writer.WriteStartElement(stA != string.Empty ? "reflection" : "outerShdw", _nsMainDrawing);
                if (blurRad != string.Empty)
                {
                    writer.WriteAttributeString("blurRad", blurRad);
                }
                if (stA != string.Empty)
                {
                    writer.WriteAttributeString("stA", stA);
                }
                if (endPos != string.Empty)
                {
                    writer.WriteAttributeString("endPos", endPos);
                }
                if (dist != string.Empty)
                {
                    writer.WriteAttributeString("dist", dist);
                }
                if (dir != string.Empty)
                {
                    writer.WriteAttributeString("dir", dir);
                }
                if (sy != string.Empty)
                {
                    writer.WriteAttributeString("sy", sy);
                }
                var alpha = effStyles[i, 6];
                // When the alpha column is filled, the shadow colour is black with that opacity,
                // for example 43137 in the first row. The reflection row leaves it empty and gets
                // no colour child.
                if (alpha != string.Empty)
                {
                    writer.WriteStartElement("srgbClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "000000");
                    writer.WriteStartElement("alpha", _nsMainDrawing);
                    writer.WriteAttributeString("val", alpha);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // The first end element closes the shadow or reflection element and the second
                // closes effectLst; the scene3d and sp3d below are siblings of effectLst inside
                // effectStyle.
                writer.WriteEndElement();
                writer.WriteEndElement();

                var zAngle = effStyles[i, 7];
                var angle = effStyles[i, 8];
                var contourW = effStyles[i, 9];
                var prstMaterial = effStyles[i, 10];
                var bevelW = effStyles[i, 11];
                var bevelH = effStyles[i, 12];

                // The first row has both rotations empty and stops here. The second and third rows
                // both carry a camera rotation of "0" and so get a 3D scene.
                if (zAngle != string.Empty || angle != string.Empty)
                {
                    writer.WriteStartElement("scene3d", _nsMainDrawing);
                    if (zAngle != string.Empty)
                    {
                        writer.WriteStartElement("camera", _nsMainDrawing);
                        writer.WriteAttributeString("prst", "orthographicFront");
                        writer.WriteAttributeString("fov", "0");
                        writer.WriteStartElement("rot", _nsMainDrawing);                       
                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", zAngle);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    if (angle != string.Empty)
                    {
                        writer.WriteStartElement("lightRig", _nsMainDrawing);
                        // A non-zero light rotation selects the contrasting rig and "0" selects
                        // threePt, so the second row (16500000, which is 275 degrees in 60000ths
                        // of a degree) gets contrasting and the third row gets threePt.
                        writer.WriteAttributeString("rig", angle != "0" ? "contrasting" : "threePt");
                        writer.WriteAttributeString("dir", "t");
                        writer.WriteStartElement("rot", _nsMainDrawing);

                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", angle);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    // sp3d is written whenever scene3d is, even when its attributes are all empty,
                    // and it always carries a bevelT and a phClr contour colour. The second row
                    // gets contourW 12700, material "powder" and only a bevel height; the third
                    // row gets bevel width 139700 and height 38100.
                    writer.WriteStartElement("sp3d", _nsMainDrawing);
                    if (contourW != string.Empty)
                    {
                        writer.WriteAttributeString("contourW", contourW);
                    }
                    if (prstMaterial != string.Empty)
                    {
                        writer.WriteAttributeString("prstMaterial", prstMaterial);
                    }
                    writer.WriteStartElement("bevelT", _nsMainDrawing);
                    if (bevelW != string.Empty)
                    {
                        writer.WriteAttributeString("w", bevelW);
                    }
                    if (bevelH != string.Empty)
                    {
                        writer.WriteAttributeString("h", bevelH);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("contourClr", _nsMainDrawing);
                    writer.WriteStartElement("schemeClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "phClr");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // Closes effectStyle; 318 then closes effectStyleLst.
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // The background fill list repeats the pattern of the fill list: one solid phClr fill,
            // then two gradients, both written with scaled set to "1".
            writer.WriteStartElement("bgFillStyleLst", _nsMainDrawing);
            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement();

            gfills = new string[3, 4] { { "0","","75000", "250000" }, { "20000","","85000", "175000" }, { "100000","5000","", "350000"} };
            this.WriteGradFill(writer, gfills, true);

            gfills = new string[3, 4] { { "0","","50000", "145000" }, { "30000","", "65000","155000" }, {"100000","60000","", "170000" } };
            this.WriteGradFill(writer, gfills, true);

            // The three end elements close bgFillStyleLst, fmtScheme and themeElements in that
            // order.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            // Empty objectDefaults and extraClrSchemeLst elements are written as siblings of
            // themeElements before the root is closed.
            writer.WriteStartElement("objectDefaults", _nsMainDrawing);
            writer.WriteEndElement();
            writer.WriteStartElement("extraClrSchemeLst", _nsMainDrawing);
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Closes any element still open and ends the document, so the writer accepts no more
            // top-level content afterwards.
            writer.WriteEndDocument();
        }

        /// <summary>
        /// Writes one gradFill of the phClr placeholder. Each row of gfills becomes a gradient
        /// stop: column 0 is the position, and columns 1 to 3 become tint, shade and satMod
        /// children only when they are non-empty. For example, {"100000","5000","","350000"} gives
        /// a stop at 100% with a tint of 5000 and a satMod of 350000 but no shade. Cells are tested
        /// with Length, so a null cell throws NullReferenceException. The gradient angle is fixed
        /// at 16200000 (270 degrees in 60000ths of a degree), and scaled becomes the lin element's
        /// scaled flag, "1" or "0".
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
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // Closes gsLst, so lin is written after all stops as a sibling inside gradFill.
            writer.WriteEndElement();
            writer.WriteStartElement("lin", _nsMainDrawing);
            writer.WriteAttributeString("ang", "16200000");
            writer.WriteAttributeString("scaled", scaled ? "1" : "0");
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
