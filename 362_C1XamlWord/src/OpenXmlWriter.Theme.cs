#nullable disable
using System;
using System.Resources;
using System.Xml;
#if WINDOWS_UWP
using Windows.UI;
#else
using System.Drawing;
using Colors = System.Drawing.Color;
#endif
#if WPF
using Colors = System.Windows.Media.Colors;
using Point = System.Windows.Point;
#elif WINDOWS_UWP
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    partial class OpenXmlWriter
    {
        #region Theme

        void SaveTheme(XmlWriter writer)
        {
            writer.WriteStartDocument(false);
            writer.WriteRaw(Environment.NewLine);

            // theme
            writer.WriteStartElement("a", "theme", _nsMainDrawing);
            writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
            writer.WriteAttributeString("name", "Office Theme");

            // themeElements
            writer.WriteStartElement("themeElements", _nsMainDrawing);

            // clrScheme
            var colors = _document.GetColorSchema("Office");
            writer.WriteStartElement("clrScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");

            // dk1
            writer.WriteStartElement("dk1", _nsMainDrawing);

            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "windowText");
            writer.WriteAttributeString("lastClr", ElbeLioDocument.GetColorText(colors[1]));

            writer.WriteEndElement();
            writer.WriteEndElement();

            // lt1
            writer.WriteStartElement("lt1", _nsMainDrawing);

            writer.WriteStartElement("sysClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "window");
            writer.WriteAttributeString("lastClr", ElbeLioDocument.GetColorText(colors[0]));

            writer.WriteEndElement();
            writer.WriteEndElement();

            // dk2
            writer.WriteStartElement("dk2", _nsMainDrawing);

            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(colors[3]));
            writer.WriteEndElement();
            writer.WriteEndElement();

            // lt2
            writer.WriteStartElement("lt2", _nsMainDrawing);

            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(colors[2]));
            writer.WriteEndElement();
            writer.WriteEndElement();

            // accent1-6
            for (int i = 1; i <= 6; i++)
            {
                writer.WriteStartElement("accent" + i.ToString(), _nsMainDrawing);

                writer.WriteStartElement("srgbClr", _nsMainDrawing);
                writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(colors[3 + i]));
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            // hlink, folHlink
            writer.WriteStartElement("hlink", _nsMainDrawing);

            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(colors[10]));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("folHlink", _nsMainDrawing);

            writer.WriteStartElement("srgbClr", _nsMainDrawing);
            writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(colors[11]));
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement(); // clrScheme


            // fontScheme
            writer.WriteStartElement("fontScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");

            string[,] majorFonts = {
                {"Grek", string.Empty        , string.Empty},
                {"Cyrl", string.Empty        , string.Empty},
                {"Jpan", "ＭＳ Ｐゴシック"        , string.Empty},
                {"Hang", "맑은 고딕"               , string.Empty},
                {"Hans", "宋体"                 , string.Empty},
                {"Hant", "微軟正黑體"             , "新細明體"},
                {"Arab", "Times New Roman"    , "Arial"},
                {"Hebr", "Times New Roman"    , "Arial"},
                {"Thai", "Angsana New"        , "Cordia New"},
                {"Ethi", "Nyala"              , string.Empty},
                {"Beng", "Vrinda"             , string.Empty},
                {"Gujr", "Shruti"             , string.Empty},
                {"Khmr", "MoolBoran"          , "DaunPenh"},
                {"Knda", "Tunga"              , string.Empty},
                {"Guru", "Raavi"              , string.Empty},
                {"Cans", "Euphemia"           , string.Empty},
                {"Cher", "Plantagenet Cherokee", string.Empty},
                {"Yiii", "Microsoft Yi Baiti" , string.Empty},
                {"Tibt", "Microsoft Himalaya" , string.Empty},
                {"Thaa", "MV Boli"            , string.Empty},
                {"Deva", "Mangal"             , string.Empty},
                {"Telu", "Gautami"            , string.Empty},
                {"Taml", "Latha"              , string.Empty},
                {"Syrc", "Estrangelo Edessa"  , string.Empty},
                {"Orya", "Kalinga"            , string.Empty},
                {"Mlym", "Kartika"            , string.Empty},
                {"Laoo", "DokChampa"          , string.Empty},
                {"Sinh", "Iskoola Pota"       , string.Empty},
                {"Mong", "Mongolian Baiti"    , string.Empty},
                {"Viet", "Times New Roman"    , "Arial"}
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

            for (int i = 0; i < majorFonts.GetLength(0); i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", majorFonts[i, 0]);
                writer.WriteAttributeString("typeface", majorFonts[i, 1]);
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

            for (int i = 0; i < majorFonts.GetLength(0); i++)
            {
                writer.WriteStartElement("font", _nsMainDrawing);
                writer.WriteAttributeString("script", majorFonts[i, 0]);

                string u = majorFonts[i, 2];
                if (u != string.Empty)
                {
                    writer.WriteAttributeString("typeface", u);
                }
                else
                {
                    writer.WriteAttributeString("typeface", majorFonts[i, 1]);
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndElement();


            // fmtScheme
            writer.WriteStartElement("fmtScheme", _nsMainDrawing);
            writer.WriteAttributeString("name", "Office");

            // fillStyleLst
            writer.WriteStartElement("fillStyleLst", _nsMainDrawing);

            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement();

            string[,] gfilllin = {
                {"0", "50000", "98000", "300000"},
                {"25000", "37000", "98000", "300000"},
                {"100000", "5000", string.Empty, "350000"}
            };
            WriteGradFill(writer, gfilllin, true);

            string[,] gfillpath = {
                {"0", string.Empty, "75000", "160000"},
                {"62000", string.Empty, string.Empty, "125000"},
                {"100000", "80000", string.Empty, "140000"}
            };
            WriteGradFill(writer, gfillpath, false);

            writer.WriteEndElement(); // fillStyleLst

            // lnStyleLst
            string[,] lns = {
                {"6350", "solid"},
                {"25400", "solid"},
                {"34925", "solid"}
            };
            writer.WriteStartElement("lnStyleLst", _nsMainDrawing);
            for (int i = 0; i < gfillpath.GetLength(0); i++)
            {
                writer.WriteStartElement("ln", _nsMainDrawing);

                writer.WriteAttributeString("w", lns[i, 0]);
                writer.WriteAttributeString("cap", "rnd");
                writer.WriteAttributeString("cmpd", "sng");
                writer.WriteAttributeString("algn", "ctr");

                writer.WriteStartElement("solidFill", _nsMainDrawing);
                writer.WriteStartElement("schemeClr", _nsMainDrawing);
                writer.WriteAttributeString("val", "phClr");
                writer.WriteEndElement();
                writer.WriteEndElement(); // solidFill

                writer.WriteStartElement("prstDash", _nsMainDrawing);
                writer.WriteAttributeString("val", lns[i, 1]);
                writer.WriteEndElement();

                writer.WriteEndElement(); // ln
            }

            writer.WriteEndElement(); // lnStyleLst

            // effectStyleLst
            string[,] effectlst = {
                {"63500", string.Empty, string.Empty, "25400", "5400000", string.Empty, "43137", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
                {"50800", string.Empty, string.Empty, "38100", "5400000", string.Empty, "45882", "0", "16500000", "12700", "powder", string.Empty, "50800"},
                {"12700", "25000", "28000", "38100", "5400000", "-100000", string.Empty, "0", "0", string.Empty, string.Empty, "139700", "38100"},
            };
            writer.WriteStartElement("effectStyleLst", _nsMainDrawing);
            for (int i = 0; i < effectlst.GetLength(0); i++)
            {
                writer.WriteStartElement("effectStyle", _nsMainDrawing);
                writer.WriteStartElement("effectLst", _nsMainDrawing);

                string blurRad = effectlst[i, 0];
                string stA = effectlst[i, 1];
                string endPos = effectlst[i, 2];
                string dist = effectlst[i, 3];
                string dir = effectlst[i, 4];
                string sy = effectlst[i, 5];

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

                string alpha = effectlst[i, 6];
                if (alpha != string.Empty)
                {
                    writer.WriteStartElement("srgbClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "000000");

                    writer.WriteStartElement("alpha", _nsMainDrawing);
                    writer.WriteAttributeString("val", alpha);
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndElement(); // effectLst

                // scene3d, sp3d
                string rev = effectlst[i, 7];
                string trev = effectlst[i, 8];
                string bwidth = effectlst[i, 9];
                string bmat = effectlst[i, 10];
                string bevelw = effectlst[i, 11];
                string bevelh = effectlst[i, 12];

                if (rev != string.Empty || trev != string.Empty)
                {
                    writer.WriteStartElement("scene3d", _nsMainDrawing);
                    if (rev != string.Empty)
                    {
                        writer.WriteStartElement("camera", _nsMainDrawing);
                        writer.WriteAttributeString("prst", "orthographicFront");

                        writer.WriteAttributeString("fov", "0");

                        writer.WriteStartElement("rot", _nsMainDrawing);
                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", rev);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    if (trev != string.Empty)
                    {
                        writer.WriteStartElement("lightRig", _nsMainDrawing);
                        writer.WriteAttributeString("rig", trev != "0" ? "contrasting" : "threePt");
                        writer.WriteAttributeString("dir", "t");

                        writer.WriteStartElement("rot", _nsMainDrawing);
                        writer.WriteAttributeString("lat", "0");
                        writer.WriteAttributeString("lon", "0");
                        writer.WriteAttributeString("rev", trev);
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();

                    // sp3d                    
                    writer.WriteStartElement("sp3d", _nsMainDrawing);
                    if (bwidth != string.Empty)
                    {
                        writer.WriteAttributeString("contourW", bwidth);
                    }
                    if (bmat != string.Empty)
                    {
                        writer.WriteAttributeString("prstMaterial", bmat);
                    }

                    writer.WriteStartElement("bevelT", _nsMainDrawing);
                    if (bevelw != string.Empty)
                    {
                        writer.WriteAttributeString("w", bevelw);
                    }
                    if (bevelh != string.Empty)
                    {
                        writer.WriteAttributeString("h", bevelh);
                    }
                    writer.WriteEndElement();

                    writer.WriteStartElement("contourClr", _nsMainDrawing);
                    writer.WriteStartElement("schemeClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", "phClr");
                    writer.WriteEndElement(); // schemeClr
                    writer.WriteEndElement(); // contourClr

                    writer.WriteEndElement();
                }

                writer.WriteEndElement(); // effectStyle
            }
            writer.WriteEndElement(); // effectStyleLst

            // bgFillStyleLst
            writer.WriteStartElement("bgFillStyleLst", _nsMainDrawing);

            writer.WriteStartElement("solidFill", _nsMainDrawing);
            writer.WriteStartElement("schemeClr", _nsMainDrawing);
            writer.WriteAttributeString("val", "phClr");
            writer.WriteEndElement();
            writer.WriteEndElement();

            string[,] background1 = {
                {"0", string.Empty, "75000", "250000"},
                {"20000", string.Empty, "85000", "175000"},
                {"100000", "5000", string.Empty, "350000"}
            };
            WriteGradFill(writer, background1, true);

            string[,] background2 = {
                {"0", string.Empty, "50000", "145000"},
                {"30000", string.Empty, "65000", "155000"},
                {"100000", "60000", string.Empty, "170000"}
            };
            WriteGradFill(writer, background2, true);


            writer.WriteEndElement(); // bgFillStyleLst

            writer.WriteEndElement(); // fmtScheme

            writer.WriteEndElement(); // themeElements

            // objectDefaults
            writer.WriteStartElement("objectDefaults", _nsMainDrawing);
            writer.WriteEndElement();

            // extraClrSchemeLst
            writer.WriteStartElement("extraClrSchemeLst", _nsMainDrawing);
            writer.WriteEndElement();

            writer.WriteEndElement(); // theme


            writer.WriteEndDocument();
        }

        void WriteGradFill(XmlWriter writer, string[,] gfills, bool scaled)
        {
            WriteGradFill(writer, gfills, scaled, string.Empty);
        }

        void WriteGradFill(XmlWriter writer, string[,] gfills, bool scaled, string path)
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
                writer.WriteEndElement(); // gs

            }
            writer.WriteEndElement();

            if (path.Length > 0)
            {
                writer.WriteStartElement("path", _nsMainDrawing);
                writer.WriteAttributeString("path", path);

                writer.WriteStartElement("fillToRect", _nsMainDrawing);
                writer.WriteAttributeString("l", "100000");
                writer.WriteAttributeString("t", "100000");
                writer.WriteAttributeString("r", "100000");
                writer.WriteAttributeString("b", "100000");
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("lin", _nsMainDrawing);
                writer.WriteAttributeString("ang", "16200000");
                writer.WriteAttributeString("scaled", scaled ? "1" : "0");
                writer.WriteEndElement();
            }

            writer.WriteEndElement(); // gradFill  
        }
        #endregion
    }
}
