/*
 * Writes one drawing canvas and its shapes into the body XML in one of two markups, chosen by the
 * document's ShapesWord2007Compatible flag. When the flag is off, the canvas becomes a run holding
 * an mc:AlternateContent choice with an anchored DrawingML wordprocessing canvas. When it is on,
 * it becomes a w:pict with a VML group and a picture-frame shapetype. Both paths number the
 * canvas's shapes upward from the canvas Id and pass each shape to WriteShape, which writes inside
 * the element left open here. Every element opened is closed before returning, so the caller's
 * writer depth is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using C1.ElbeLio.Objects;

internal partial class DocxBodyWriter
{
    /// <summary>
    /// Renders the canvas at the writer's current position and returns with the writer back at the
    /// depth it started at; canvas must not be null, and canvas.Shapes is enumerated once per call.
    /// </summary>
    private void WriteCanvas(XmlWriter writer, RtfDrawingCanvas canvas)
    {
        // Width and height are scaled by 20 and rounded to whole numbers, and only the VML
        // coordsize uses them; for example, Width 100.4 gives 2008.
        int num3 = (int) Math.Round((double) (canvas.Width * 20f));
        int num4 = (int) Math.Round((double) (canvas.Height * 20f));
        // The DrawingML path runs when the Word 2007 compatibility flag is off; the else branch
        // writes VML instead.
        if (!this.document.ShapesWord2007Compatible)
        {
            // A canvas with no ParagraphOwner is not yet inside a paragraph, so this path opens
            // its own w:p and must close it at the end; flag carries that choice to the final
            // close.
            bool flag = canvas.ParagraphOwner != null;
            if (!flag)
            {
                writer.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                // The wrapper paragraph takes its properties from a new RtfParagraph built on the
                // canvas Owner, so it has that paragraph's default formatting rather than a
                // neighbour's.
                RtfParagraph rtfParagraph = new RtfParagraph(canvas.Owner);
                this.WriteParagraphProperties(writer, rtfParagraph, (RtfParagraph) null, true, false);
            }
            writer.WriteStartElement("r", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteStartElement("rPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteElementString("noProof", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", string.Empty);
            writer.WriteEndElement();
            // The anchor sits inside an mc:Choice that requires the wpc namespace, so a consumer
            // that does not accept that requirement skips this content.
            writer.WriteStartElement("AlternateContent", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            writer.WriteStartElement("Choice", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            writer.WriteAttributeString("Requires", "wpc");
            writer.WriteStartElement("drawing", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteStartElement("anchor", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            // Wrap distances and relativeHeight are fixed values, while the four flags after them
            // come from the canvas as "1" or "0".
            writer.WriteAttributeString("distT", "0");
            writer.WriteAttributeString("distB", "0");
            writer.WriteAttributeString("distL", "114300");
            writer.WriteAttributeString("distR", "114300");
            writer.WriteAttributeString("simplePos", "0");
            writer.WriteAttributeString("relativeHeight", "251660288");
            writer.WriteAttributeString("behindDoc", canvas.IsBehindDocument ? "1" : "0");
            // IsLocked is read through the RtfField view of the canvas.
            writer.WriteAttributeString("locked", ((RtfField) canvas).IsLocked ? "1" : "0");
            writer.WriteAttributeString("layoutInCell", canvas.LayoutInCell ? "1" : "0");
            writer.WriteAttributeString("allowOverlap", canvas.AllowOverlap ? "1" : "0");
            writer.WriteStartElement("simplePos", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            writer.WriteAttributeString("x", "0");
            writer.WriteAttributeString("y", "0");
            writer.WriteEndElement();
            // The horizontal offset starts from HorizontalPosition and, only for a Margin
            // relation, also adds canvas.Left; Page and Column use the position alone.
            float num7 = canvas.HorizontalPosition;
            writer.WriteStartElement("positionH", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            switch (canvas.HorizontalPositionRelation)
            {
                case RtfCanvasRelationEnum.Margin:
                    writer.WriteAttributeString("relativeFrom", "margin");
                    num7 += canvas.Left;
                    break;
                case RtfCanvasRelationEnum.Page:
                    writer.WriteAttributeString("relativeFrom", "page");
                    break;
                // Column and any unlisted relation both map to "character", so posOffset is always
                // preceded by a valid relativeFrom.
                case RtfCanvasRelationEnum.Column:
                default:
                    writer.WriteAttributeString("relativeFrom", "character");
                    break;
            }
            writer.WriteStartElement("posOffset", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            // The offset is scaled by 630 and passed through ToTwips, which returns text; for
            // Margin with HorizontalPosition 10 and Left 5, num7 is 15, so ToTwips receives 9450.
            writer.WriteValue(this.ToTwips(630f * num7));
            writer.WriteEndElement();
            writer.WriteEndElement();
            // Vertical positioning mirrors the horizontal one: Margin adds canvas.Top, and Column
            // or any other value maps to "line".
            float num8 = canvas.VerticalPosition;
            writer.WriteStartElement("positionV", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            switch (canvas.VerticalPositionRelation)
            {
                case RtfCanvasRelationEnum.Margin:
                    writer.WriteAttributeString("relativeFrom", "margin");
                    num8 += canvas.Top;
                    break;
                case RtfCanvasRelationEnum.Page:
                    writer.WriteAttributeString("relativeFrom", "page");
                    break;
                case RtfCanvasRelationEnum.Column:
                default:
                    writer.WriteAttributeString("relativeFrom", "line");
                    break;
            }
            writer.WriteStartElement("posOffset", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            writer.WriteValue(this.ToTwips(630f * num8));
            writer.WriteEndElement();
            writer.WriteEndElement();
            // The extent uses the same scale-by-630-then-ToTwips rule as the offsets, so size and
            // position are written in the same units.
            writer.WriteStartElement("extent", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            writer.WriteAttributeString("cx", this.ToTwips(630f * canvas.Width));
            writer.WriteAttributeString("cy", this.ToTwips(630f * canvas.Height));
            writer.WriteEndElement();
            writer.WriteStartElement("effectExtent", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            writer.WriteAttributeString("l", "0");
            writer.WriteAttributeString("t", "0");
            writer.WriteAttributeString("r", "0");
            writer.WriteAttributeString("b", "0");
            writer.WriteEndElement();
            writer.WriteStartElement("wrapNone", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            writer.WriteEndElement();
            writer.WriteStartElement("docPr", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            // The canvas takes Id as its docPr id, and the shapes below are numbered from Id + 1,
            // so within one canvas no shape reuses the canvas id; the name is always "Canvas 2".
            writer.WriteAttributeString("id", canvas.Id.ToString());
            writer.WriteAttributeString("name", "Canvas 2");
            writer.WriteEndElement();
            writer.WriteStartElement("cNvGraphicFramePr", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            writer.WriteStartElement("graphicFrameLocks", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            // The "a" prefix is declared explicitly on this element and again on graphic, so child
            // elements in the DrawingML main namespace serialize with that prefix.
            writer.WriteAttributeString("xmlns", "a", null, "http://schemas.openxmlformats.org/drawingml/2006/main");
            writer.WriteAttributeString("noChangeAspect", "1");
            writer.WriteAttributeString("noMove", "1");
            writer.WriteAttributeString("noResize", "1");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("graphic", "http://schemas.openxmlformats.org/drawingml/2006/main");
            writer.WriteAttributeString("xmlns", "a", null, "http://schemas.openxmlformats.org/drawingml/2006/main");
            writer.WriteStartElement("graphicData", "http://schemas.openxmlformats.org/drawingml/2006/main");
            // The graphicData uri selects the wordprocessing canvas content type, and the wpc
            // element opened next holds the background, the outline and every shape.
            writer.WriteAttributeString("uri", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            writer.WriteStartElement("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            // The canvas background and outline are both written as noFill, so only the shapes are
            // drawn.
            writer.WriteStartElement("bg", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            writer.WriteStartElement("noFill", "http://schemas.openxmlformats.org/drawingml/2006/main");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("whole", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            writer.WriteStartElement("ln", "http://schemas.openxmlformats.org/drawingml/2006/main");
            writer.WriteStartElement("noFill", "http://schemas.openxmlformats.org/drawingml/2006/main");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            // Seeds the shared ShapeIdCounts dictionary with a NotPrimitive entry of 1 when none
            // exists; an existing count is left as it is.
            if (!this.ShapeIdCounts.ContainsKey(ShapeKind.NotPrimitive))
                this.ShapeIdCounts.Add(ShapeKind.NotPrimitive, 1);
            // Each shape's ShapeId is set before WriteShape runs, so WriteShape sees the new id;
            // for example, canvas Id 7 with shapes of kinds A, B, A gives ids 8, 9 and 10. Earlier
            // ShapeId values are overwritten.
            int num11 = canvas.Id;
            List<ShapeKind> kindList = new List<ShapeKind>();
            foreach (RtfShape shape in canvas.Shapes)
            {
                shape.ShapeId = ++num11;
                // The third WriteShape argument is true only for the first shape of each ShapeType
                // in this canvas; with kinds A, B, A the flags are true, true, false, and kindList
                // is local, so the count restarts for every canvas.
                bool flag1 = !kindList.Contains(shape.ShapeType);
                this.WriteShape(writer, shape, flag1);
                if (flag1)
                    kindList.Add(shape.ShapeType);
            }
            // These three closes end wpc, graphicData and graphic, in that order, so the
            // size-relative elements that follow land directly under the anchor.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            // Relative width and height are both 0 percent from the page.
            writer.WriteStartElement("sizeRelH", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            writer.WriteAttributeString("relativeFrom", "page");
            writer.WriteStartElement("pctWidth", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            writer.WriteValue(0);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("sizeRelV", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            writer.WriteAttributeString("relativeFrom", "page");
            writer.WriteStartElement("pctHeight", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            writer.WriteValue(0);
            writer.WriteEndElement();
            writer.WriteEndElement();
            // These five closes end anchor, drawing, Choice, AlternateContent and the run.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            // The wrapper paragraph is closed only when this method opened it, which keeps the
            // caller's open element intact when the canvas is already inside a paragraph.
            if (!flag)
            {
                writer.WriteEndElement();
                return;
            }
        }
        else
        {
            // The VML path never checks ParagraphOwner and never writes a paragraph wrapper; it
            // emits only the w:pict element at the current position.
            writer.WriteStartElement("pict", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            string str1;
            // Column, Margin and Page map to their lower-case names; any other value yields an
            // empty string, and the matching mso-position key is then left out of the style.
            switch (canvas.HorizontalPositionRelation)
            {
                case RtfCanvasRelationEnum.Column:
                    str1 = "column";
                    break;
                case RtfCanvasRelationEnum.Margin:
                    str1 = "margin";
                    break;
                case RtfCanvasRelationEnum.Page:
                    str1 = "page";
                    break;
                default:
                    str1 = string.Empty;
                    break;
            }
            string str2;
            switch (canvas.VerticalPositionRelation)
            {
                case RtfCanvasRelationEnum.Column:
                    str2 = "column";
                    break;
                case RtfCanvasRelationEnum.Margin:
                    str2 = "margin";
                    break;
                case RtfCanvasRelationEnum.Page:
                    str2 = "page";
                    break;
                default:
                    str2 = string.Empty;
                    break;
            }
            float f1 = canvas.HorizontalPosition;
            float f2 = canvas.VerticalPosition;
            StringBuilder stringBuilder = new StringBuilder();
            // The style string always has position, margins, size and z-index; for Left 10 and
            // HorizontalPosition 5, margin-left is FormatPointsWithUnit(15), and Left and Top are
            // added whatever the relation, unlike in the DrawingML path.
            stringBuilder.AppendFormat("position:{0};", (object) "absolute");
            stringBuilder.AppendFormat("margin-left:{0};", (object) this.FormatPointsWithUnit(canvas.Left + f1));
            stringBuilder.AppendFormat("margin-top:{0};", (object) this.FormatPointsWithUnit(canvas.Top + f2));
            stringBuilder.AppendFormat("width:{0};", (object) this.FormatPointsWithUnit(canvas.Width));
            stringBuilder.AppendFormat("height:{0};", (object) this.FormatPointsWithUnit(canvas.Height));
            // z-index is written without a trailing semicolon, and each optional part begins with
            // its own ";", so the separators never double or dangle.
            stringBuilder.AppendFormat("z-index:{0}", (object) (int) canvas.ZIndex);
            if (str1 != string.Empty)
                stringBuilder.AppendFormat(";mso-position-horizontal-relative:{0}", (object) str1);
            if (str2 != string.Empty)
                stringBuilder.AppendFormat(";mso-position-vertical-relative:{0}", (object) str2);
            writer.WriteStartElement("group", "urn:schemas-microsoft-com:vml");
            // The group id is the canvas Id as four hex digits after a fixed prefix; for example,
            // Id 26 gives "_x0000_s001A".
            writer.WriteAttributeString("id", "_x0000_s" + canvas.Id.ToString("X4"));
            writer.WriteAttributeString("editas", "canvas");
            writer.WriteAttributeString("style", stringBuilder.ToString());
            // The coordsize is the width and height scaled by 20 and rounded, so the group's
            // coordinate space follows the canvas size.
            writer.WriteAttributeString("coordsize", string.Format("{0},{1}", (object) num3, (object) num4));
            writer.WriteStartElement("lock", "urn:schemas-microsoft-com:office:office");
            writer.WriteAttributeString("v", "ext", "urn:schemas-microsoft-com:vml", "edit");
            writer.WriteAttributeString("rotation", "t");
            writer.WriteAttributeString("aspectratio", "t");
            writer.WriteAttributeString("position", "t");
            writer.WriteEndElement();
            // A picture-frame shapetype is written inside the group with a 21600 by 21600
            // coordinate space; its id and o:spt both use the integer value of
            // ShapeKind.PictureFrame.
            int coordWidth = 21600;
            int coordHeight = 21600;
            ShapeKind frameKind = ShapeKind.PictureFrame;
            writer.WriteStartElement("shapetype", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("id", "_x0000_t" + ((int) frameKind).ToString());
            writer.WriteAttributeString("coordsize", coordWidth.ToString() + "," + (object) coordHeight);
            writer.WriteAttributeString("o", "spt", "urn:schemas-microsoft-com:office:office", ((int) frameKind).ToString());
            writer.WriteAttributeString("o", "preferrelative", "urn:schemas-microsoft-com:office:office", "t");
            // The path refers to formula results @4, @5, @9 and @11, so the f elements below must
            // stay in this order: @n is the n-th f element, counting from zero.
            writer.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
            writer.WriteAttributeString("filled", "f");
            writer.WriteAttributeString("stroked", "f");
            writer.WriteStartElement("stroke", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("joinstyle", "miter");
            writer.WriteEndElement();
            writer.WriteStartElement("formulas", "urn:schemas-microsoft-com:vml");
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0");
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", "sum @0 1 0");
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", "sum 0 0 @1");
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", "prod @2 1 2");
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            // Four formulas embed coordWidth or coordHeight, so changing those two values keeps
            // the formulas and the coordsize consistent with each other.
            writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelWidth", (object) coordWidth));
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelHeight", (object) coordHeight));
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", "sum @0 0 1");
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", "prod @6 1 2");
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelWidth", (object) coordWidth));
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", string.Format("sum @8 {0} 0", (object) coordWidth));
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelHeight", (object) coordHeight));
            writer.WriteEndElement();
            writer.WriteStartElement("f", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("eqn", string.Format("sum @10 {0} 0", (object) coordHeight));
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("path", "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("o", "extrusionok", "urn:schemas-microsoft-com:office:office", "f");
            writer.WriteAttributeString("gradientshapeok", "t");
            writer.WriteAttributeString("o", "connecttype", "urn:schemas-microsoft-com:office:office", "rect");
            writer.WriteEndElement();
            writer.WriteStartElement("lock", "urn:schemas-microsoft-com:office:office");
            writer.WriteAttributeString("v", "ext", "urn:schemas-microsoft-com:vml", "edit");
            writer.WriteAttributeString("aspectratio", "t");
            writer.WriteEndElement();
            writer.WriteEndElement();
            // Shapes are numbered and flagged in the same way as on the DrawingML path, but
            // ShapeIdCounts is not seeded here; WriteShape writes each shape inside the open
            // group.
            int num9 = canvas.Id;
            List<ShapeKind> kindList = new List<ShapeKind>();
            foreach (RtfShape rtfShape in canvas.Shapes)
            {
                rtfShape.ShapeId = ++num9;
                bool flag = !kindList.Contains(rtfShape.ShapeType);
                this.WriteShape(writer, rtfShape, flag);
                if (flag)
                    kindList.Add(rtfShape.ShapeType);
            }
            // Closes the group and then the w:pict, returning the writer to the depth it had on
            // entry.
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
