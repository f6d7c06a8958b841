using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
#if WINDOWS_UWP
using C1.Xaml.Imaging;
using C1.Xaml.Word.Objects;
using C1.Xaml.Word.Canvas;
#else
using C1.Win.Bitmap;
using C1.ElbeLio.Objects;
using C1.ElbeLio.Canvas;
#endif
using System.Xml;
#if WINDOWS_UWP
using Windows.Graphics.Imaging;
using Color = Windows.UI.Color;
using Point = Windows.Foundation.Point;
#else
using Color = System.Drawing.Color;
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
        /// Writes one shape. When ShapesWord2007Compatible is false it uses DrawingML (wps) markup,
        /// otherwise VML. first only decides whether the VML shape type definition for text boxes
        /// and arcs is written. Reads and updates the per-type name counters in _shapeIdxs.
        /// </summary>
        private void WriteShape(XmlWriter writer, RtfShape shape, bool first)
        {
            IRtfContent content = null;
            bool isWrapText = false;
            bool isAnchoredTextbox = false;
            // text box can be anchored
            string shapeType = string.Empty;
            string id = string.Empty;

            DrawingShape drawingShape = shape.DrawingShape;
            // Names are numbered per shape type from 1, using counters kept across calls.
            // PictureFrame shares the None counter, so pictures and freeforms are numbered in one
            // sequence: a freeform written after one picture becomes "Freeform 2".
            int shapeIdx = 1;
            var genType = shape.ShapeType;
            if (genType == ShapeType.PictureFrame)
            {
                genType = ShapeType.None;
            }
            // An existing counter is advanced. A new one is stored as 1 at once, so the type is
            // already registered if the method returns early below.
            if (_shapeIdxs.ContainsKey(genType))
            {
                shapeIdx = 1 + _shapeIdxs[genType];
            }
            else
            {
                _shapeIdxs.Add(genType, shapeIdx);
            }

            if (drawingShape is FilledShape)
            {
                // Any filled shape can carry text, not only text boxes. Non-null content later
                // marks the shape as a text box and adds the text element.
                content = ((FilledShape)drawingShape).Content;
            }
            switch (shape.ShapeType)
            {
                case ShapeType.Arc:
                case ShapeType.BlockArc:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Arc {0}", shapeIdx);
                    }
                    isAnchoredTextbox = true;
                    break;
                case ShapeType.Line:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Line {0}", shapeIdx);
                    }
                    shapeType = "line";
                    break;
                case ShapeType.IsocelesTriangle:
                    shapeType = "triangle";
                    break;
                case ShapeType.RightTriangle:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Triangle {0}", shapeIdx);
                    }
                    shapeType = "rtTriangle";
                    break;
                case ShapeType.Rectangle:
                case ShapeType.RoundRectangle:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Rectangle {0}", shapeIdx);
                    }
                    shapeType = "rect";
                    break;
                case ShapeType.Ellipse:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Oval {0}", shapeIdx);
                    }
                    shapeType = "ellipse";
                    isAnchoredTextbox = true;
                    break;
                case ShapeType.TextBox:
                    // If the shape's own content is empty, ResultContent is used instead.
                    if (content == null || content.Count == 0)
                    {
                        content = shape.ResultContent;
                        if (content == null)
                        {
                            // A text box with no content anywhere writes nothing at all, and its
                            // counter is not advanced.
                            return;
                        }
                    }
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Text Box {0}", shapeIdx);
                    }
                    foreach (var item in content)
                    {
                        if (item is RtfParagraph)
                        {
                            // Only the first paragraph decides wrapping. If the content has no
                            // paragraph, the text stays unwrapped.
                            isWrapText = shape.IsWrapText || ((RtfParagraph)item).WordWrap;
                            break;
                        }
                    }
                    shapeType = "rect";
                    break;
                case ShapeType.None:
                case ShapeType.PictureFrame:
                    if (!_document.ShapesWord2007Compatible)
                    {
                        id = string.Format("Freeform {0}", shapeIdx);
                    }
                    isAnchoredTextbox = true;
                    break;
            }
            // Stores the number just used, so the next shape of this type gets one more.
            _shapeIdxs[genType] = shapeIdx;
            if (!_document.ShapesWord2007Compatible)
            {
                // Truncated toward zero; a result of 0 leaves out the rot attribute. This scales
                // shape.Rotation, while the picture transform further down uses
                // drawingShape.Rotation with its own factor.
                int rot = (int)(18.31055 * shape.Rotation);
                // The shape must have an RtfDrawingCanvas owner, because its GroupLeft and
                // GroupTop are read for the offsets below.
                var canvas = (RtfDrawingCanvas)shape.GetNearOwner(typeof(RtfDrawingCanvas));

                // wps namespace
                writer.WriteStartElement("wsp", _nsShape2010);

                // properties
                writer.WriteStartElement("cNvPr", _nsShape2010);
                writer.WriteAttributeString("id", shape.Id.ToString());
                writer.WriteAttributeString("name", id);
                writer.WriteEndElement();

                // properties-non-visio-properties
                writer.WriteStartElement("cNvSpPr", _nsShape2010);
                if (content != null)
                {
                    // Set for any non-null content, even an empty one. The txbx element below is
                    // written only when there is at least one item.
                    writer.WriteAttributeString("txBox", "1");
                }
                writer.WriteStartElement("spLocks", _nsMainDrawing);
                writer.WriteAttributeString("noChangeArrowheads", "1");
                writer.WriteEndElement();
                writer.WriteEndElement();

                // shape properties
                writer.WriteStartElement("spPr", _nsShape2010);
                writer.WriteAttributeString("bwMode", "auto");

                // transform 2D
                writer.WriteStartElement("xfrm", _nsMainDrawing);
                if (rot != 0)
                {
                    writer.WriteAttributeString("rot", rot.ToString());
                }
                bool flipHorizontal = shape.IsFlipHorizontal;
                bool flipVertical = shape.IsFlipVertical;
                // For a line, the direction comes from its start point. A start to the right of or
                // below the shape's top-left corner means the line runs backwards on that axis, so
                // a flip is added. Flips already set on the shape are kept; this step only adds
                // flips.
                if (drawingShape is LineShape)
                {
                    Point startPoint = ((LineShape)drawingShape).StartPoint;
                    if (startPoint.X > shape.Left)
                    {
                        flipHorizontal = true;
                    }
                    if (startPoint.Y > shape.Top)
                    {
                        flipVertical = true;
                    }
                }
                if (flipHorizontal)
                {
                    writer.WriteAttributeString("flipH", "1");
                }
                if (flipVertical)
                {
                    writer.WriteAttributeString("flipV", "1");
                }
                writer.WriteStartElement("off", _nsMainDrawing);
                // Offsets are relative to the canvas group origin. Left 100 with GroupLeft 40
                // passes 635 * 60 = 38100 to PointToTwips.
                writer.WriteAttributeString("x", PointToTwips(635 * (shape.Left - canvas.GroupLeft)));
                writer.WriteAttributeString("y", PointToTwips(635 * (shape.Top - canvas.GroupTop)));
                writer.WriteEndElement();
                writer.WriteStartElement("ext", _nsMainDrawing);
                writer.WriteAttributeString("cx", PointToTwips(635 * shape.Width));
                writer.WriteAttributeString("cy", PointToTwips(635 * shape.Height));
                writer.WriteEndElement();
                writer.WriteEndElement();

                // Arcs, block arcs, freeforms, picture frames and any type without a preset name
                // get a custom path instead of prstGeom.
                if (string.IsNullOrEmpty(shapeType))
                {
                    WritePath(writer, shape);
                }
                else
                {
                    writer.WriteStartElement("prstGeom", _nsMainDrawing);
                    writer.WriteAttributeString("prst", shapeType);
                    // adjust value list
                    writer.WriteStartElement("avLst", _nsMainDrawing);
                    // adj 50000 is half of the 100000 range, which puts the apex at the horizontal
                    // centre.
                    if (shape.ShapeType == ShapeType.IsocelesTriangle)
                    {
                        writer.WriteStartElement("gd", _nsMainDrawing);
                        writer.WriteAttributeString("name", "adj");
                        writer.WriteAttributeString("fmla", "val 50000");
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                // fill
                if (shape.IsFilled)
                {
                    // solid fill
                    writer.WriteStartElement("solidFill", _nsMainDrawing);
                    writer.WriteStartElement("srgbClr", _nsMainDrawing);
                    writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(shape.FillColor));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("noFill", _nsMainDrawing);
                    writer.WriteEndElement();
                }

                if (shape.IsLine && !RtfColor.IsTransparent(shape.LineColor))
                {
                    // line
                    writer.WriteStartElement("ln", _nsMainDrawing);
                    // LineWidth is in EMUs, as the VML branch's division by 12700 per point also
                    // assumes, and it is written here unconverted.
                    writer.WriteAttributeString("w", shape.LineWidth.ToString());
                    if (drawingShape.LineStyle != ShapeLineStyle.Simple)
                    {
                        writer.WriteAttributeString("cmpd", GetShapeLineText(drawingShape.LineStyle));
                    }
                    // solid fill
                    if (!RtfColor.IsTransparent(shape.LineColor))
                    {
                        writer.WriteStartElement("solidFill", _nsMainDrawing);
                        writer.WriteStartElement("srgbClr", _nsMainDrawing);
                        writer.WriteAttributeString("val", ElbeLioDocument.GetColorText(shape.LineColor));
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }

                    // preset line dash
                    if (drawingShape != null && drawingShape.DashedLineStyle != ShapeDashedLineStyle.Solid)
                    {
                        writer.WriteStartElement("prstDash", _nsMainDrawing);
                        writer.WriteAttributeString("val", GetShapeDashedLineText(drawingShape.DashedLineStyle));
                        writer.WriteEndElement();
                    }

                    // isAnchoredTextbox is true for arcs, block arcs, ellipses, freeforms and
                    // picture frames. Those get round joins; all other shapes get a miter join.
                    if (isAnchoredTextbox)
                    {
                        // round join
                        writer.WriteStartElement("round", _nsMainDrawing);
                        writer.WriteEndElement();
                    }
                    else
                    {
                        // miter join
                        writer.WriteStartElement("miter", _nsMainDrawing);
                        // A miter limit of 800000 is 800% in DrawingML's thousandths of a percent.
                        writer.WriteAttributeString("lim", "800000");
                        writer.WriteEndElement();
                    }

                    // head end
                    writer.WriteStartElement("headEnd", _nsMainDrawing);
                    writer.WriteEndElement();
                    // tail end
                    writer.WriteStartElement("tailEnd", _nsMainDrawing);
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                if (content != null && content.Count > 0)
                {
                    // textbox content
                    writer.WriteStartElement("txbx", _nsShape2010);
                    writer.WriteStartElement("txbxContent", _nsMain);
                    bool isParagraphContent = content is RtfParagraphContent;
                    WriteContent(writer, content, isParagraphContent);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                // body properties
                writer.WriteStartElement("bodyPr", _nsShape2010);
                // Lines get an empty bodyPr. All other shapes get text direction, wrap, insets and
                // autofit.
                if (shape.ShapeType != ShapeType.Line)
                {
                    writer.WriteAttributeString("rot", "0");
                    // Any flow other than Horizontal and TopToBottom is written as vert270.
                    writer.WriteAttributeString("vert", shape.TextFlow == RtfTextFlow.LeftToRight ? "horz" : shape.TextFlow == RtfTextFlow.TopToBottom ? "eaVert" : "vert270");
                    writer.WriteAttributeString("wrap", isWrapText ? "square" : "none");
                    writer.WriteAttributeString("lIns", PointToTwips(shape.TextLeft));
                    writer.WriteAttributeString("tIns", PointToTwips(shape.TextTop));
                    writer.WriteAttributeString("rIns", PointToTwips(shape.TextRight));
                    writer.WriteAttributeString("bIns", PointToTwips(shape.TextBottom));
                    writer.WriteAttributeString("anchor", "t");
                    writer.WriteAttributeString("anchorCtr", "0");
                    writer.WriteAttributeString("upright", "1");
                    writer.WriteStartElement(shape.IsFitShapeToText ? "spAutoFit" : "noAutofit", _nsMainDrawing);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();

                // shape picture
                if (shape.Picture != null)
                {
                    var filePath = SaveImage(shape.Picture.Image, shape.Picture.ImageFormat);
                    // The relationship id is the 1-based position of the saved path in the current
                    // domain's relation list, so the third entry gives rId3. A path missing from
                    // the list gives IndexOf -1 and so rId0.
                    var index = 1 + _relations[_domain].IndexOf(filePath);
                    // Starts from the full shape size; the clip values below make it smaller.
                    float cx = shape.Width, cy = shape.Height;

                    // The pic prefix is declared on this element explicitly.
                    writer.WriteStartElement("pic", "pic", _nsPic);
                    writer.WriteAttributeString("xmlns", "pic", null, _nsPic);

                    // picture non-visual properties
                    writer.WriteStartElement("nvPicPr", _nsPic);
                    writer.WriteStartElement("cNvPr", _nsPic);
                    writer.WriteAttributeString("id", index.ToString());
                    writer.WriteAttributeString("name", string.Format("Picture {0}", index));
                    writer.WriteEndElement();

                    writer.WriteStartElement("cNvPicPr", _nsPic);
                    writer.WriteStartElement("picLocks", _nsMainDrawing);
                    writer.WriteAttributeString("noChangeAspect", "1");
                    writer.WriteAttributeString("noChangeArrowheads", "1");
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteEndElement();

                    // shape picture properties
                    writer.WriteStartElement("blipFill", _nsPic);

                    // blip fill
                    writer.WriteStartElement("blip", _nsMainDrawing);
                    writer.WriteAttributeString("r", "embed", _nsOfficeRelationships, string.Format("rId{0}", index));
                    writer.WriteStartElement("extLst", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    // source rectangle
                    writer.WriteStartElement("srcRect", _nsMainDrawing);
                    // Clip values are scaled by these fixed factors for srcRect. The same raw
                    // values are also taken off the picture size: ClipLeft 10 gives l =
                    // PointToTwips(65) and reduces cx by 10.
                    float width = 6.5F, height = 8.25F;
                    if (shape.Picture.ClipLeft != 0)
                    {
                        writer.WriteAttributeString("l", PointToTwips(width * shape.Picture.ClipLeft));
                        cx -= shape.Picture.ClipLeft;
                    }
                    if (shape.Picture.ClipRight != 0)
                    {
                        writer.WriteAttributeString("r", PointToTwips(width * shape.Picture.ClipRight));
                        cx -= shape.Picture.ClipRight;
                    }
                    if (shape.Picture.ClipTop != 0)
                    {
                        writer.WriteAttributeString("t", PointToTwips(height * shape.Picture.ClipTop));
                        cy -= shape.Picture.ClipTop;
                    }
                    if (shape.Picture.ClipBottom != 0)
                    {
                        writer.WriteAttributeString("b", PointToTwips(height * shape.Picture.ClipBottom));
                        cy -= shape.Picture.ClipBottom;
                    }
                    writer.WriteEndElement();

                    // stretch
                    writer.WriteStartElement("stretch", _nsMainDrawing);
                    writer.WriteStartElement("fillRect", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    // shape picture properties
                    writer.WriteStartElement("spPr", _nsPic);
                    writer.WriteAttributeString("bwMode", "auto");
                    writer.WriteStartElement("xfrm", _nsMainDrawing);
                    if (drawingShape.Rotation != 0)
                    {
                        // DrawingML angles are in 60000ths of a degree, so this value is taken as
                        // degrees: 90 becomes 5400000.
                        writer.WriteAttributeString("rot", (60000 * drawingShape.Rotation).ToString());
                    }
                    writer.WriteStartElement("off", _nsMainDrawing);
                    // Unlike the shape transform, the picture offset uses Left and Top as they
                    // are, not relative to the canvas group.
                    writer.WriteAttributeString("x", PointToTwips(635 * shape.Left));
                    writer.WriteAttributeString("y", PointToTwips(635 * shape.Top));
                    writer.WriteEndElement();
                    writer.WriteStartElement("ext", _nsMainDrawing);
                    writer.WriteAttributeString("cx", PointToTwips(635 * cx));
                    writer.WriteAttributeString("cy", PointToTwips(635 * cy));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("prstGeom", _nsMainDrawing);
                    writer.WriteAttributeString("prst", "rect");
                    writer.WriteStartElement("avLst", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("noFill", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteStartElement("ln", _nsMainDrawing);
                    writer.WriteStartElement("noFill", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteStartElement("extLst", _nsMainDrawing);
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
            }
            else
            {
                if (first)
                {
                    // The type definition is written only in the call flagged first, and only for
                    // text boxes and arcs. Other types are referred to by id alone.
                    if (shape.ShapeType == ShapeType.TextBox || shape.ShapeType == ShapeType.Arc)
                    {
                        // textbox type definition
                        writer.WriteStartElement("shapetype", _nsVml);
                        // The numeric ShapeType gives the type id. Each shape later refers to it
                        // as #_x0000_t{n}, so both sides must use the same number.
                        writer.WriteAttributeString("id",
                            string.Format("_x0000_t{0}", (int)shape.ShapeType));
                        // The usual VML 21600 by 21600 coordinate space; the path and connection
                        // points below are written in it.
                        writer.WriteAttributeString("coordsize",
                            string.Format("{0},{1}", 21600, 21600));
                        writer.WriteAttributeString("o", "spt", _nsOffice,
                                                    ((int)shape.ShapeType).ToString());
                        if (shape.ShapeType == ShapeType.TextBox)
                        {
                            writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                            // Moves to 0,0, draws to 0,21600, goes right by 21600, draws to
                            // 21600,0, then closes and ends. This is a rectangle over the full
                            // square.
                            writer.WriteAttributeString("path",
                                string.Format("m,l,{0}r{0},l{0},xe", 21600));
                            if (!shape.IsFilled)
                            {
                                writer.WriteAttributeString("filled", "f");
                            }
                            // stroke
                            writer.WriteStartElement("stroke", _nsVml);
                            writer.WriteAttributeString("joinstyle", "miter");
                            writer.WriteEndElement();
                        }
                        else if (shape.ShapeType == ShapeType.Arc)
                        {
                            // The first adjust value is an angle in 16.16 fixed point: -90 * 65536
                            // = -5898240, which is -90 degrees. The fourth and fifth values are
                            // 21600.
                            writer.WriteAttributeString("adj",
                                string.Format("{0},,,{1},{1}", (-90) * 65536, 21600));
                            // The arc's bounding box runs from -21600,0 to 21600,43200, so the
                            // shape's own box holds one quarter of it.
                            writer.WriteAttributeString("path",
                                string.Format("wr-{0},,{0},{1},,,{0},{0}" +
                                              "nfewr-{0},,{0},{1},,,{0},{0}l,{0}" +
                                              "nsxe", 21600, 21600 * 2));
                            if (!shape.IsFilled)
                            {
                                writer.WriteAttributeString("filled", "f");
                            }
                            // formulas
                            writer.WriteStartElement("formulas", _nsVml);
                            writer.WriteStartElement("f", _nsVml);
                            writer.WriteAttributeString("eqn", "val #2");
                            writer.WriteEndElement();
                            writer.WriteStartElement("f", _nsVml);
                            writer.WriteAttributeString("eqn", "val #3");
                            writer.WriteEndElement();
                            writer.WriteStartElement("f", _nsVml);
                            writer.WriteAttributeString("eqn", "val #4");
                            writer.WriteEndElement();
                            writer.WriteEndElement();

                            // path 
                            writer.WriteStartElement("path", _nsVml);
                            writer.WriteAttributeString("arrowok", "t");
                            writer.WriteAttributeString("o", "extrusionok", _nsOffice, "t");
                            writer.WriteAttributeString("gradientshapeok", "t");
                            writer.WriteAttributeString("o", "connecttype", _nsOffice, "custom");
                            writer.WriteAttributeString("o", "connectlocs", _nsOffice, string.Format("0,0;{0},{0};0,{0}", 21600));
                            writer.WriteEndElement();

                            // handles
                            writer.WriteStartElement("handles", _nsVml);
                            writer.WriteStartElement("h", _nsVml);
                            writer.WriteAttributeString("position", "@2,#0");
                            writer.WriteAttributeString("polar", "@0,@1");
                            writer.WriteEndElement();
                            writer.WriteStartElement("h", _nsVml);
                            writer.WriteAttributeString("position", "@2,#1");
                            writer.WriteAttributeString("polar", "@0,@1");
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                }

                // Converts points to twips at 20 per point, so Left 72 becomes 1440. Width also
                // gets 5 added, so Width 100 gives 2005.
                int left = (int)Math.Round(shape.Left * 20f);
                int top = (int)Math.Round(shape.Top * 20f);
                int width = 5 + (int)Math.Round(shape.Width * 20f);
                int height = (int)Math.Round(shape.Height * 20f);

                // The tag defaults to shape. Lines, rectangles and ovals switch to their own VML
                // elements below.
                string tag = "shape";
                // style properties
                var properites = new Dictionary<string, string>();
                var shapeData = new Dictionary<string, List<string[]>>();

                // shape properties
                var styleProperties = new StringBuilder();
                styleProperties.AppendFormat("position:{0}", "absolute");
                // left coordinate
                if (left != 0)
                {
                    // A zero offset is left out of the style.
                    styleProperties.AppendFormat(";left:{0}", left);
                }
                // top coordinate
                if (top != 0)
                {
                    styleProperties.AppendFormat(";top:{0}", top);
                }
                // width
                styleProperties.AppendFormat(";width:{0}", width);
                // height
                styleProperties.AppendFormat(";height:{0}", height);
                // rotation
                if ((int)Math.Round(shape.Rotation) != 0)
                {
                    // convert EMU unit to angle
                    float angle = (float)((shape.Rotation / 187746.8F) * 180 / Math.PI);
                    // The raw value is turned into degrees and rounded. A Rotation of 294913 gives
                    // about 90. If the raw value is non-zero but the angle rounds to 0, rotation:0
                    // is still written.
                    styleProperties.AppendFormat(";rotation:{0}", (int)Math.Round(angle));
                }
                // flip
                if (shape.IsFlipHorizontal && shape.IsFlipVertical)
                {
                    styleProperties.Append(";flip:x y");
                }
                else if (shape.IsFlipHorizontal)
                {
                    styleProperties.Append(";flip:x");
                }
                else if (shape.IsFlipVertical)
                {
                    styleProperties.Append(";flip:y");
                }
                // visibility
                if (shape.IsHidden)
                {
                    styleProperties.AppendFormat(";visibility:{0}", shape.IsHidden ? "hidden" : "visible");
                }
                switch (shape.ShapeType)
                {
                    // Builds a VML path from the SegmentInfo codes and reads Verticies rows in
                    // order through index. For example, segments {0x4000, 0xAC00, 2, 0x6001,
                    // 0x8000} with vertices (0,0), (100,0), (100,50) give "m,l100,,100,50xe". Zero
                    // coordinates are left out, and a repeated segment letter is written as a
                    // comma.
                    case ShapeType.None: // custom shape(POLYLINE)
                        properites.Add("style", styleProperties.ToString());
                        // coordsize is one less than the width and height computed above. The path
                        // coordinates are read in that space.
                        properites.Add("coordsize", string.Format("{0},{1}",
                                                                  width - 1, height - 1));
                        var pathDefinition = new StringBuilder();
                        int[,] vertices = shape.Verticies;
                        int[] segments = shape.SegmentInfo;
                        if (vertices != null && segments != null)
                        {
                            // index only moves forward, once for each point written. Every code
                            // that sets repeat therefore has to match the number of vertex rows it
                            // expects.
                            int index = 0;
                            string segmentType = string.Empty;
                            string prevSegmentType = string.Empty;
                            for (int i = 0; i < segments.Length; i++)
                            {
                                int repeat = 0;
                                // A read past the last row gives 0,0 instead of throwing, so a
                                // short Verticies array still yields a path.
                                int wordX = index < vertices.GetLength(0) ? vertices[index, 0] : 0;
                                int wordY = index < vertices.GetLength(0) ? vertices[index, 1] : 0;
                                switch (segments[i])
                                {
                                    case 0x4000: // msopathMoveTo
                                        segmentType = "m";
                                        repeat = 1;
                                        break;
                                    case 0x6001: // msopathClose
                                        // Drops a trailing separator so the close flag follows the
                                        // last coordinate directly.
                                        if (pathDefinition.Length > 0 && pathDefinition[pathDefinition.Length - 1] == ',')
                                        {
                                            pathDefinition.Remove(pathDefinition.Length - 1, 1);
                                        }
                                        pathDefinition.Append('x');
                                        break;
                                    case 0x8000: // msopathEnd
                                        if (segmentType.Equals("l") || segmentType.Equals("c"))
                                        {
                                            if (pathDefinition[pathDefinition.Length - 1] == ',')
                                            {
                                                pathDefinition.Length--;
                                            }
                                        }
                                        pathDefinition.Append('e');
                                        break;
                                    case 0xAC00: // msopathLineTo
                                        // LineTo only sets the segment letter; the points come
                                        // from the count code after it. Only when index is already
                                        // on the last row does it write that row itself.
                                        repeat = index == vertices.GetLength(0) - 1 ? 1 : 0;
                                        segmentType = "l";
                                        break;
                                    case 0xAD00: // msopathCurveTo
                                        // Same rule as LineTo, with the curve letter.
                                        repeat = index == vertices.GetLength(0) - 1 ? 1 : 0;
                                        segmentType = "c";
                                        break;
                                    case 0x0001: // msopathLineToRepeat
                                        // Here the code value itself is the point count, which is
                                        // one, as in the general count case below.
                                        repeat = segments[i];
                                        break;
                                    case 0x2001: // msopathCurveToRepeat
                                        // Three points: the two control points and the end point
                                        // of one cubic segment.
                                        repeat = 3;
                                        break;
                                    case 0x0000: // default
                                        break;
                                    default:
                                        // Codes below 0x2000 are point counts. Other unknown codes
                                        // write nothing and use up no vertex.
                                        if (segments[i] < 0x2000)
                                        {
                                            repeat = segments[i];
                                        }
                                        break;
                                }
                                for (int j = 0; j < repeat; j++)
                                {
                                    // Only the first point of a run uses the coordinates read
                                    // before the switch. Each further point reads the next row and
                                    // is preceded by a comma.
                                    if (j > 0 && index < vertices.GetLength(0))
                                    {
                                        wordX = vertices[index, 0];
                                        wordY = vertices[index, 1];
                                        pathDefinition.Append(',');
                                    }
                                    if (segmentType.Length > 0)
                                    {
                                        // The segment letter is written once per run of the same
                                        // type. A following run of the same type continues with a
                                        // comma instead of repeating the letter.
                                        if (segmentType.Equals(prevSegmentType))
                                        {
                                            pathDefinition.Append(',');
                                        }
                                        else
                                        {
                                            pathDefinition.Append(segmentType);
                                        }
                                        prevSegmentType = segmentType;
                                        segmentType = string.Empty;
                                    }
                                    // Zero coordinates are left empty, which VML reads as 0, so
                                    // (100,0) becomes "100,".
                                    if (wordX != 0)
                                    {
                                        pathDefinition.Append(wordX);
                                    }
                                    pathDefinition.Append(',');
                                    if (wordY != 0)
                                    {
                                        pathDefinition.Append(wordY);
                                    }
                                    ++index;
                                }
                            }
                        }
                        properites.Add("path", pathDefinition.ToString());
                        if (!shape.IsLine)
                        {
                            properites.Add("stroked", "f");
                        }
                        shapeData.Add("path", new List<string[]>());
                        break;
                    // A line is placed by its from and to points alone. The left, top, width and
                    // height computed above are not used for it.
                    case ShapeType.Line: // line
                        tag = "line";
                        Point start = shape.DrawingShape.StartPoint;
                        Point end = shape.DrawingShape.EndPoint;
                        properites.Add("style", string.Format("position:{0}", "absolute"));
                        properites.Add("from", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", start.X, start.Y));
                        properites.Add("to", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", end.X, end.Y));
                        break;
                    case ShapeType.Rectangle:
                        tag = "rect";
                        properites.Add("style", styleProperties.ToString());

                        shapeData.Add("path", new List<string[]>());
                        break;
                    case ShapeType.Ellipse:
                        tag = "oval";
                        properites.Add("style", styleProperties.ToString());

                        shapeData.Add("path", new List<string[]>());
                        break;
                    case ShapeType.PictureFrame:
                        properites.Add("style", styleProperties.ToString());

                        // Picture frames carry no name, so the element gets the generated id and
                        // no spid.
                        id = string.Empty;
                        if (shape.Picture != null && shape.Picture.Image != null)
                        {
                            // shapeData - picture                            
                            var filePath = SaveImage(shape.Picture.Image, shape.Picture.ImageFormat);
                            // path may contain backlash \ but rels needs forwardslash /
                            filePath = filePath.Replace('\\', '/');
                            // Same 1-based rule as above. The path has already been changed to
                            // forward slashes so it matches the form the relation list needs.
                            var index = 1 + _relations[_domain].IndexOf(filePath);
                            shapeData.Add("imagedata",
                                new List<string[]>
                                        {
                                            new[]{"r", "id", string.Format("rId{0}", index)},
                                            new[]{"o", "title", shape.Picture.Title}
                                        });
                        }
                        else
                        {
                            // shapedata  - fill
                            shapeData.Add("fill",
                                new List<string[]>
                                        {
                                            new[]{"o", "detectmouseclick", "t"}
                                        });
                        }

                        // shape data - path
                        var path = new List<string[]>();
                        if (shape.Picture == null)
                        {
                            path.Add(new[] { "o", "extrusionok", "t" });
                        }
                        path.Add(new[] { "o", "connecttype", "none" });
                        shapeData.Add("path", path);
                        break;
                    case ShapeType.TextBox:
                        // text box properties
                        if (!shape.IsWrapText)
                        {
                            if (shape.IsFitShapeToText)
                            {
                                styleProperties.AppendFormat(";mso-wrap-style:{0}", "none");
                            }
                            else
                            {
                                styleProperties.AppendFormat(";mso-wrap-style:{0}", "tight");
                            }
                        }
                        properites.Add("style", styleProperties.ToString());

                        // For a text box, the drawing shape must be a TextBoxShape. If both its
                        // content and ResultContent are null, no textbox element is written.
                        content = ((TextBoxShape)drawingShape).Content;
                        if (content == null || content.Count == 0)
                        {
                            content = shape.ResultContent;
                        }
                        break;
                    default: // custom shape
                        properites.Add("style", styleProperties.ToString());
                        break;
                }
                // Picture frames get no fill or stroke attributes.
                if (shape.ShapeType != ShapeType.PictureFrame)
                {
                    // filled="f" is set when IsFill is on, or when a filled shape's fill colour is
                    // transparent, unless the fill has an image. The check below can turn it back
                    // to "t". With IsFill on, the drawing shape must be a FilledShape for the cast
                    // to succeed.
                    if (shape.IsFill ||
                        (drawingShape is FilledShape && RtfColor.IsTransparent(shape.FillColor)))
                    {
                        var fshape = (FilledShape)shape.DrawingShape;
                        if (fshape.Fill == null || fshape.Fill.Image == null)
                        {
                            properites.Add("filled", "f");
                        }
                    }
                    // White and transparent fills add no fillcolor, which leaves the VML default
                    // white.
                    if (shape.IsFilled &&
                        !RtfColor.IsWhite(shape.FillColor) && !RtfColor.IsTransparent(shape.FillColor))
                    {
                        if (properites.ContainsKey("filled"))
                        {
                            properites["filled"] = "t";
                        }
                        else
                        {
                            properites.Add("filled", "t");
                        }
                        properites.Add("fillcolor", ElbeLioDocument.GetColorName(shape.FillColor));
                    }
                    // A stroke is described when the line colour is visible and the width is
                    // positive, or is zero on a shape with IsLine set. Otherwise stroked="f" is
                    // set.
                    if (!RtfColor.IsTransparent(shape.LineColor) &&
                        ((shape.IsLine && shape.LineWidth == 0) || shape.LineWidth > 0))
                    {
                        // ContainsKey keeps Dictionary.Add from throwing when the freeform case
                        // has already set stroked.
                        if (!shape.IsLine && !RtfColor.IsBlack(shape.LineColor) && !properites.ContainsKey("stroked"))
                        {
                            properites.Add("stroked", "f");
                        }
                        if (!RtfColor.IsBlack(shape.LineColor))
                        {
                            properites.Add("strokecolor", ElbeLioDocument.GetColorName(shape.LineColor));
                        }
                        // LineWidth is in EMUs at 12700 per point, so 25400 becomes "2pt". 9525,
                        // which is 0.75pt, is left out as the VML default weight. 0 is written as
                        // "0".
                        if (shape.LineWidth == 0)
                        {
                            properites.Add("strokeweight", "0");
                        }
                        else if (shape.LineWidth != 9525)
                        {
                            properites.Add("strokeweight", string.Format("{0}pt", GetFloatText(shape.LineWidth / 12700f)));
                        }
                        string dashed = GetShapeLineDashed((ShapeDashedLineStyle)shape.LineDashing);
                        if (!string.IsNullOrEmpty(dashed))
                        {
                            shapeData.Add("stroke",
                                new List<string[]>
                                {
                            new[]{"", "dashstyle", dashed}
                                });
                        }
                    }
                    else
                    {
                        if (!properites.ContainsKey("stroked"))
                        {
                            properites.Add("stroked", "f");
                        }
                    }
                    // FillOpacity is 16.16 fixed point, with 65536 meaning fully opaque, so 32768
                    // becomes 0.5. This entry also stops the fill element further down from being
                    // written.
                    if (shape.IsFilled && shape.FillOpacity != 65536)
                    {
                        float fillOpacity = shape.FillOpacity / 65536F;
                        shapeData.Add("fill",
                            new List<string[]>
                            {
                                new[]{"", "opacity", GetFloatText(fillOpacity)}
                            });
                    }
                }

                writer.WriteStartElement(tag, _nsVml);
                // Without a name, the element id comes from shape.Id as at least four hex digits,
                // so 1025 becomes _x0000_s0401. With a name, the name becomes the id and the
                // derived value goes to spid.
                if (string.IsNullOrEmpty(id))
                {
                    writer.WriteAttributeString("id", string.Format("_x0000_s{0}", shape.Id.ToString("X4")));
                }
                else
                {
                    writer.WriteAttributeString("id", id);
                    writer.WriteAttributeString("spid", string.Format("_x0000_s{0}", shape.Id.ToString("X4")));
                }
                // Uses the same number as the shapetype id written above for text boxes and arcs.
                writer.WriteAttributeString("type",
                    string.Format("#_x0000_t{0}", (int)shape.ShapeType));

                foreach (var key in properites.Keys)
                {
                    writer.WriteAttributeString(key, properites[key]);
                }
                foreach (var key in shapeData.Keys)
                {
                    var data = shapeData[key];
                    // Empty lists, such as the path entry added for rectangles and ovals, produce
                    // no element.
                    if (data.Count > 0)
                    {
                        writer.WriteStartElement(key, _nsVml);
                        foreach (var attr in data)
                        {
                            // The first item picks the namespace: "r" for relationships, "o" for
                            // office, "" for none. Any other prefix is skipped.
                            switch (attr[0])
                            {
                                case "r":
                                    writer.WriteAttributeString(attr[0], attr[1], _nsOfficeRelationships, attr[2]);
                                    break;
                                case "o":
                                    writer.WriteAttributeString(attr[0], attr[1], _nsOffice, attr[2]);
                                    break;
                                case "":
                                    writer.WriteAttributeString(attr[1], attr[2]);
                                    break;
                            }
                        }
                        writer.WriteEndElement();
                    }
                }
                // A fill element built from the filled shape's own fill is written only when no
                // "fill" entry was written above, so the shape never gets two fill children. It is
                // only needed for an image or a non-solid fill type.
                if (shape.DrawingShape is FilledShape && ((FilledShape)shape.DrawingShape).IsFilled
                    && !shapeData.ContainsKey("fill"))
                {
                    C1Bitmap image = ((FilledShape)shape.DrawingShape).Fill.Image;
                    FillType fillType = ((FilledShape)shape.DrawingShape).Fill.FillType;
                    if (image != null || fillType != FillType.Solid)
                    {
                        writer.WriteStartElement("fill", _nsVml);
                        if (image != null)
                        {
                            var filePath = SaveImage(image, RtfPicture.GetBaseImageFormat(image));
                            // Same 1-based rule for the fill image.
                            var index = 1 + _relations[_domain].IndexOf(filePath);
                            writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", index));
                        }
                        if (fillType != FillType.Solid)
                        {
                            writer.WriteAttributeString("type", GetFillTypeText(fillType));
                        }
                        writer.WriteEndElement();
                    }
                }
                if (content != null)
                {
                    // Picture frames get a textbox only when there is content. Other shapes get
                    // one even when the content is empty, to carry the style and insets.
                    if (shape.ShapeType != ShapeType.PictureFrame || content.Count > 0)
                    {
                        writer.WriteStartElement("textbox", _nsVml);
                        switch (shape.TextFlow)
                        {
                            case RtfTextFlow.TopToBottom:
                                {
                                    if (shape.IsFitShapeToText)
                                    {
                                        writer.WriteAttributeString("style", "mso-fit-shape-to-text:t;layout-flow:vertical-ideographic");
                                    }
                                    else
                                    {
                                        writer.WriteAttributeString("style", "layout-flow:vertical-ideographic");
                                    }
                                    break;
                                }
                            case RtfTextFlow.BottomToTop:
                                {
                                    if (shape.IsFitShapeToText)
                                    {
                                        writer.WriteAttributeString("style", "mso-fit-shape-to-text:t;layout-flow:vertical;mso-layout-flow-alt:bottom-to-top");
                                    }
                                    else
                                    {
                                        writer.WriteAttributeString("style", "layout-flow:vertical;mso-layout-flow-alt:bottom-to-top");
                                    }
                                    break;
                                }
                            default:
                                {
                                    if (shape.IsFitShapeToText)
                                    {
                                        writer.WriteAttributeString("style", "mso-fit-shape-to-text:t");
                                    }
                                    break;
                                }
                        }
                        // content
                        bool isParagraphContent = content is RtfParagraphContent;

                        // text margins
                        var shapeTextBox = drawingShape as TextBoxShape;
                        if (shapeTextBox != null)
                        {
                            // Text margins are divided by 635 before formatting. Shapes that are
                            // not text boxes get zero insets.
                            writer.WriteAttributeString("inset", string.Format("{0},{1},{2},{3}",
                                PointToText(shapeTextBox.TextMarginLeft / 635), PointToText(shapeTextBox.TextMarginTop / 635),
                                PointToText(shapeTextBox.TextMarginRight / 635), PointToText(shapeTextBox.TextMarginBottom / 635)));
                        }
                        else
                        {
                            writer.WriteAttributeString("inset", string.Format("{0},{1},{2},{3}", 0, 0, 0, 0));
                        }

                        if (content.Count > 0)
                        {
                            writer.WriteStartElement("txbxContent", _nsMain);
                            WriteContent(writer, content, isParagraphContent);
                            writer.WriteEndElement();
                        }
                        
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
        }
    }
}
