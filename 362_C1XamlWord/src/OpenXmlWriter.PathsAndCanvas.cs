#if WINDOWS_UWP
using C1.Xaml.Word.Canvas;
using C1.Xaml.Word.Objects;
#else
using C1.ElbeLio.Canvas;
using C1.ElbeLio.Objects;
#endif
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
#if WINDOWS_UWP
using Windows.Foundation;
#else
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    internal partial class OpenXmlWriter
    {
        /// <summary>
        /// Converts a legacy segment-info list and its vertex table into a DrawingML custom
        /// geometry. Each segment code selects the next path command or says how many vertices the
        /// next command consumes; vertices are read in order through one shared cursor.
        /// </summary>
        private void WritePath(XmlWriter writer, int[,] verticies, int[] segments, int width = 0, int height = 0)
        {
            if (verticies == null || segments == null)
            {
                return;
            }
            // i is the vertex cursor shared by every segment, so the order of segments fixes which
            // vertices each command receives. The min/max values track the path's bounding box.
            int i = 0, iMinX = int.MaxValue, iMinY = int.MaxValue, iMaxX = int.MinValue, iMaxY = int.MinValue;
            string gdCommand = string.Empty;
            List<object> pathParams = new List<object>();
            // A single-element array holds the first moveTo point, so a later close can be matched
            // against it by reference and by value.
            Point[] pathOrigin = new Point[1];
            Point[] cachedPoints = null;

            for (int j = 0; j < segments.Length; j++)
            {
                switch (segments[j])
                {
                    // moveTo gets a new buffer, which also becomes pathOrigin, the origin that
                    // close compares against; arrays already stored for earlier figures (their
                    // moveTo and close) are left as they are.
                    case 0x4000:
                        gdCommand = @"moveTo";
                        cachedPoints = pathOrigin = new Point[1];
                        break;
                    case 0x6001:
                        gdCommand = @"close";
                        // The entry before the last Point[] is its command name, so a list shorter
                        // than four items yields an empty array and skips the comparison below.
                        var last = pathParams.Count > 3 ? (Point[])pathParams[pathParams.Count - 1] : new Point[0];
                        // If vertices remain, close behaves as a segment count taken from the low
                        // byte of the code; otherwise it closes the figure back at the origin.
                        if (i < verticies.GetLength(0))
                        {
                            cachedPoints = new Point[(int)(segments[j] & 0x00FF)];
                        }
                        else if (last.Length == 1 && last[0] == pathOrigin[0])
                        {
                            // When the last point already equals the origin, the preceding command
                            // is renamed to close instead of adding a duplicate point.
                            pathParams[pathParams.Count - 2] = gdCommand;
                        }
                        else
                        {
                            pathParams.Add(gdCommand);
                            pathParams.Add(pathOrigin);
                        }
                        break;
                    case 0xAC00:
                        gdCommand = @"lnTo";
                        break;
                    case 0xAD00:
                        gdCommand = @"cubicBezTo";
                        break;
                    // This code always consumes three vertices, the two control points and the end
                    // point of one cubic segment.
                    case 0x2001:
                        cachedPoints = new Point[3];
                        break;
                    // Codes 0 and 0x8000 carry no vertices and leave the pending command as it is.
                    case 0:
                        break;
                    case 0x8000:
                        break;
                    default:
                        // Values below 0x2000 are plain vertex counts for the command chosen by
                        // the previous code.
                        if (segments[j] < 0x2000)
                        {
                            cachedPoints = new Point[(int)segments[j]];
                        }
                        break;
                }
                // A command is emitted only once its vertices are known; the command name and its
                // point array are always added as a pair, string first.
                if (cachedPoints != null)
                {
                    // A count larger than the vertices left will run past the table, so segment
                    // counts must agree with the vertex list.
                    for (int k = 0; k < cachedPoints.Length; k++, i++)
                    {
                        int posX = verticies[i, 0], posY = verticies[i, 1];
                        iMinX = Math.Min(posX, iMinX);
                        iMinY = Math.Min(posY, iMinY);
                        iMaxX = Math.Max(posX, iMaxX);
                        iMaxY = Math.Max(posY, iMaxY);
                        cachedPoints[k].X = posX;
                        cachedPoints[k].Y = posY;
                    }
                    pathParams.Add(gdCommand);
                    pathParams.Add(cachedPoints);
                    cachedPoints = null;
                    gdCommand = string.Empty;
                }
            }
            // The path box is at least max minus min plus one, so points at both extremes fit. For
            // example, x from 10 to 110 with width 0 gives width 101.
            if (iMaxX - iMinX >= width)
            {
                width = iMaxX - iMinX + 1;
            }
            if (iMaxY - iMinY >= height)
            {
                height = iMaxY - iMinY + 1;
            }
            writer.WriteStartElement("custGeom", _nsMainDrawing);
            writer.WriteStartElement("avLst", _nsMainDrawing);
            writer.WriteEndElement();
            // cnt counts guide pairs, two names per point array. The 124 limit applies to both
            // lists, so the cxnLst below refers only to names written here.
            int cnt = 0;
            writer.WriteStartElement("gdLst", _nsMainDrawing);
            foreach (object item in pathParams)
            {
                if (cnt >= 124)
                {
                    break;
                }
                Point[] pts = item as Point[];
                if (pts != null && pts.Length != 0)
                {
                    // Every pass of this loop uses the last point of the array with the same
                    // names, so one array can write the same pair of names more than once.
                    for (int j = 0; j < pts.Length; j++)
                    {
                        writer.WriteStartElement("gd", _nsMainDrawing);
                        writer.WriteAttributeString("name", string.Format(@"T{0}", cnt));
                        // The formula scales the coordinate from path units to the shape width,
                        // value * w / width. With x = 50 and width 101 this gives 50w/101.
                        writer.WriteAttributeString("fmla", string.Format(@"*/ {0} w {1}", pts[pts.Length - 1].X, width));
                        writer.WriteEndElement();
                        writer.WriteStartElement("gd", _nsMainDrawing);
                        writer.WriteAttributeString("name", string.Format(@"T{0}", cnt + 1));
                        writer.WriteAttributeString("fmla", string.Format(@"*/ {0} h {1}", pts[pts.Length - 1].Y, height));
                        writer.WriteEndElement();
                    }
                    cnt += 2;
                }
            }
            writer.WriteEndElement();
            writer.WriteStartElement("ahLst", _nsMainDrawing);
            writer.WriteEndElement();
            cnt = 0;
            writer.WriteStartElement("cxnLst", _nsMainDrawing);
            foreach (object item in pathParams)
            {
                if (cnt >= 124)
                {
                    break;
                }
                Point[] pts = item as Point[];
                if (pts != null && pts.Length != 0)
                {
                    for (int j = 0; j < pts.Length; j++)
                    {
                        writer.WriteStartElement("cxn", _nsMainDrawing);
                        writer.WriteAttributeString("ang", @"0");
                        writer.WriteStartElement("pos", _nsMainDrawing);
                        writer.WriteAttributeString("x", string.Format(@"T{0}", cnt));
                        writer.WriteAttributeString("y", string.Format(@"T{0}", cnt + 1));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    cnt += 2;
                }
            }
            writer.WriteEndElement();
            writer.WriteStartElement("rect", _nsMainDrawing);
            writer.WriteAttributeString("b", @"b");
            writer.WriteAttributeString("r", @"r");
            writer.WriteAttributeString("t", @"0");
            writer.WriteAttributeString("l", @"0");
            writer.WriteEndElement();
            writer.WriteStartElement("pathLst", _nsMainDrawing);
            writer.WriteStartElement("path", _nsMainDrawing);
            writer.WriteAttributeString("h", height.ToString());
            writer.WriteAttributeString("w", width.ToString());
            // A command is written only when the next item is a non-empty point array, which keeps
            // each command paired with its points.
            for (int j = 0; j < pathParams.Count; j++)
            {
                if (pathParams[j] is string)
                {
                    Point[] pts = j + 1 < pathParams.Count ? pathParams[j + 1] as Point[] : new Point[0];
                    if (pts != null && pts.Length != 0)
                    {
                        writer.WriteStartElement(pathParams[j].ToString(), _nsMainDrawing);
                        // A close that refers back to the origin array is written as an empty
                        // element, since close takes no points.
                        if (pathParams[j].Equals(@"close") && pts.Length == pathOrigin.Length && pts[0].Equals(pathOrigin[0]))
                        {
                            writer.WriteEndElement();
                            continue;
                        }
                        for (int k = 0; k < pts.Length; k++)
                        {
                            writer.WriteStartElement("pt", _nsMainDrawing);
                            writer.WriteAttributeString("x", pts[k].X.ToString());
                            writer.WriteAttributeString("y", pts[k].Y.ToString());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                }
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes a drawing canvas either as DrawingML wpc inside mc:AlternateContent or, in Word
        /// 2007 compatible mode, as a VML group with a picture-frame shapetype. width and height
        /// are the canvas size multiplied by 20 and are used only as the VML coordsize.
        /// </summary>
        private void WriteCanvas(XmlWriter writer, RtfDrawingCanvas canvas)
        {
            var width = (int)Math.Round(canvas.Width * 20);
            var height = (int)Math.Round(canvas.Height * 20);

            if (!_document.ShapesWord2007Compatible)
            {
                // A canvas that has no owning paragraph needs its own paragraph, because a run
                // cannot appear directly in the body.
                var isParagraphRequired = canvas.ParagraphOwner == null;
                if (isParagraphRequired)
                {
                    writer.WriteStartElement("p", _nsMain);
                    WriteParagraphProperties(writer, new RtfParagraph(canvas.Owner), null, true, false);
                }
                writer.WriteStartElement("r", _nsMain);
                writer.WriteStartElement("rPr", _nsMain);
                writer.WriteElementString("noProof", _nsMain, string.Empty);
                writer.WriteEndElement(); // End of rPr
                writer.WriteStartElement("AlternateContent", _nsMarkup);
                writer.WriteStartElement("Choice", _nsMarkup);
                writer.WriteAttributeString("Requires", "wpc");
                writer.WriteStartElement("drawing", _nsMain);
                writer.WriteStartElement("anchor", _nsDrawing2006);

                writer.WriteAttributeString("distT", "0");
                writer.WriteAttributeString("distB", "0");
                // 114300 EMU is 0.125 inch, so the canvas keeps that left and right wrap distance
                // from text.
                writer.WriteAttributeString("distL", "114300");
                writer.WriteAttributeString("distR", "114300");

                writer.WriteAttributeString("simplePos", "0");
                writer.WriteAttributeString("relativeHeight", "251660288");
                writer.WriteAttributeString("behindDoc", canvas.IsBehindDocument ? "1" : "0");
                writer.WriteAttributeString("locked", canvas.Locked ? "1" : "0");
                writer.WriteAttributeString("layoutInCell", canvas.IsLayoutInCell ? "1" : "0");
                writer.WriteAttributeString("allowOverlap", canvas.IsAllowOverlap ? "1" : "0");
                writer.WriteStartElement("simplePos", _nsDrawing2006);
                writer.WriteAttributeString("x", "0");
                writer.WriteAttributeString("y", "0");
                writer.WriteEndElement(); // End of simplePos

                float posH = canvas.HorizontalPosition;
                writer.WriteStartElement("positionH", _nsDrawing2006);
                switch (canvas.HorizontalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Margin:
                        writer.WriteAttributeString("relativeFrom", "margin");
                        // For margin-relative placement the canvas Left offset is added to the
                        // position; page and character placement use the position alone.
                        posH = posH + canvas.Left;
                        break;
                    case RtfCanvasRelationEnum.Page:
                        writer.WriteAttributeString("relativeFrom", "page");
                        break;
                    case RtfCanvasRelationEnum.Column:
                    default:
                        writer.WriteAttributeString("relativeFrom", "character");
                        break;
                }
                writer.WriteStartElement("posOffset", _nsDrawing2006);
                // 630 times the position before PointToTwips keeps this value in step with the
                // extent conversion below, so the offset and the size use the same unit.
                writer.WriteValue(PointToTwips(630f * posH));
                writer.WriteEndElement(); // End of posOffset
                writer.WriteEndElement(); // End of positionH

                float posV = canvas.VerticalPosition;
                writer.WriteStartElement("positionV", _nsDrawing2006);
                switch (canvas.VerticalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Margin:
                        writer.WriteAttributeString("relativeFrom", "margin");
                        posV = posV + canvas.Top;
                        break;
                    case RtfCanvasRelationEnum.Page:
                        writer.WriteAttributeString("relativeFrom", "page");
                        break;
                    case RtfCanvasRelationEnum.Column:
                    default:
                        // Vertical Column and unknown relations fall back to line, just as the
                        // horizontal ones fall back to character.
                        writer.WriteAttributeString("relativeFrom", "line");
                        break;
                }
                writer.WriteStartElement("posOffset", _nsDrawing2006);
                writer.WriteValue(PointToTwips(630f * posV));
                writer.WriteEndElement(); // End of posOffset
                writer.WriteEndElement(); // End of positionV

                writer.WriteStartElement("extent", _nsDrawing2006);
                writer.WriteAttributeString("cx", PointToTwips(630f * canvas.Width));
                writer.WriteAttributeString("cy", PointToTwips(630f * canvas.Height));
                writer.WriteEndElement(); // End of extent

                writer.WriteStartElement("effectExtent", _nsDrawing2006);
                writer.WriteAttributeString("l", "0");
                writer.WriteAttributeString("t", "0");
                writer.WriteAttributeString("r", "0");
                writer.WriteAttributeString("b", "0");
                writer.WriteEndElement(); // End of effectExtent

                writer.WriteStartElement("wrapNone", _nsDrawing2006);
                writer.WriteEndElement(); // End of wrapNone

                writer.WriteStartElement("docPr", _nsDrawing2006);
                writer.WriteAttributeString("id", canvas.Id.ToString());
                writer.WriteAttributeString("name", "Canvas 2");
                writer.WriteEndElement(); // End of docPr

                writer.WriteStartElement("cNvGraphicFramePr", _nsDrawing2006);
                writer.WriteStartElement("graphicFrameLocks", _nsDrawing2006);
                // The a prefix is declared here so the lock element and the graphic below both
                // resolve to the DrawingML main namespace.
                writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
                writer.WriteAttributeString("noChangeAspect", "1");
                writer.WriteAttributeString("noMove", "1");
                writer.WriteAttributeString("noResize", "1");
                writer.WriteEndElement(); // End of graphicFrameLocks
                writer.WriteEndElement(); // End of cNvGraphicFramePr

                writer.WriteStartElement("graphic", _nsMainDrawing);
                writer.WriteAttributeString("xmlns", "a", null, _nsMainDrawing);
                writer.WriteStartElement("graphicData", _nsMainDrawing);
                writer.WriteAttributeString("uri", _nsCanvas);

                writer.WriteStartElement("wpc", _nsCanvas);
                writer.WriteStartElement("bg", _nsCanvas);
                writer.WriteStartElement("noFill", _nsMainDrawing);
                writer.WriteEndElement(); // End of noFill
                writer.WriteEndElement(); // End of bg
                writer.WriteStartElement("whole", _nsCanvas);
                writer.WriteStartElement("ln", _nsMainDrawing);
                writer.WriteStartElement("noFill", _nsMainDrawing);
                writer.WriteEndElement(); // End of noFill
                writer.WriteEndElement(); // End of ln
                writer.WriteEndElement(); // End of whole

                // The None shape type gets an index in the shared _shapeIdxs table. The first
                // canvas registers index 1 and later canvases take the next index after the stored
                // one.
                var idx = 1; // required, one default shapetype
                if (_shapeIdxs.ContainsKey(ShapeType.None))
                {
                    idx = 1 + _shapeIdxs[ShapeType.None];
                }
                else
                {
                    _shapeIdxs.Add(ShapeType.None, idx);
                }

                // Shape ids continue from the canvas id, so the canvas and its shapes always get
                // ids one after another. Each shape's Id is overwritten here.
                var curId = canvas.Id;
                var shapesWritten = new List<ShapeType>();
                foreach (RtfShape shape in canvas.Shapes)
                {
                    shape.Id = ++curId;
                    // Only the first shape of each type is written with its type definition; later
                    // shapes of the same type refer to it.
                    var shapeRequired = !shapesWritten.Contains(shape.ShapeType);
                    WriteShape(writer, shape, shapeRequired);
                    if (shapeRequired)
                    {
                        shapesWritten.Add(shape.ShapeType);
                    }
                }
                writer.WriteEndElement(); // End of wpc
                writer.WriteEndElement(); // End of graphicData
                writer.WriteEndElement(); // End of graphic
                // A percent size of zero relative to the page means the absolute extent above is
                // used.
                writer.WriteStartElement("sizeRelH", _nsDrawing2010);
                writer.WriteAttributeString("relativeFrom", "page");
                writer.WriteStartElement("pctWidth", _nsDrawing2010);
                writer.WriteValue(0);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("sizeRelV", _nsDrawing2010);
                writer.WriteAttributeString("relativeFrom", "page");
                writer.WriteStartElement("pctHeight", _nsDrawing2010);
                writer.WriteValue(0);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement(); // End of anchor
                writer.WriteEndElement(); // End of drawing
                writer.WriteEndElement(); // End of Choice
                writer.WriteEndElement(); // End of AlternateContent
                writer.WriteEndElement(); // End of r
                if (isParagraphRequired)
                {
                    writer.WriteEndElement(); // End of p
                }
            }
            else
            {
                var isParagraphRequired = canvas.ParagraphOwner == null;
                if (isParagraphRequired)
                {
                    writer.WriteStartElement("p", _nsMain);
                    WriteParagraphProperties(writer, new RtfParagraph(canvas.Owner), null, true, false);
                }
                writer.WriteStartElement("r", _nsMain);
                writer.WriteStartElement("pict", _nsMain);

                var posHRelation = string.Empty;
                switch (canvas.HorizontalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Column: posHRelation = @"column"; break;
                    case RtfCanvasRelationEnum.Margin: posHRelation = @"margin"; break;
                    case RtfCanvasRelationEnum.Page: posHRelation = @"page"; break;
                    // An unknown relation leaves the string empty, and the matching mso-position
                    // style is then left out.
                    default: posHRelation = string.Empty; break;
                }

                var posVRelation = string.Empty;
                switch (canvas.VerticalPositionRelation)
                {
                    case RtfCanvasRelationEnum.Column: posVRelation = @"column"; break;
                    case RtfCanvasRelationEnum.Margin: posVRelation = @"margin"; break;
                    case RtfCanvasRelationEnum.Page: posVRelation = @"page"; break;
                    default: posVRelation = string.Empty; break;
                }

                var posH = canvas.HorizontalPosition;
                var posV = canvas.VerticalPosition;
                // group shape
                var style = new StringBuilder();
                style.AppendFormat("position:{0};", "absolute");
                // VML holds margin offsets only, so the position is added to Left and Top whatever
                // the relation, unlike the DrawingML branch.
                style.AppendFormat("margin-left:{0};", PointToText(canvas.Left + posH));
                style.AppendFormat("margin-top:{0};", PointToText(canvas.Top + posV));
                style.AppendFormat("width:{0};", PointToText(canvas.Width));
                style.AppendFormat("height:{0};", PointToText(canvas.Height));
                style.AppendFormat("z-index:{0}", (int)canvas.ZIndex);
                if (posHRelation != string.Empty)
                {
                    style.AppendFormat(";mso-position-horizontal-relative:{0}", posHRelation);
                }
                if (posVRelation != string.Empty)
                {
                    style.AppendFormat(";mso-position-vertical-relative:{0}", posVRelation);
                }
                writer.WriteStartElement("group", _nsVml);
                // The VML id is built from the canvas id in four hex digits, for example id 26
                // gives _x0000_s001A.
                writer.WriteAttributeString("id", "_x0000_s" + canvas.Id.ToString("X4"));
                writer.WriteAttributeString("editas", "canvas");
                writer.WriteAttributeString("style", style.ToString());
                // coordsize uses the canvas size multiplied by 20, which sets the internal
                // coordinate space of the group.
                writer.WriteAttributeString("coordsize", string.Format(@"{0},{1}", width, height));
                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("rotation", "t");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteAttributeString("position", "t");
                writer.WriteEndElement();
                // shape type
                width = height = 21600;
                ShapeType type = ShapeType.PictureFrame;
                writer.WriteStartElement("shapetype", _nsVml);
                writer.WriteAttributeString("id", "_x0000_t" + ((int)type).ToString());
                writer.WriteAttributeString("coordsize", width.ToString() + @"," + height.ToString());
                writer.WriteAttributeString("o", "spt", _nsOffice, ((int)type).ToString());
                writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                // The path refers to the formulas by index (@4, @5, @9, @11), so the f elements
                // below must keep their order.
                writer.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
                writer.WriteAttributeString("filled", "f");
                writer.WriteAttributeString("stroked", "f");
                // shape type - stroke
                writer.WriteStartElement("stroke", _nsVml);
                writer.WriteAttributeString("joinstyle", "miter");
                writer.WriteEndElement();
                // shape type - formulas
                writer.WriteStartElement("formulas", _nsVml);
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 1 0");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum 0 0 @1");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @2 1 2");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format(@"prod @3 {0} pixelWidth", width));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format(@"prod @3 {0} pixelHeight", height));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 0 1");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @6 1 2");
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format(@"prod @7 {0} pixelWidth", width));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format(@"sum @8 {0} 0", width));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format(@"prod @7 {0} pixelHeight", height));
                writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", string.Format(@"sum @10 {0} 0", height));
                writer.WriteEndElement();
                writer.WriteEndElement();
                // shape type - path
                writer.WriteStartElement("path", _nsVml);
                writer.WriteAttributeString("o", "extrusionok", _nsOffice, "f");
                writer.WriteAttributeString("gradientshapeok", "t");
                writer.WriteAttributeString("o", "connecttype", _nsOffice, "rect");
                writer.WriteEndElement();
                // shape type - lock
                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteEndElement();
                // end of shape type
                writer.WriteEndElement();

                // This repeats the DrawingML loop so the two output forms number shapes and emit
                // type definitions the same way.
                var curId = canvas.Id;
                var shapesWritten = new List<ShapeType>();
                foreach (RtfShape shape in canvas.Shapes)
                {
                    shape.Id = ++curId;
                    var shapeRequired = !shapesWritten.Contains(shape.ShapeType);
                    WriteShape(writer, shape, shapeRequired);
                    if (shapeRequired)
                    {
                        shapesWritten.Add(shape.ShapeType);
                    }
                }
                writer.WriteEndElement(); // End of group
                writer.WriteEndElement(); // End of pict
                writer.WriteEndElement(); // End of r
                if (isParagraphRequired)
                {
                    writer.WriteEndElement(); // End of p
                }
            }
        }
    }
}
