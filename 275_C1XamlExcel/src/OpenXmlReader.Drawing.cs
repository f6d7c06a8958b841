/*
 * Reads one sheet's VML drawing part and turns each v:shape element into a picture shape, a header
 * or footer picture, or the geometry of a cell comment's text box. ReadDrawing walks the XML with
 * a forward-only reader and collects one shape's attributes and child elements into the current
 * shape and some local variables. It acts on them only when the shape's end tag arrives. Pictures
 * are found through the drawing's relationship ids, read from the zip package and decoded by
 * ImageFromStream into WriteableBitmaps. The decoded bitmaps are cached in _images by entry name,
 * so several shapes that point to one image share a single bitmap.
 */
using System;
using System.IO;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.Graphics.Imaging;
using Windows.UI;
using Windows.UI.Xaml.Media.Imaging;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Storage;
using System.Xml;
using C1.C1Zip;

namespace C1.Xaml.Excel
{
    #region OpenXml reader class.

    internal partial class OpenXmlReader
    {
        #region Drawing

        /// <summary>
        /// The do/while handles the node the reader is already on before it calls Read, so the
        /// caller must position the reader on the drawing's first node. The geometry, visibility
        /// and ClientData values below are declared once per call, not once per shape, so a shape
        /// keeps any value that an earlier shape set and that it does not set again itself.
        /// </summary>
        private async Task ReadDrawing(XmlReader reader, string drawingName, XLSheet sheet)
        {
            int vmlRow = 0;
            int vmlColumn = 0;
            int vmlWidth = 0;
            int vmlHeight = 0;
            int offX = 0;
            int offY = 0;
            bool visible = true;
            XLShape shape = null;
            string objType = string.Empty;
            var shapeType = ShapeType.None;//store shape type for ctrl property(from shapetype element : stroked, filled, ...) 

            // Any exception stops the loop and is dropped by the empty catch at the end, so
            // shapes, header and footer pictures and comment boxes already handled stay on the
            // sheet.
            try
            {
                do
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.Name)
                            {
                                case "o:shapelayout":
                                    XlsxAssert(reader.Depth == 1);
                                    break;
                                case "o:idmap":
                                    break;
                                case "v:shapetype":
                                    break;
                                case "v:formulas":
                                    break;
                                case "v:f":
                                    break;
                                case "v:path":
                                    break;
                                case "o:lock":
                                    break;

                                case "v:stroke":
                                    // A v:stroke outside a v:shape is ignored, because shape is
                                    // null before the first shape and again after each shape's end
                                    // tag.
                                    if (shape != null)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (reader.Name)
                                            {
                                                case "linestyle":
                                                    shape.LineStyle = GetShapeLineStyle(reader.Value);
                                                    break;
                                                default:
                                                    XmlFormat(reader);
                                                    break;
                                            }
                                        }
                                    }
                                    break;
                                case "v:shape":
                                    XlsxAssert(reader.Depth == 1);
                                    // Every v:shape starts as a picture shape with no bitmap, so
                                    // later steps can cast shape to XLPictureShape while one is
                                    // open.
                                    shape = new XLPictureShape(sheet, (WriteableBitmap)null);
                                    while (reader.MoveToNextAttribute())
                                    {
                                        // attrType holds at most the first two characters of the
                                        // value, so an id such as "LH1" gives "LH", and a
                                        // one-character value is used whole.
                                        string attrType = reader.Value.Length >= 2 ? reader.Value.Substring(0, 2) : reader.Value;
                                        switch (reader.Name)
                                        {
                                            case "id":
                                                switch (attrType)
                                                {
                                                    // These two-letter prefixes name the left, centre
                                                    // and right header and footer pictures, and the
                                                    // v:shape end tag reads them back from Name.
                                                    case "LH":
                                                    case "CH":
                                                    case "RH":
                                                    case "LF":
                                                    case "CF":
                                                    case "RF":
                                                        shape.Name = reader.Value;
                                                        break;
                                                    default:
                                                        if (reader.Value.StartsWith("_x0000_s"))
                                                        {
                                                            // The numeric tail after the eight-character prefix
                                                            // is shifted down and clamped at zero:
                                                            // "_x0000_s1025" gives 1025 - 1024 = 1, while
                                                            // "_x0000_s1000" gives 0.
                                                            shape._id = Math.Max(0, ToInteger(reader.Value.Substring(8)) - 1024);
                                                        }
                                                        else
                                                            shape.Name = reader.Value;
                                                        break;
                                                }
                                                break;
                                            case "o:spid":
                                                // o:spid uses the same conversion, so whichever of
                                                // id and o:spid comes later on the element sets the
                                                // final Id.
                                                if (reader.Value.StartsWith("_x0000_s"))
                                                    shape._id = Math.Max(0, ToInteger(reader.Value.Substring(8)) - 1024);
                                                break;
                                            case "type":
                                                switch (reader.Value)
                                                {
                                                    case "#_x0000_t75":
                                                        // For this type the shape is replaced by a fresh
                                                        // picture shape, and only Name and Id carry over.
                                                        // Any other property that earlier attributes on the
                                                        // same element set stays on the object that is
                                                        // thrown away.
                                                        XLPictureShape xlPicture = new XLPictureShape(sheet, (WriteableBitmap)null);
                                                        shapeType = ShapeType.PictureFrame;
                                                        xlPicture.Name = shape.Name;
                                                        xlPicture._id = shape.Id;
                                                        shape = xlPicture;
                                                        break;
                                                    case "#_x0000_t202"://textbox
                                                        shapeType = ShapeType.TextBox;
                                                        break;
                                                }
                                                break;
                                            case "style":
                                                // The style value is a CSS-like list. For example,
                                                // "position:absolute;margin-left:10;width:100" keeps
                                                // margin-left and width and skips position.
                                                var attributes = reader.Value.Split(';');
                                                foreach (var attribute in attributes)
                                                {
                                                    // Newlines and spaces are trimmed first, because the
                                                    // style text may wrap across lines. An empty
                                                    // trailing item after the last ';' falls to the
                                                    // default case.
                                                    string[] pair = attribute.Trim(new char[] { ' ', '\n', '\r' }).Split(':');
                                                    XlsxAssert(pair.Length == 2);
                                                    switch (pair[0])
                                                    {
                                                        case "position":
                                                            continue;
                                                        case "margin-left":
                                                            offX = GetVmlValue(pair[1]);
                                                            break;
                                                        case "margin-top":
                                                            offY = GetVmlValue(pair[1]);
                                                            break;
                                                        case "width":
                                                            vmlWidth = GetVmlValue(pair[1]);
                                                            break;
                                                        case "height":
                                                            vmlHeight = GetVmlValue(pair[1]);
                                                            break;
                                                        case "z-index":
                                                            continue;
                                                        case "visibility":
                                                            visible = !pair[1].Equals("hidden");
                                                            break;
                                                        default:
                                                            continue;
                                                    }
                                                }
                                                // Style geometry is placed against row and column
                                                // zero. Start is the margins and end is start plus
                                                // size: offX 10 with width 100 gives X from 10 to
                                                // 110. An x:Anchor that follows inside the same
                                                // shape overwrites all four values.
                                                shape._col = 0;
                                                shape._row = 0;
                                                var x1 = offX;
                                                var y1 = offY;
                                                shape.StartPoint = new Point(x1, y1);
                                                x1 += vmlWidth;
                                                y1 += vmlHeight;
                                                shape.EndPoint = new Point(x1, y1);
                                                break;

                                            case "fillcolor":
                                                shape.FillColor = XLStyle.GetColorFromText(reader.Value);
                                                break;

                                            // The attribute's value is not read: stroked gives a
                                            // simple black line of width 20. The strokecolor,
                                            // strokeweight and v:stroke attributes can then change
                                            // it, and the end tag resets the width by line style.
                                            case "stroked":
                                                shape.LineStyle = XLShapeLineStyleEnum.Simple;
                                                shape.LineColor = Color.FromArgb(255, 0, 0, 0);
                                                shape.LineWidth = 20;
                                                break;
                                            case "strokecolor":
                                                shape.LineColor = XLStyle.GetColorFromText(reader.Value);
                                                break;
                                            case "strokeweight":
                                                // Only the text before the first 'p' is converted,
                                                // so "2pt" becomes 2 and the width becomes 40.
                                                shape.LineWidth = 20f * ToInteger(reader.Value.Split(new char[] { 'p' })[0]);
                                                break;
                                            case "filled":
                                                break;
                                            case "o:insetmode":
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    break;

                                case "v:fill":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "color2":                             // for gradient 
                                                // This uses the fill colour that the v:shape
                                                // fillcolor attribute has already set, so it depends
                                                // on v:fill coming after that element.
                                                var backgroud = shape.FillColor;
                                                if (backgroud.Equals(Color.FromArgb(255, 0, 0, 0)))    // if default no value, set fore color value = back color value.
                                                    shape.FillColor = XLStyle.GetColorFromText(reader.Value);
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    break;

                                case "v:imagedata":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "o:relid":
                                                {
                                                    // The relationship map for this drawing part gives
                                                    // part names by numeric id.
                                                    var namesById = _relationships[drawingName];
                                                    // The first three characters are dropped: "rId2"
                                                    // becomes 2, which is then looked up in the
                                                    // drawing's relationships.
                                                    int id = ToInteger(reader.Value.Substring(3));
                                                    string name = namesById[id];
                                                    // A relative target such as "../media/image1.png"
                                                    // becomes "xl/media/image1.png", which matches the
                                                    // entry name in the package.
                                                    if (name.StartsWith(".."))
                                                        name = "xl" + name.Substring(2);            // drawing##.xml relationship name start with ".."(excel 10?).

                                                    // A hit reuses the bitmap decoded for an earlier
                                                    // shape, so several shapes can share one
                                                    // WriteableBitmap object.
                                                    if (_images.ContainsKey(name))
                                                    {
                                                        ((XLPictureShape)shape)._img = _images[name];
                                                    }
                                                    else
                                                    {
                                                        // A name with no entry in the zip leaves imageEntry
                                                        // null, and the assert is the only guard before
                                                        // OpenReader.
                                                        var imageEntry = _zipFile.Entries[name] as C1ZipEntry;
                                                        XlsxAssert(imageEntry != null);
                                                        // The entry stream is disposed once the awaited
                                                        // decode ends. The Stream overload of
                                                        // ImageFromStream has copied it fully into memory by
                                                        // then.
                                                        using (Stream imageStream = imageEntry.OpenReader())
                                                        {
                                                            var wbmp = await ImageFromStream(imageStream);
                                                            _images.Add(name, wbmp);
                                                            ((XLPictureShape)shape)._img = wbmp;
                                                        }
                                                    }
                                                }
                                                break;

                                            // For a picture the title becomes its file name rather
                                            // than its shape name, so the header and footer prefix
                                            // check at the end tag is not affected.
                                            case "o:title":  // for picture
                                                if (shape is XLPictureShape)
                                                    ((XLPictureShape)shape).FileName = reader.Value;
                                                else // for shape
                                                    shape.Name = reader.Value;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    break;

                                case "x:ClientData":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "ObjectType":      //Note, means that it is for comment
                                                objType = reader.Value;
                                                break;

                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    break;

                                case "x:SizeWithCells":
                                    break;
                                case "x:Row":
                                    // vmlRow and vmlColumn are used only at the end tag, to find
                                    // the comment whose text box this shape describes.
                                    vmlRow = ToInteger(ReadValue(reader, "x:Row"));
                                    break;
                                case "x:Column":
                                    vmlColumn = ToInteger(ReadValue(reader, "x:Column"));
                                    break;
                                case "x:Visible":
                                    break;
                                case "x:Anchor":
                                    // The anchor is a comma list of eight integers, and any
                                    // missing item counts as 0. Items 0 and 4 go to the start and
                                    // end column index, items 2 and 6 to the start and end row
                                    // index, and items 1, 3, 5 and 7 are offsets.
                                    string xlAnchor = ReadValue(reader, "x:Anchor");
                                    string[] anchors = xlAnchor.Split(',');
                                    var row = anchors.Length > 0 ? ToInteger(anchors[0].Trim()) : 0; //the 1-based the id number of column 
                                    offX = anchors.Length > 1 ? ToInteger(anchors[1].Trim()) : 0; // x1+dx1
                                    var column = anchors.Length > 2 ? ToInteger(anchors[2].Trim()) : 0; //the 1-based the id number of row
                                    offY = anchors.Length > 3 ? ToInteger(anchors[3].Trim()) : 0;  // y1+dy1
                                    var row2 = anchors.Length > 4 ? ToInteger(anchors[4].Trim()) : 0; //the 1-based the id number of column 
                                    var x2 = anchors.Length > 5 ? ToInteger(anchors[5].Trim()) : 0; // x2+dx2
                                    var column2 = anchors.Length > 6 ? ToInteger(anchors[6].Trim()) : 0; //the 1-based the id number of row
                                    var y2 = anchors.Length > 7 ? ToInteger(anchors[7].Trim()) : 0;  // y2+dy2
                                    // For "1, 15, 0, 2, 3, 15, 4, 16": Column 1 and Row 0,
                                    // StartPoint (225, 30), and EndPoint X = GetColumnWidth(3) -
                                    // GetColumnWidth(1) + 225 and Y = GetRowHeight(4) -
                                    // GetRowHeight(0) + 240.
                                    if (shape != null)
                                    {
                                        shape._col = row;
                                        shape._row = column;
                                        shape.StartPoint = new Point(offX * 15, offY * 15);      //*15 : pixcel to point
                                        int width = sheet.GetColumnWidth(row2) - sheet.GetColumnWidth(row);
                                        int height = sheet.GetRowHeight(column2) - sheet.GetRowHeight(column);
                                        shape.EndPoint = new Point(width + x2 * 15, height + y2 * 15);
                                    }
                                    break;
                                case "x:CF":
                                    break;
                                case "x:AutoPict":
                                    break;

                                default:
                                    break;
                            }
                            break;

                        case XmlNodeType.EndElement:
                            switch (reader.Name)
                            {
                                case "v:shape":
                                    // All of the shape's attributes and child elements have now
                                    // been read, so this is the one place where the shape is
                                    // finished and given to the sheet.
                                    XlsxAssert(reader.Depth == 1);

                                    //set line width for simple, double, thickThin, thinThick, triple lines
                                    if (shape != null &&
                                        shape.LineWidth > 0) //simple:10 double:40 triple,thinThick,thickThin:80
                                    {
                                        // A width from stroked or strokeweight is only a flag
                                        // here: for these styles it is replaced by a fixed width,
                                        // and for other styles it is kept. A width of 0 means the
                                        // shape has no line, so nothing changes.
                                        switch (shape.LineStyle)
                                        {
                                            case XLShapeLineStyleEnum.Simple:
                                                shape.LineWidth = 10;
                                                break;
                                            case XLShapeLineStyleEnum.Double:
                                                shape.LineWidth = 40;
                                                break;
                                            case XLShapeLineStyleEnum.Triple:
                                            case XLShapeLineStyleEnum.ThinThick:
                                            case XLShapeLineStyleEnum.ThickThin:
                                                shape.LineWidth = 80;
                                                break;
                                            default:
                                                break;
                                        }
                                    }

                                    // A comment box binds to the first comment at the ClientData
                                    // row and column whose text box has no Id above zero. Setting
                                    // _id then stops a second shape at the same cell from binding
                                    // to that comment again. A note with no matching comment is
                                    // not added anywhere.
                                    if (shapeType == ShapeType.TextBox && objType.Equals("Note"))
                                    {
                                        foreach (var comment in sheet.Comments)
                                        {
                                            if (comment.TextBox.Id <= 0 && comment.RowIndex == vmlRow && comment.ColumnIndex == vmlColumn)
                                            {
                                                comment.IsShow = visible;
                                                comment.TextBox._id = shape.Id;
                                                comment.TextBox._row = shape.Row;
                                                comment.TextBox._col = shape.Column;
                                                comment.TextBox.EndPoint = shape.EndPoint;
                                                comment.TextBox.StartPoint = shape.StartPoint;
                                                comment.TextBox.FillColor = shape.FillColor;
                                                comment.TextBox.Visible = visible;
                                                break;
                                            }
                                        }
                                    }
                                    else if (shape is XLPictureShape)
                                    {
                                        // Names shorter than two characters give an empty prefix,
                                        // so such shapes go to the default case and are added to
                                        // Shapes.
                                        var pictureName = shape.Name.Length >= 2 ? shape.Name.Substring(0, 2) : string.Empty;
                                        switch (pictureName)
                                        {
                                            case "LH":
                                                sheet.PrintSettings.HeaderPictureLeft = (shape) as XLPictureShape;
                                                break;
                                            case "CH":
                                                sheet.PrintSettings.HeaderPictureCenter = (shape) as XLPictureShape;
                                                break;
                                            case "RH":
                                                sheet.PrintSettings.HeaderPictureRight = (shape) as XLPictureShape;
                                                break;
                                            case "LF":
                                                sheet.PrintSettings.FooterPictureLeft = (shape) as XLPictureShape;
                                                break;
                                            case "CF":
                                                sheet.PrintSettings.FooterPictureCenter = (shape) as XLPictureShape;
                                                break;
                                            case "RF":
                                                sheet.PrintSettings.FooterPictureRight = (shape) as XLPictureShape;
                                                break;
                                            default:
                                                //Note: comment's textbox(ObjectType="Note") can't be added to shapes, its name esscence is _x0000_s***
                                                sheet.Shapes.Add(shape);
                                                break;
                                        }
                                    }
                                    // Clearing shape marks that no shape is open, so stray
                                    // v:stroke elements are ignored until the next v:shape creates
                                    // a new one.
                                    shape = null;
                                    break;
                            }
                            break;
                    }
                }
                while (reader.Read());
            }
            catch (Exception) // for unexpected exception
            {
            }
        }
        #endregion
        #region Supports

        /// <summary>
        /// Decodes an image stream into a WriteableBitmap whose size and pixel layout match the
        /// decoded data, so the pixel copy fills the bitmap exactly.
        /// </summary>
        public static async Task<WriteableBitmap> ImageFromStream(IRandomAccessStream stream)
        {
            // A default BitmapTransform does no scaling, cropping or rotation beyond the EXIF
            // orientation asked for below.
            var transform = new BitmapTransform();
            BitmapPixelFormat pixelFormat = BitmapPixelFormat.Bgra8;
            // The decoder reads the stream from its current position, so callers rewind it first,
            // as the Stream overload does.
            var decoder = await BitmapDecoder.CreateAsync(stream);

            if (pixelFormat == BitmapPixelFormat.Unknown)
            {
                pixelFormat = decoder.BitmapPixelFormat;
            }

            // The pixels come out as Bgra8 in the image's EXIF-corrected orientation and converted
            // to sRGB, which is why the bitmap below uses the oriented width and height.
            var pixelDataProvider = await decoder.GetPixelDataAsync(
                        pixelFormat,
                        decoder.BitmapAlphaMode,
                        transform,
                        ExifOrientationMode.RespectExifOrientation,
                        ColorManagementMode.ColorManageToSRgb);

            // DetachPixelData gives a byte array of width × height × 4 in Bgra8, the same size as
            // the WriteableBitmap's pixel buffer.
            var sourcePixels = pixelDataProvider.DetachPixelData();
            var result = new WriteableBitmap((int)decoder.OrientedPixelWidth, (int)decoder.OrientedPixelHeight);


            // The pixel buffer is written through a stream view. The write length comes from that
            // buffer, so a 10 × 20 image copies 800 bytes.
            using (var resultStream = result.PixelBuffer.AsStream())
            {
                resultStream.Seek(0, SeekOrigin.Begin);
                resultStream.Write(sourcePixels, 0, (int)resultStream.Length);
            }

            return result;
        }

        /// <summary>
        /// Wraps a plain .NET stream so that it can be decoded, because BitmapDecoder takes only a
        /// random-access stream.
        /// </summary>
        public static async Task<WriteableBitmap> ImageFromStream(System.IO.Stream stream)
        {
            using (InMemoryRandomAccessStream randomAccessStream = new InMemoryRandomAccessStream())
            {
                // The whole input is copied into memory. This lets a forward-only source such as a
                // zip entry reader be used, and leaves the source free to be disposed after
                // decoding.
                await RandomAccessStream.CopyAsync(stream.AsInputStream(), randomAccessStream);
                // CopyAsync leaves the position at the end of the copied data, so it must be reset
                // to zero before decoding.
                randomAccessStream.Seek(0);
                // The decode is awaited inside the using block, so the in-memory stream is
                // disposed only after the bitmap holds its own copy of the pixels.
                var wb = await ImageFromStream(randomAccessStream);
                return wb;
            }
        }


        #endregion
    }

    #endregion
}
