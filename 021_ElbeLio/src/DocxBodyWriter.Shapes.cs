internal partial class DocxBodyWriter
{
    /// <summary>
    /// Writes one RtfShape as XML in one of two forms chosen by document.ShapesWord2007Compatible:
    /// when it is true, a VML element (optionally preceded by a shapetype definition); when it is
    /// false, a wps shape with DrawingML geometry, fill, line and body properties, followed by a
    /// sibling pic element when the shape carries a picture. It also advances the per-kind counter
    /// in ShapeIdCounts that numbers the display names. writeShapeType only matters in the VML
    /// branch.
    /// </summary>
    private void WriteShape(System.Xml.XmlWriter writer, C1.ElbeLio.Objects.RtfShape shape, bool writeShapeType)
    {
        // content starts as the FilledShape's own content and may be swapped for shape.Content
        // further down, in the gv case and again in the VML gv branch.
        C1.ElbeLio.Objects.IRtfContent content = null;
        // wrapText is only set in the gv case and feeds the bodyPr wrap attribute. roundJoin picks
        // a round rather than a miter line join in the non-VML branch.
        bool wrapText = false, roundJoin = false;
        string presetGeometry = string.Empty, shapeName = string.Empty;
        C1.ElbeLio.Canvas.DrawingShape drawingShape = shape.DrawingShape;
        // shapeNumber is the 1-based ordinal used in names such as "Oval 3". It starts at 1 so the
        // first shape of a kind gets 1 even before the dictionary has an entry.
        int shapeNumber = 1;
        ShapeKind countKind = shape.ShapeType;
        // bx and a share one counter, so both draw their numbers from the same sequence. The
        // switch below still branches on the real ShapeType.
        if (countKind == ShapeKind.bx) countKind = ShapeKind.a;
        // An existing entry N yields N + 1. A kind seen for the first time is added with 1 and
        // keeps number 1. Either way the final value is stored back after the switch.
        if (this.ShapeIdCounts.ContainsKey(countKind))
        {
            shapeNumber = 1 + this.ShapeIdCounts[countKind];
        }
        else
        {
            this.ShapeIdCounts.Add(countKind, shapeNumber);
        }
        // Only FilledShape drawings expose Content. For other drawing shapes content stays null
        // unless the gv case supplies it.
        if (drawingShape is C1.ElbeLio.Canvas.FilledShape)
        {
            content = ((C1.ElbeLio.Canvas.FilledShape)drawingShape).Content;
        }
        // This switch only fills the locals: the display name (set only when the compatible flag
        // is false), the preset geometry name and the join style. No XML is written here.
        switch (shape.ShapeType)
        {
            // t and cr share the "Arc" name and a round join. They get no preset geometry, so in
            // the non-VML branch their geometry goes through am.
            case ShapeKind.t:
            case ShapeKind.cr:
                if (!this.document.ShapesWord2007Compatible)
                    shapeName = string.Format("Arc {0}", shapeNumber);
                roundJoin = true;
                break;
            case ShapeKind.u:
                if (!this.document.ShapesWord2007Compatible)
                    shapeName = string.Format("Line {0}", shapeNumber);
                presetGeometry = "line";
                break;
            // The f case sets a preset geometry but never a name, so its cNvPr name is written as
            // an empty string. Its preset also gets the adj guide further down.
            case ShapeKind.f:
                presetGeometry = "triangle";
                break;
            case ShapeKind.g:
                if (!this.document.ShapesWord2007Compatible)
                    shapeName = string.Format("Triangle {0}", shapeNumber);
                presetGeometry = "rtTriangle";
                break;
            case ShapeKind.b:
            case ShapeKind.c:
                if (!this.document.ShapesWord2007Compatible)
                    shapeName = string.Format("Rectangle {0}", shapeNumber);
                presetGeometry = "rect";
                break;
            case ShapeKind.d:
                if (!this.document.ShapesWord2007Compatible)
                    shapeName = string.Format("Oval {0}", shapeNumber);
                presetGeometry = "ellipse";
                roundJoin = true;
                break;
            // A gv shape needs some content. If the drawing shape had none, shape.Content is used
            // instead; if that is null too, the method returns having written nothing. The counter
            // is not advanced in that case, although a kind seen for the first time has already
            // been added with 1.
            case ShapeKind.gv:
                if (content == null || content.Count == 0)
                {
                    content = shape.Content;
                    if (content == null) return;
                }
                if (!this.document.ShapesWord2007Compatible)
                    shapeName = string.Format("Text Box {0}", shapeNumber);
                // Only the first RtfParagraph found decides wrapping: wrapText is true if either
                // the shape or that paragraph wraps. If there are no paragraphs, wrapText stays
                // false.
                foreach (object item in content)
                {
                    if (item is C1.ElbeLio.Objects.RtfParagraph)
                    {
                        wrapText = shape.WrapText || ((C1.ElbeLio.Objects.RtfParagraph)item).WordWrap;
                        break;
                    }
                }
                presetGeometry = "rect";
                break;
            // bx and a share the "Freeform" name and a round join. Neither gets a preset geometry.
            case ShapeKind.bx:
            case ShapeKind.a:
                if (!this.document.ShapesWord2007Compatible)
                    shapeName = string.Format("Freeform {0}", shapeNumber);
                roundJoin = true;
                break;
        }
        // Storing the number back is what makes the next shape of this kind (or of the shared bx/a
        // kind) get shapeNumber + 1.
        this.ShapeIdCounts[countKind] = shapeNumber;
        // From here the true branch emits VML, and the else branch emits the wps/DrawingML form.
        if (this.document.ShapesWord2007Compatible)
        {
            // Only gv and t shapes get an inline shapetype definition, and only when the caller
            // asks for it. Its id matches the "#_x0000_t{n}" reference written on the shape
            // element later, with n being the integer value of ShapeType.
            if (writeShapeType && (shape.ShapeType == ShapeKind.gv || shape.ShapeType == ShapeKind.t))
            {
                writer.WriteStartElement("shapetype", "urn:schemas-microsoft-com:vml");
                writer.WriteAttributeString("id", string.Format("_x0000_t{0}", (int)shape.ShapeType));
                // The shapetype uses a fixed 21600 by 21600 coordinate space, and its path strings
                // below are written in those units.
                writer.WriteAttributeString("coordsize", string.Format("{0},{1}", 21600, 21600));
                writer.WriteAttributeString("o", "spt", "urn:schemas-microsoft-com:office:office", ((int)shape.ShapeType).ToString());
                if (shape.ShapeType == ShapeKind.gv)
                {
                    writer.WriteAttributeString("o", "preferrelative", "urn:schemas-microsoft-com:office:office", "t");
                    // With 21600 substituted, the path becomes "m,l,21600r21600,l21600,xe".
                    writer.WriteAttributeString("path", string.Format("m,l,{0}r{0},l{0},xe", 21600));
                    if (!shape.IsFilled)
                        writer.WriteAttributeString("filled", "f");
                    writer.WriteStartElement("stroke", "urn:schemas-microsoft-com:vml");
                    writer.WriteAttributeString("joinstyle", "miter");
                    writer.WriteEndElement();
                }
                else if (shape.ShapeType == ShapeKind.t)
                {
                    // The adj attribute becomes "-5898240,,,21600,21600", with the empty slots
                    // left as written. The path string below is filled with 21600 and 43200.
                    writer.WriteAttributeString("adj", string.Format("{0},,,{1},{1}", -5898240, 21600));
                    writer.WriteAttributeString("path", string.Format("wr-{0},,{0},{1},,,{0},{0}nfewr-{0},,{0},{1},,,{0},{0}l,{0}nsxe", 21600, 43200));
                    if (!shape.IsFilled)
                        writer.WriteAttributeString("filled", "f");
                    // The three formulas and the two handles that follow make up a fixed block
                    // written for every t shapetype. None of it depends on the shape's own values.
                    writer.WriteStartElement("formulas", "urn:schemas-microsoft-com:vml");
                    writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
                    writer.WriteAttributeString("eqn", "val #2");
                    writer.WriteEndElement();
                    writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
                    writer.WriteAttributeString("eqn", "val #3");
                    writer.WriteEndElement();
                    writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
                    writer.WriteAttributeString("eqn", "val #4");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("path", "urn:schemas-microsoft-com:vml");
                    writer.WriteAttributeString("arrowok", "t");
                    writer.WriteAttributeString("o", "extrusionok", "urn:schemas-microsoft-com:office:office", "t");
                    writer.WriteAttributeString("gradientshapeok", "t");
                    writer.WriteAttributeString("o", "connecttype", "urn:schemas-microsoft-com:office:office", "custom");
                    writer.WriteAttributeString("o", "connectlocs", "urn:schemas-microsoft-com:office:office", string.Format("0,0;{0},{0};0,{0}", 21600));
                    writer.WriteEndElement();
                    writer.WriteStartElement("handles", "urn:schemas-microsoft-com:vml");
                    writer.WriteStartElement("h", "urn:schemas-microsoft-com:vml");
                    writer.WriteAttributeString("position", "@2,#0");
                    writer.WriteAttributeString("polar", "@0,@1");
                    writer.WriteEndElement();
                    writer.WriteStartElement("h", "urn:schemas-microsoft-com:vml");
                    writer.WriteAttributeString("position", "@2,#1");
                    writer.WriteAttributeString("polar", "@0,@1");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                // Closes the shapetype element, so the shape element that follows is its sibling,
                // not its child.
                writer.WriteEndElement();
            }
            // Position and size are scaled by 20 and rounded; for example, Left 36.4 becomes 728.
            // The width also gets 5 added, so Width 100 gives 2005 while Height 100 gives 2000.
            int x = (int)System.Math.Round((double)(shape.Left * 20f)),
                y = (int)System.Math.Round((double)(shape.Top * 20f)),
                width = 5 + (int)System.Math.Round((double)(shape.Width * 20f)),
                height = (int)System.Math.Round((double)(shape.Height * 20f));

            // shapeType is the VML element name. It becomes line, rect or oval for the u, b and d
            // kinds and stays "shape" otherwise.
            string shapeType = "shape";
            // atrs collects attributes for the shape element. eles maps a child element name to a
            // list of {prefix code, name, value} triples; both are written out only after all
            // kinds have been processed.
            System.Collections.Generic.Dictionary<string, string> atrs = new System.Collections.Generic.Dictionary<string, string>();
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string[]>> eles = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string[]>>();
            System.Collections.Generic.List<string[]> values;

            System.Text.StringBuilder style = new System.Text.StringBuilder();
            style.AppendFormat("position:{0}", "absolute");
            // A zero left or top is left out of the style entirely, so a shape at (0,0) carries
            // only position, width and height.
            if (x != 0)
                style.AppendFormat(";left:{0}", x);
            if (y != 0)
                style.AppendFormat(";top:{0}", y);
            style.AppendFormat(";width:{0}", width);
            style.AppendFormat(";height:{0}", height);
            // Rotation is converted only when it rounds to a nonzero value. It is divided by
            // 187746.8, then converted from radians to degrees; for example, 589823 / 187746.8 ≈
            // 3.1416, which gives 180.
            if ((int) System.Math.Round((double)shape.Rotation) != 0)
            {
                float rotation = (float)(shape.Rotation / 187746.8f * 180f / System.Math.PI);
                style.AppendFormat(";rotation:{0}", (int)System.Math.Round((double)rotation));
            }
            // Both flips together are written as "x y". Otherwise a single axis is written, and
            // with neither flip set nothing is added.
            if (shape.IsFlipHorizontal && shape.IsFlipVertical)
            {
                style.Append(";flip:x y");
            }
            else if (shape.IsFlipHorizontal)
            {
                style.Append(";flip:x");
            }
            else if (shape.IsFlipVertical)
            {
                style.Append(";flip:y");
            }
            // The visibility entry appears only for hidden shapes, so visible shapes carry no
            // visibility key.
            if (shape.IsHidden)
                style.AppendFormat(";visibility:{0}", shape.IsHidden ? "hidden" : "visible");

            switch (shape.ShapeType)
            {
                // Freeform: the style is fixed first, then a coordsize one less than the computed
                // width and height, then a VML path rebuilt from Vertices and SegmentInfo. If
                // either array is null, the path attribute is an empty string.
                case ShapeKind.a:
                    atrs.Add("style",style.ToString());
                    atrs.Add("coordsize", string.Format("{0},{1}", width - 1, height - 1));
                    System.Text.StringBuilder path = new System.Text.StringBuilder();
                    int[,] vertices = shape.Vertices;
                    int[] segments = shape.SegmentInfo;
                    if (vertices != null && segments != null)
                    {
                        // pointIndex walks through the vertex rows across all segments. Each
                        // segment code decides how many points it consumes (repeat) and which
                        // command letter, if any, comes first.
                        int pointIndex = 0;
                        string type = string.Empty, prevType = string.Empty;
                        int repeat;
                        for (int i = 0; i < segments.Length; i++)
                        {
                            repeat = 0;
                            // The first point of a segment is read up front, and 0 is used once
                            // pointIndex has run past the last vertex row.
                            int xPoint = pointIndex < vertices.GetLength(0) ? vertices[pointIndex, 0] : 0;
                            int yPoint = pointIndex < vertices.GetLength(0) ? vertices[pointIndex, 1] : 0;
                            switch (segments[i])
                            {
                                // Each segment code maps to one path effect: 0x4000 writes a move
                                // ("m") with one point, 0x6001 writes "x", and 0x8000 writes "e".
                                // 0xac00 and 0xad00 only set the next command to "l" or "c". A
                                // code of 1 consumes one point, 0x2001 consumes three, and any
                                // other code below 0x2000 consumes that many points. 0 and other
                                // codes consume none.
                                case 0x4000:
                                    type = "m";
                                    repeat = 1;
                                    break;
                                case 0x6001:
                                    // Drops a trailing comma so that "x" directly follows the last
                                    // coordinate.
                                    if (path.Length > 0 && path[path.Length - 1] == ',')
                                        path.Remove(path.Length - 1, 1);
                                    path.Append('x');
                                    break;
                                case 0x8000:
                                    // A pending "l" or "c" that never consumed a point leaves the
                                    // path as is. Otherwise a trailing comma is removed before
                                    // "e".
                                    if (type.Equals("l") || type.Equals("c"))
                                    {
                                        if (path[path.Length - 1] == ',')
                                            path.Length--;
                                    }
                                    path.Append('e');
                                    break;
                                case 0xac00:
                                    // A line or curve command consumes a point itself only when
                                    // pointIndex is already on the last vertex row. Otherwise the
                                    // points come from the count code that follows.
                                    repeat = pointIndex == vertices.GetLength(0) - 1 ? 1 : 0;
                                    type = "l";
                                    break;
                                case 0xad00:
                                    repeat = pointIndex == vertices.GetLength(0) - 1 ? 1 : 0;
                                    type = "c";
                                    break;
                                case 1:
                                    repeat = segments[i];
                                    break;
                                case 0x2001:
                                    repeat = 3;
                                    break;
                                case 0:
                                    break;
                                default:
                                    if (segments[i] < 0x2000)
                                        repeat = segments[i];
                                    break;
                            }
                            // Trace with vertices (0,0), (100,0), (100,50) and segments 0x4000,
                            // 0xac00, 2, 0x8000: the path grows to "m,", then "m,l100,", then
                            // "m,l100,,100,50", and ends as "m,l100,,100,50e".
                            for (int r = 0; r < repeat; r++)
                            {
                                // Points after the first in a segment are read here and joined
                                // with a comma. When the vertex rows run out, the last point read
                                // is written again.
                                if (r > 0 && pointIndex < vertices.GetLength(0))
                                {
                                    xPoint = vertices[pointIndex, 0];
                                    yPoint = vertices[pointIndex, 1];
                                    path.Append(',');
                                }
                                if (type.Length > 0)
                                {
                                    // A command letter equal to the previous one is replaced by a
                                    // comma, so consecutive "l" runs share a single "l". The
                                    // pending letter is cleared once used.
                                    if (type.Equals(prevType))
                                        path.Append(',');
                                    else
                                        path.Append(type);
                                    prevType = type;
                                    type = string.Empty;
                                }
                                // Zero coordinates are written as empty text between commas, which
                                // is why (0,0) comes out as just ",".
                                if (xPoint != 0)
                                    path.Append(xPoint);
                                path.Append(',');
                                if (yPoint != 0)
                                    path.Append(yPoint);
                                pointIndex++;
                            }
                        }
                    }
                    atrs.Add("path", path.ToString());
                    if (!shape.Line)
                        atrs.Add("stroked", "f");
                    // This empty list reserves the "path" key. Lists that are still empty are
                    // skipped when eles is written out.
                    values = new System.Collections.Generic.List<string[]>();
                    eles.Add("path", values);
                    break;
                // A u shape becomes a VML line. from and to are taken directly from the drawing
                // shape's StartPoint and EndPoint, and the style carries only the absolute
                // position, not the scaled left, top, width or height.
                case ShapeKind.u:
                    shapeType = "line";
                    System.Drawing.Point linePointStart = shape.DrawingShape.StartPoint;
                    System.Drawing.Point linePointEnd = shape.DrawingShape.EndPoint;
                    atrs.Add("style", string.Format("position:{0}", "absolute"));
                    atrs.Add("from", string.Format("{0},{1}", linePointStart.X, linePointStart.Y));
                    atrs.Add("to", string.Format("{0},{1}", linePointEnd.X, linePointEnd.Y));
                    break;
                case ShapeKind.b:
                    shapeType = "rect";
                    atrs.Add("style", style.ToString());
                    values = new System.Collections.Generic.List<string[]>();
                    eles.Add("path", values);
                    break;
                case ShapeKind.d:
                    shapeType = "oval";
                    atrs.Add("style", style.ToString());
                    values = new System.Collections.Generic.List<string[]>();
                    eles.Add("path", values);
                    break;
                // bx: any display name is discarded, so the id falls back to the ShapeId form. A
                // picture becomes an imagedata child, and without a picture a fill child is
                // written instead.
                case ShapeKind.bx:
                    atrs.Add("style", style.ToString());
                    shapeName = string.Empty;
                    if (shape.Picture != null && shape.Picture.Image != null)
                    {
                        // The image's target from g is normalized to forward slashes before being
                        // looked up in the current part's image list. The relationship id is its
                        // 1-based position, so index 0 gives rId1. If the target is missing,
                        // IndexOf returns -1 and the reference becomes rId0. If currentPartName
                        // has no entry in ImageTargetsByPart, the dictionary indexer throws.
                        string id = this.g(shape.Picture.Image, shape.Picture.bt_);
                        id = id.Replace('\\', '/');
                        int idx = 1 + this.ImageTargetsByPart[this.currentPartName].IndexOf(id);

                        values = new System.Collections.Generic.List<string[]>();
                        values.Add(new string[] { "r", "id", string.Format("rId{0}", idx) });
                        values.Add(new string[] { "o", "title", shape.Picture.Title });
                        eles.Add("imagedata", values);
                    }
                    else
                    {
                        values = new System.Collections.Generic.List<string[]>();
                        values.Add(new string[] { "o", "detectmouseclick", "t" });
                        eles.Add("fill", values);
                    }
                    // extrusionok is added only when there is no picture, while connecttype="none"
                    // is always written on this path element.
                    values = new System.Collections.Generic.List<string[]>();
                    if (shape.Picture == null)
                    {
                        values.Add(new string[] { "o", "extrusionok", "t" });
                    }
                    values.Add(new string[] { "o", "connecttype", "none" });
                    eles.Add("path", values);
                    break;
                case ShapeKind.gv:
                    // mso-wrap-style is added only when the shape does not wrap: "none" if the
                    // shape fits itself to the text, "tight" otherwise.
                    if (!shape.WrapText)
                    {
                        if (shape.FitShapeToText)
                            style.AppendFormat(";mso-wrap-style:{0}", "none");
                        else
                            style.AppendFormat(";mso-wrap-style:{0}", "tight");
                    }
                    atrs.Add("style",style.ToString());
                    // This cast requires a gv shape's DrawingShape to be a TextBoxShape. As in the
                    // first switch, an empty content falls back to shape.Content.
                    content = ((C1.ElbeLio.Canvas.TextBoxShape)drawingShape).Content;
                    if (content == null || content.Count == 0)
                    {
                        content = shape.Content;
                    }
                    break;
                default:
                    atrs.Add("style",style.ToString());
                    break;
            }

            // The fill and stroke attribute rules below apply to every kind except bx.
            if (shape.ShapeType != ShapeKind.bx)
            {
                // filled="f" is set when FillOk is true, or when a FilledShape has a transparent
                // fill color, unless the fill carries an image. The cast below assumes a
                // FilledShape whenever FillOk is true.
                if (shape.FillOk ||
                    (drawingShape is C1.ElbeLio.Canvas.FilledShape &&
                        C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.FillColor)))
                {
                    C1.ElbeLio.Canvas.FilledShape filled =
                        (C1.ElbeLio.Canvas.FilledShape)drawingShape;
                    if (filled.Fill == null || filled.Fill.Image == null)
                        atrs.Add("filled", "f");
                }
                // A real fill color, meaning neither white nor transparent, forces filled="t"
                // (overwriting an earlier "f") and adds the fillcolor string from bb.
                if (shape.IsFilled && !C1.ElbeLio.Objects.RtfColor.IsWhite(shape.FillColor) &&
                    !C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.FillColor))
                {
                    if (atrs.ContainsKey("filled"))
                        atrs["filled"] = "t";
                    else
                        atrs.Add("filled", "t");
                    atrs.Add("fillcolor",
                        C1.ElbeLio.ElbeLioDocument.bb(shape.FillColor, true));
                }
                // A stroke is described only when the line color is not transparent and either
                // Line is set with zero width or the width is positive. Every other case ends up
                // as stroked="f".
                if (!C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.LineColor) &&
                    ((shape.Line && shape.LineWidth == 0) || shape.LineWidth > 0))
                {
                    // stroked="f" is added here only if the freeform case has not already added
                    // it, because Dictionary.Add throws on duplicate keys.
                    if (!shape.Line && !C1.ElbeLio.Objects.RtfColor.IsBlack(shape.LineColor) &&
                        !atrs.ContainsKey("stroked"))
                        atrs.Add("stroked", "f");

                    if (!C1.ElbeLio.Objects.RtfColor.IsBlack(shape.LineColor))
                        atrs.Add("strokecolor",
                            C1.ElbeLio.ElbeLioDocument.bb(shape.LineColor, true));

                    // Width 0 is written as "0", and 9525 is left out. Other widths are divided by
                    // 12700 and given a "pt" suffix; for example, 25400 gives 2 and 6350 gives
                    // 0.5, each formatted by FormatWithoutLeadingZero.
                    if (shape.LineWidth == 0)
                        atrs.Add("strokeweight", "0");
                    else if (shape.LineWidth != 9525)
                        atrs.Add("strokeweight",
                            string.Format("{0}pt", FormatWithoutLeadingZero(shape.LineWidth / 12700f)));

                    // A dash pattern produces a stroke child with an unprefixed dashstyle
                    // attribute. An empty or null pattern produces none.
                    string dashedLineStyle = ToDashPattern((C1.ElbeLio.Canvas.ShapeDashedLineStyle)shape.DashStyle);
                    if (!string.IsNullOrEmpty(dashedLineStyle))
                    {
                        values = new System.Collections.Generic.List<string[]>();
                        values.Add(new string[] { "", "dashstyle", dashedLineStyle });
                        eles.Add("stroke", values);
                    }
                }
                else
                {
                    if (!atrs.ContainsKey("stroked"))
                        atrs.Add("stroked", "f");
                }
                // An opacity of 65536 is left out. Any other value is divided by 65536, so 32768
                // gives 0.5. This adds the "fill" key, which also stops the image or gradient fill
                // block further down from being written.
                if (shape.IsFilled && shape.FillOpacity != 65536)
                {
                    values = new System.Collections.Generic.List<string[]>();
                    float val = ((float)shape.FillOpacity) / 0x00010000;
                    values.Add(new string[] { "", "opacity", FormatWithoutLeadingZero(val) });
                    eles.Add("fill", values);
                }
            }

            writer.WriteStartElement(shapeType, "urn:schemas-microsoft-com:vml");
            // Without a display name, the id is "_x0000_s" plus ShapeId as four uppercase hex
            // digits, so 1025 gives "_x0000_s0401". With a name, that value moves to spid and id
            // takes the name.
            if (string.IsNullOrEmpty(shapeName))
                writer.WriteAttributeString("id", string.Format("_x0000_s{0}", shape.ShapeId.ToString("X4")));
            else
            {
                writer.WriteAttributeString("id", shapeName);
                writer.WriteAttributeString("spid", string.Format("_x0000_s{0}", shape.ShapeId.ToString("X4")));
            }
            writer.WriteAttributeString("type", string.Format("#_x0000_t{0}", (int)shape.ShapeType));
            foreach (string attributeName in atrs.Keys)
            {
                writer.WriteAttributeString(attributeName, atrs[attributeName]);
            }
            // Lists that are still empty are skipped. In each triple, the first entry picks the
            // namespace: "r" for relationships, "o" for the office namespace, and "" for no
            // namespace. Any other code is ignored.
            foreach (string key in eles.Keys)
            {
                values = eles[key];
                if (values.Count > 0)
                {
                    writer.WriteStartElement(key, "urn:schemas-microsoft-com:vml");
                    foreach (string[] vals in values)
                    {
                        switch (vals[0])
                        {
                            case "r":
                                writer.WriteAttributeString(vals[0], vals[1],
                                    "http://schemas.openxmlformats.org/officeDocument/2006/relationships", vals[2]);
                                break;
                            case "o":
                                writer.WriteAttributeString(vals[0], vals[1],
                                    "urn:schemas-microsoft-com:office:office", vals[2]);
                                break;
                            case "":
                                writer.WriteAttributeString(vals[1], vals[2]);
                                break;
                        }
                    }
                    writer.WriteEndElement();
                }
            }

            // This extra fill child is written for a filled FilledShape only when no fill child
            // was queued above. It needs either a background image or a fill type other than
            // Solid.
            if ((drawingShape is C1.ElbeLio.Canvas.FilledShape) &&
                ((C1.ElbeLio.Canvas.FilledShape)drawingShape).IsFilled &&
                !eles.ContainsKey("fill"))
            {
                System.Drawing.Image bgi =
                    ((C1.ElbeLio.Canvas.FilledShape)drawingShape).Fill.Image;
                C1.ElbeLio.Canvas.FillType fillType =
                    ((C1.ElbeLio.Canvas.FilledShape)drawingShape).Fill.FillType;
                if (bgi != null || fillType != C1.ElbeLio.Canvas.FillType.Solid)
                {
                    writer.WriteStartElement("fill", "urn:schemas-microsoft-com:vml");
                    if (bgi != null)
                    {
                        // The background image's relationship id is numbered the same 1-based way
                        // as the bx picture, using the target returned by g for this image.
                        string id = this.g(bgi, C1.ElbeLio.Objects.RtfPicture.h(bgi));
                        int idx = 1 + this.ImageTargetsByPart[this.currentPartName].IndexOf(id);
                        writer.WriteAttributeString("r", "id",
                            "http://schemas.openxmlformats.org/officeDocument/2006/relationships", string.Format("rId{0}", idx));
                    }
                    if (fillType != C1.ElbeLio.Canvas.FillType.Solid)
                        writer.WriteAttributeString("type", ToFillValue(fillType));
                    writer.WriteEndElement();
                }
            }

            // A bx shape gets a textbox only when it has content items. Every other kind gets one
            // whenever content is not null, even if it is empty.
            if (content != null)
            {
                if ((shape.ShapeType == ShapeKind.bx && content.Count > 0) || shape.ShapeType != ShapeKind.bx)
                {
                    writer.WriteStartElement("textbox", "urn:schemas-microsoft-com:vml");
                    // TextFlow picks the layout-flow style. mso-fit-shape-to-text is added before
                    // it when FitShapeToText is set; for the default flow, no style is written
                    // unless FitShapeToText is set.
                    switch (shape.TextFlow)
                    {
                        case C1.ElbeLio.RtfTextFlow.TopToBottom:
                            if (shape.FitShapeToText)
                                writer.WriteAttributeString("style", "mso-fit-shape-to-text:t;layout-flow:vertical-ideographic");
                            else
                                writer.WriteAttributeString("style", "layout-flow:vertical-ideographic");
                            break;
                        case C1.ElbeLio.RtfTextFlow.BottomToTop:
                            if (shape.FitShapeToText)
                                writer.WriteAttributeString("style", "mso-fit-shape-to-text:t;layout-flow:vertical;mso-layout-flow-alt:bottom-to-top");
                            else
                                writer.WriteAttributeString("style", "layout-flow:vertical;mso-layout-flow-alt:bottom-to-top");
                            break;
                        default:
                            if (shape.FitShapeToText)
                                writer.WriteAttributeString("style", "mso-fit-shape-to-text:t");
                            break;
                    }
                    bool isParagraphContent = content is C1.ElbeLio.Objects.RtfParagraphContent;
                    C1.ElbeLio.Canvas.TextBoxShape textBox = drawingShape as C1.ElbeLio.Canvas.TextBoxShape;
                    if (textBox != null)
                    {
                        // TextBoxShape margins are divided by 635 and formatted with
                        // FormatPointsWithUnit. Any other drawing shape gets an inset of
                        // "0,0,0,0".
                        writer.WriteAttributeString("inset",
                            string.Format("{0},{1},{2},{3}",
                                new object[]
                                {
                                    FormatPointsWithUnit(textBox.TextMarginLeft / 635f),
                                    FormatPointsWithUnit(textBox.TextMarginTop / 635f),
                                    FormatPointsWithUnit(textBox.TextMarginRight / 635f),
                                    FormatPointsWithUnit(textBox.TextMarginBottom / 635f)
                                }
                            )
                        );
                    }
                    else
                    {
                        writer.WriteAttributeString("inset", string.Format("{0},{1},{2},{3}",
                            0, 0, 0, 0));
                    }
                    // txbxContent is written only for non-empty content. WriteContent is told
                    // whether the items are RtfParagraphContent.
                    if (content.Count > 0)
                    {
                        writer.WriteStartElement("txbxContent", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        this.WriteContent(writer, content, isParagraphContent);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            }

            // Closes the VML element that was opened with shapeType.
            writer.WriteEndElement();
        }
        else
        {
            // The wps rotation is Rotation times 18.31055, truncated toward zero; for example,
            // 1000 gives 18310. Zero leaves out the rot attribute.
            int rotation = (int)(18.31055 * shape.Rotation);
            // The offsets below are measured from the enclosing RtfDrawingCanvas's GroupLeft and
            // GroupTop, so this branch needs the shape to sit inside such a canvas.
            C1.ElbeLio.Objects.RtfDrawingCanvas canvas =
                (C1.ElbeLio.Objects.RtfDrawingCanvas)shape.FindAncestor(typeof(C1.ElbeLio.Objects.RtfDrawingCanvas));
            writer.WriteStartElement("wsp", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");

            writer.WriteStartElement("cNvPr", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
            // cNvPr uses ShapeId in decimal and the display name built earlier, which is empty for
            // kinds without one, such as f and any kind when the compatible flag is true.
            writer.WriteAttributeString("id", shape.ShapeId.ToString());
            writer.WriteAttributeString("name", shapeName);
            writer.WriteEndElement();

            writer.WriteStartElement("cNvSpPr", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
            // txBox="1" depends only on content being non-null, while the txbx element further
            // down also requires at least one item.
            if (content != null)
                writer.WriteAttributeString("txBox", "1");
            writer.WriteStartElement("spLocks", "http://schemas.openxmlformats.org/drawingml/2006/main");
            writer.WriteAttributeString("noChangeArrowheads", "1");
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("spPr", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
            writer.WriteAttributeString("bwMode", "auto");
            writer.WriteStartElement("xfrm", "http://schemas.openxmlformats.org/drawingml/2006/main");
            if (rotation != 0)
                writer.WriteAttributeString("rot", rotation.ToString());
            bool isFlipHorizontal = shape.IsFlipHorizontal;
            bool isFlipVertical = shape.IsFlipVertical;
            // A line's direction is expressed through flips: a start point to the right of Left
            // sets flipH, and one below Top sets flipV, in addition to the shape's own flip flags.
            if (drawingShape is C1.ElbeLio.Canvas.LineShape)
            {
                System.Drawing.Point startPoint = ((C1.ElbeLio.Canvas.LineShape)drawingShape).StartPoint;
                if (startPoint.X > shape.Left) isFlipHorizontal = true;
                if (startPoint.Y > shape.Top) isFlipVertical = true;
            }
            if (isFlipHorizontal)
                writer.WriteAttributeString("flipH", "1");
            if (isFlipVertical)
                writer.WriteAttributeString("flipV", "1");
            writer.WriteStartElement("off", "http://schemas.openxmlformats.org/drawingml/2006/main");
            // Offsets are relative to the canvas group origin and sizes are absolute, all scaled
            // by 635 before ToTwips; for example, Left 100 with GroupLeft 40 passes 38100.
            writer.WriteAttributeString("x", ToTwips(635f * (shape.Left - canvas.GroupLeft)));
            writer.WriteAttributeString("y", ToTwips(635f * (shape.Top - canvas.GroupTop)));
            writer.WriteEndElement();
            writer.WriteStartElement("ext", "http://schemas.openxmlformats.org/drawingml/2006/main");
            writer.WriteAttributeString("cx", ToTwips(635f * shape.Width));
            writer.WriteAttributeString("cy", ToTwips(635f * shape.Height));
            writer.WriteEndElement();
            writer.WriteEndElement();
            // Kinds with a preset name get prstGeom, and only f adds an adj guide of 50000. Kinds
            // with no preset are written through am instead.
            if (presetGeometry != string.Empty)
            {
                writer.WriteStartElement("prstGeom", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteAttributeString("prst", presetGeometry);
                writer.WriteStartElement("avLst", "http://schemas.openxmlformats.org/drawingml/2006/main");
                if (shape.ShapeType == ShapeKind.f)
                {
                    writer.WriteStartElement("gd", "http://schemas.openxmlformats.org/drawingml/2006/main");
                    writer.WriteAttributeString("name", "adj");
                    writer.WriteAttributeString("fmla", "val 50000");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            else
                this.am(writer, shape);
            // The fill is either a solidFill using bc(FillColor) or an explicit noFill.
            if (shape.IsFilled)
            {
                writer.WriteStartElement("solidFill", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteStartElement("srgbClr", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteAttributeString("val", C1.ElbeLio.ElbeLioDocument.bc(shape.FillColor));
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            else
            {
                writer.WriteStartElement("noFill", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
            }
            // An outline is written only when Line is set and the line color is not transparent. w
            // is LineWidth unscaled, and cmpd appears only for line styles other than Normal.
            if ((shape.Line) && !C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.LineColor))
            {
                writer.WriteStartElement("ln", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteAttributeString("w", shape.LineWidth.ToString());
                if (drawingShape.LineStyle != C1.ElbeLio.Canvas.ShapeLineStyle.Normal)
                    writer.WriteAttributeString("cmpd", ToLineStyleValue(drawingShape.LineStyle));
                if (!C1.ElbeLio.Objects.RtfColor.IsTransparent(shape.LineColor))
                {
                    writer.WriteStartElement("solidFill", "http://schemas.openxmlformats.org/drawingml/2006/main");
                    writer.WriteStartElement("srgbClr", "http://schemas.openxmlformats.org/drawingml/2006/main");
                    writer.WriteAttributeString("val", C1.ElbeLio.ElbeLioDocument.bc(shape.LineColor));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                if (drawingShape != null && drawingShape.DashedLineStyle != C1.ElbeLio.Canvas.ShapeDashedLineStyle.Solid)
                {
                    writer.WriteStartElement("prstDash", "http://schemas.openxmlformats.org/drawingml/2006/main");
                    writer.WriteAttributeString("val", ToDashStyleValue(drawingShape.DashedLineStyle));
                    writer.WriteEndElement();
                }
                // t, cr, d, bx and a get a round join, and every other kind gets a miter join with
                // limit 800000. Empty headEnd and tailEnd follow in both cases.
                if (roundJoin)
                {
                    writer.WriteStartElement("round", "http://schemas.openxmlformats.org/drawingml/2006/main");
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("miter", "http://schemas.openxmlformats.org/drawingml/2006/main");
                    writer.WriteAttributeString("lim", "800000");
                    writer.WriteEndElement();
                }
                writer.WriteStartElement("headEnd", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
                writer.WriteStartElement("tailEnd", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // Closes spPr. The text body must come after it, and bodyPr after the text body.
            writer.WriteEndElement();
            if (content != null && content.Count > 0)
            {
                writer.WriteStartElement("txbx", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
                writer.WriteStartElement("txbxContent", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                bool isParagraphContent = content is C1.ElbeLio.Objects.RtfParagraphContent;
                this.WriteContent(writer, content, isParagraphContent);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // bodyPr is always written, but a u shape gets no attributes or autofit child. vert
            // maps LeftToRightTopToBottom to horz, TopToBottom to eaVert, and everything else to
            // vert270.
            writer.WriteStartElement("bodyPr", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");
            if (shape.ShapeType != ShapeKind.u)
            {
                writer.WriteAttributeString("rot", "0");
                writer.WriteAttributeString("vert",
                    shape.TextFlow == C1.ElbeLio.RtfTextFlow.LeftToRightTopToBottom ? "horz" :
                        shape.TextFlow == C1.ElbeLio.RtfTextFlow.TopToBottom ? "eaVert" : "vert270");
                writer.WriteAttributeString("wrap",
                    wrapText ? "square" : "none");
                // The insets pass the shape's text margins straight to ToTwips without the 635
                // factor used for xfrm.
                writer.WriteAttributeString("lIns", ToTwips(shape.TextMarginLeft));
                writer.WriteAttributeString("tIns", ToTwips(shape.TextMarginTop));
                writer.WriteAttributeString("rIns", ToTwips(shape.TextMarginRight));
                writer.WriteAttributeString("bIns", ToTwips(shape.TextMarginBottom));
                writer.WriteAttributeString("anchor", "t");
                writer.WriteAttributeString("anchorCtr", "0");
                writer.WriteAttributeString("upright", "1");
                writer.WriteStartElement((shape.FitShapeToText) ? "spAutoFit" : "noAutofit", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            // Closes wsp. Any picture is written next as a sibling pic element, not inside the
            // shape.
            writer.WriteEndElement();

            if (shape.Picture != null)
            {
                // The picture uses the same 1-based relationship numbering as the VML branch,
                // without the slash normalization. idx serves as the cNvPr id, as part of the
                // "Picture N" name, and as the blip's rId.
                string id = this.g(shape.Picture.Image, shape.Picture.bt_);
                int idx = 1 + this.ImageTargetsByPart[this.currentPartName].IndexOf(id);

                float picWidth = shape.Width, picHeight = shape.Height;
                // The pic prefix is declared explicitly on this element so that its children
                // resolve the picture namespace.
                writer.WriteStartElement("pic", "pic", "http://schemas.openxmlformats.org/drawingml/2006/picture");
                writer.WriteAttributeString("xmlns", "pic", null, "http://schemas.openxmlformats.org/drawingml/2006/picture");

                writer.WriteStartElement("nvPicPr", "http://schemas.openxmlformats.org/drawingml/2006/picture");
                writer.WriteStartElement("cNvPr", "http://schemas.openxmlformats.org/drawingml/2006/picture");
                writer.WriteAttributeString("id", idx.ToString());
                writer.WriteAttributeString("name", string.Format("Picture {0}", idx));
                writer.WriteEndElement();
                writer.WriteStartElement("cNvPicPr", "http://schemas.openxmlformats.org/drawingml/2006/picture");
                writer.WriteStartElement("picLocks", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteAttributeString("noChangeAspect", "1");
                writer.WriteAttributeString("noChangeArrowheads", "1");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("blipFill", "http://schemas.openxmlformats.org/drawingml/2006/picture");
                writer.WriteStartElement("blip", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteAttributeString("r", "embed", "http://schemas.openxmlformats.org/officeDocument/2006/relationships", string.Format("rId{0}", idx));
                writer.WriteStartElement("extLst", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("srcRect", "http://schemas.openxmlformats.org/drawingml/2006/main");

                // Left and right crop values are scaled by 6.5 and top and bottom by 8.25 before
                // ToTwips. The raw crop values are also subtracted from the width and height; for
                // example, Width 200 with bn_ 10 and bp_ 20 writes l from 65 and r from 130, and
                // leaves picWidth at 170.
                float _1_1440 = 6.5f;
                float _1_1015 = 8.25f;
                if (shape.Picture.bn_ != 0)
                {
                    writer.WriteAttributeString("l", ToTwips(_1_1440 * shape.Picture.bn_));
                    picWidth -= shape.Picture.bn_;
                }
                if (shape.Picture.bp_ != 0)
                {
                    writer.WriteAttributeString("r", ToTwips(_1_1440 * shape.Picture.bp_));
                    picWidth -= shape.Picture.bp_;
                }
                if (shape.Picture.bo_ != 0)
                {
                    writer.WriteAttributeString("t", ToTwips(_1_1015 * shape.Picture.bo_));
                    picHeight -= shape.Picture.bo_;
                }
                if (shape.Picture.bq_ != 0)
                {
                    writer.WriteAttributeString("b", ToTwips(_1_1015 * shape.Picture.bq_));
                    picHeight -= shape.Picture.bq_;
                }
                writer.WriteEndElement();

                writer.WriteStartElement("stretch", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteStartElement("fillRect", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndElement();

                writer.WriteStartElement("spPr", "http://schemas.openxmlformats.org/drawingml/2006/picture");
                writer.WriteAttributeString("bwMode", "auto");
                writer.WriteStartElement("xfrm", "http://schemas.openxmlformats.org/drawingml/2006/main");
                // The picture's rotation is drawingShape.Rotation times 60000; for example, 90
                // gives 5400000. This is separate from the 18.31055 factor used on the shape's
                // xfrm above.
                if (drawingShape.Rotation != 0)
                    writer.WriteAttributeString("rot",
                        (60000 * drawingShape.Rotation).ToString());
                writer.WriteStartElement("off", "http://schemas.openxmlformats.org/drawingml/2006/main");
                // Unlike the wps offsets, the picture offsets use Left and Top without subtracting
                // the canvas group origin. Its size uses the cropped width and height.
                writer.WriteAttributeString("x", ToTwips(635f * shape.Left));
                writer.WriteAttributeString("y", ToTwips(635f * shape.Top));
                writer.WriteEndElement();
                writer.WriteStartElement("ext", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteAttributeString("cx", ToTwips(635f * picWidth));
                writer.WriteAttributeString("cy", ToTwips(635f * picHeight));
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("prstGeom", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteAttributeString("prst", "rect");
                writer.WriteStartElement("avLst", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
                writer.WriteEndElement();
                // The picture gets an explicit noFill and an outline whose fill is also noFill, so
                // it is drawn with neither a fill nor a border.
                writer.WriteStartElement("noFill", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
                writer.WriteStartElement("ln", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteStartElement("noFill", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("extLst", "http://schemas.openxmlformats.org/drawingml/2006/main");
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
    }
}
