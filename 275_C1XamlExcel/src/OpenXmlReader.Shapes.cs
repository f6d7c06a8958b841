#if WINRT
using Windows.UI;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
#else
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
#endif
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using C1.C1Zip;

namespace C1.Xaml.Excel
{
    internal partial class OpenXmlReader
    {
        private async Task ReadShapes(
            XmlReader reader, XLSheet sheet, string drawingName)
        {
            XLShape shape = null;
            int fromRow = -1, fromCol = -1, fromRowOff = 0, fromColOff = 0,
                toRow = -1, toCol = -1, toRowOff = 0, toColOff = 0;
            bool blipFill = false;
            double left, top, right, bottom;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "xdr:oneCellAnchor":
                            XlsxAssert(reader.Depth >= 1);
                            break;
                        case "xdr:twoCellAnchor":
                            XlsxAssert(reader.Depth >= 1);
                            while (reader.MoveToNextAttribute()) { switch (reader.Name) { case "editAs": break; default: XmlFormat(reader); break; } } break;
                        case "xdr:graphicFrame":
                            XlsxAssert(reader.Depth >= 1);
                            while (reader.MoveToNextAttribute()) { switch (reader.Name) { case "macro": break; default: XmlFormat(reader); break; } } break;
                        case "xdr:from":
                            XlsxAssert(reader.Depth >= 2);
                            fromCol = ToInteger(ReadValue(reader, "xdr:col"));
                            fromColOff = (int)Math.Round(ToInteger(ReadValue(reader, "xdr:colOff")) / (double)635);
                            fromRow = ToInteger(ReadValue(reader, "xdr:row"));
                            fromRowOff = (int)Math.Round(ToInteger(ReadValue(reader, "xdr:rowOff")) / (double)635);
                            break;
                        case "xdr:to":
                            XlsxAssert(reader.Depth >= 2);
                            toCol = ToInteger(ReadValue(reader, "xdr:col"));
                            toColOff = (int)Math.Round(ToInteger(ReadValue(reader, "xdr:colOff")) / (double)635);
                            toRow = ToInteger(ReadValue(reader, "xdr:row"));
                            toRowOff = (int)Math.Round(ToInteger(ReadValue(reader, "xdr:rowOff")) / (double)635);
                            break;
                        case "xdr:ext":
                            XlsxAssert(reader.Depth >= 2);
                            toCol = fromCol;
                            toRow = fromRow;
                            while (reader.MoveToNextAttribute())
                            {
                                string attrName = reader.Name;
                                switch (attrName)
                                {
                                    case "cx":
                                        toColOff = (int)Math.Round(ToInteger(reader.Value) / (double)635);
                                        break;
                                    case "cy":
                                        toRowOff = (int)Math.Round(ToInteger(reader.Value) / (double)635);
                                        break;
                                    default:
                                        XmlFormat(reader);
                                        break;
                                }
                            }
                            break;
                        case "xdr:pic":
                            XlsxAssert(reader.Depth >= 2);
                            shape = new XLPictureShape(sheet, null);
                            shape._col = fromCol;
                            shape._row = fromRow;
                            left = fromColOff; top = fromRowOff;
                            shape.StartPoint = new Point(left, top);
                            right = sheet.GetColumnWidth(toCol) - sheet.GetColumnWidth(fromCol);
                            bottom = sheet.GetRowHeight(toRow) - sheet.GetRowHeight(fromRow);
                            right += toColOff;
                            bottom += toRowOff;
                            shape.EndPoint = new Point(right, bottom);
                            break;
                        case "xdr:nvPicPr":
                            XlsxAssert(reader.Depth >= 3 && shape is XLPictureShape);
                            break;
                        case "xdr:cNvPr":
                            XlsxAssert(reader.Depth >= 4);
                            if (shape != null)
                            {
                                while (reader.MoveToNextAttribute()) { switch (reader.Name) { case "id": shape._id = ToInteger(reader.Value); break; case "name": shape.Name = reader.Value; break; default: XmlFormat(reader); break; } }
                            }
                            break;
                        case "a:hlinkClick":
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "r:id":
                                        // assume that another attribute is tooltip.
                                        if (shape != null && _relationships.ContainsKey(drawingName)
                                            && reader.Value.Length >= 3)
                                        {
                                            Dictionary<int, string> dict = _relationships[drawingName];
                                            var rid = ToInteger(reader.Value.Substring(3));
                                            shape.Hyperlink = dict[rid];
                                        }
                                        break;
                                    case "tooltip":
                                        break;
                                }
                            }
                            break;
                        case "a:blip":
                            if (shape is XLPictureShape)
                            {
                                blipFill = true;

                                XlsxAssert(reader.Depth >= 4);
                                while (reader.MoveToNextAttribute())
                                {
                                    string attrName = reader.Name;
                                    switch (attrName)
                                    {
                                        case "r:embed":
                                            Dictionary<int, string> mediaDict = _relationships[drawingName];
                                            var mediaID = ToInteger(reader.Value.Substring(3));
                                            var imgName = mediaDict[mediaID];
                                            if (imgName.StartsWith("..")) imgName = "xl" + imgName.Substring(2);
                                            if (_images.ContainsKey(imgName))
                                            {
                                                ((XLPictureShape)shape)._img = _images[imgName];
                                            }
                                            else
                                            {
                                                C1ZipEntry file = _zipFile.Entries[imgName];
                                                XlsxAssert(file != null);
                                                using (var imageSource = file.OpenReader())
                                                {
                                                    try
                                                    {
                                                        var img = await ImageFromStream(imageSource);
                                                        _images.Add(imgName, img);
                                                        ((XLPictureShape)shape)._img = img;
                                                    }
                                                    catch { }
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            break;
                        case "a:clrChange":
                            XlsxAssert(blipFill && reader.Depth == 5);
                            break;
                        case "a:clrFrom":
                            XlsxAssert(blipFill && reader.Depth == 6);
                            if (!(shape is XLPictureShape))
                                break;
                            ((XLPictureShape)shape).Transparent = ReadDrawingColor(reader);
                            break;
                        case "a:clrTo":
                            XlsxAssert(blipFill && reader.Depth == 6);
                            if (!(shape is XLPictureShape))
                                break;
                            ((XLPictureShape)shape).Transparent = ReadDrawingColor(reader);
                            break;
                        case "a:lum":
                            XlsxAssert(blipFill && reader.Depth == 5);
                            if (!(shape is XLPictureShape))
                                break;
                            while (reader.MoveToNextAttribute())
                            {
                                string attrName = reader.Name;
                                switch (attrName)
                                {
                                    case "bright":
                                        var bright = ToInteger(reader.Value) / 1000f;
                                        ((XLPictureShape)shape).BrightnessInPercents = Math.Max(-100f, Math.Min(bright, 100f));
                                        break;
                                    case "contrast":
                                        var contrast = ToInteger(reader.Value) / 1000f;
                                        ((XLPictureShape)shape).ContrastInPercents = Math.Max(-100f, Math.Min(contrast, 100f));
                                        break;
                                }
                            }
                            break;
                        case "a:grayscl":
                            XlsxAssert(blipFill && reader.Depth == 5);
                            if (!(shape is XLPictureShape))
                                break;
                            ((XLPictureShape)shape).ViewType = XLPictureViewType.GrayScale;
                            break;
                        case "a:biLevel":
                            XlsxAssert(blipFill && reader.Depth == 5);
                            int threshold = 0;
                            while (reader.MoveToNextAttribute())
                            {
                                string attrName = reader.Name;
                                switch (attrName)
                                {
                                    case "thresh":
                                        threshold = ToInteger(reader.Value);
                                        break;
                                }
                            }
                            if (shape != null && threshold > 30000 &&
                                ((XLPictureShape)shape).ViewType == XLPictureViewType.GrayScale)
                                ((XLPictureShape)shape).ViewType = XLPictureViewType.BlackAndWhite;
                            break;
                        case "a:xfrm":
                            if (shape == null)
                                break;
                            while (reader.MoveToNextAttribute()) { switch (reader.Name) { case "rot": shape.Rotation = (float)(ToDouble(reader.Value) / (double)60000); break; } }
                            break;
                        case "a:ln":
                            if (shape == null)
                                break;
                            while (reader.MoveToNextAttribute()) { switch (reader.Name) { case "cap": case "algn": break; case "w": shape.LineWidth = (float)(ToDouble(reader.Value) / (double)635); break; case "cmpd": shape.LineStyle = GetShapeLineStyle(reader.Value); break; } }
                            break;
                        case "a:solidFill":
                            if (shape == null)
                                break;
                            shape.LineColor = ReadDrawingColor(reader);
                            break;
                        case "a:prstDash":
                            if (shape == null)
                                break;
                            while (reader.MoveToNextAttribute()) { switch (reader.Name) { case "val": shape.DashedLineStyle = GetShapeDashedLineStyle(reader.Value); break; } }
                            break;
                        case "a:srcRect":
                            if (shape == null)
                                break;
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "l":
                                        ((XLPictureShape)shape)._leftClip = ToInteger(reader.Value) / (float)100000;
                                        break;
                                    case "t":
                                        ((XLPictureShape)shape)._topClip = ToInteger(reader.Value) / (float)100000;
                                        break;
                                    case "r":
                                        ((XLPictureShape)shape)._rightClip = ToInteger(reader.Value) / (float)100000;
                                        break;
                                    case "b":
                                        ((XLPictureShape)shape)._bottomClip = ToInteger(reader.Value) / (float)100000;
                                        break;
                                }
                            }
                            break;
                        case "a:ext":
                            int cx = 0, cy = 0;
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "cx":
                                        cx = (int)Math.Round(ToInteger(reader.Value) / (double)635);
                                        break;
                                    case "cy":
                                        cy = (int)Math.Round(ToInteger(reader.Value) / (double)635);
                                        break;
                                }
                            }

                            if (shape == null || cx <= 0 || cy <= 0)
                                break;
                            var point = shape.EndPoint;
                            if (point.X <= 0 || point.Y <= 0)
                                break;
                            var newEndPoint = new Point(shape.StartPoint.X + cx, shape.StartPoint.Y + cy);
                            if (shape.EndPoint == newEndPoint)
                                break;
                            if (shape.EndPoint.X > shape.StartPoint.X)
                                break;
                            shape.EndPoint = newEndPoint;
                            break;
                        case "xdr:wsDr":
                            break;
                        case "xdr:cNvPicPr":
                            break;
                        case "a:picLocks":
                            break;
                        case "xdr:blipFill":
                            break;
                        case "a:stretch":
                            break;
                        case "a:fillRect":
                            break;
                        case "xdr:spPr":
                            break;
                        case "a:miter":
                            break;
                        case "a:headEnd":
                            break;
                        case "a:tailEnd":
                            break;
                        case "a:off":
                            break;
                        case "a:prstGeom":
                            break;
                        case "a:avLst":
                            break;
                        case "a:noFill":
                            break;
                        case "xdr:clientData":
                            break;
                        default:
                            XmlFormat(reader);
                            while (reader.MoveToNextAttribute())
                                XmlFormat(reader);
                            break;
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    switch (reader.Name)
                    {
                        case "xdr:oneCellAnchor":
                        case "xdr:twoCellAnchor":
                            XlsxAssert(reader.Depth >= 1);
                            if (shape is XLPictureShape)
                                sheet.Shapes.Add(shape);
                            shape = null;
                            break;
                        case "blip":
                            blipFill = false;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
