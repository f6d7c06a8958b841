/*
 * Writes a worksheet's VML drawing part and returns the relationship targets of the images it
 * references. When notes is false, the non-empty header and footer pictures in PrintSettings are
 * collected, and the sheet's comments are collected in every case. One shared o:shapelayout and
 * one v:shapetype are written, then one v:shape per picture, then one v:shape with x:ClientData
 * per comment. Each picture is encoded through SaveImage, and its result is added to the returned
 * collection in the same order as the rId numbers written into the XML. The static SaveImage
 * overload turns a WriteableBitmap's BGRA pixel buffer into a PNG, BMP, GIF or JPEG stream.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using C1.Xaml.Excel.Resources;
using Windows.Foundation;
using Windows.Graphics.Imaging;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Excel
{
    partial class OpenXmlWriter
    {
        /// <summary>
        /// Builds the root "xml" element in one pass and returns one HLinkPosition per picture. The
        /// entry at index k corresponds to "rId(k+1)" in the markup, so the caller must map the
        /// collection in order. When notes is true no pictures are written, only comment shapes.
        /// </summary>
        private async Task<HLinkPositionCollection> WriteVMLAsync(System.Xml.XmlWriter writer, XLSheet sheet, bool notes)
        {
            // The v, o and x prefixes are declared once here and reused by every child element.
            // The WriteRaw newlines only indent the output.
            writer.WriteStartElement("xml");
            writer.WriteAttributeString("xmlns", "v", null, _nsVml);
            writer.WriteAttributeString("xmlns", "o", null, _nsOffice);
            writer.WriteAttributeString("xmlns", "x", null, _nsExcel);
            writer.WriteRaw(Environment.NewLine);

            // Only XLPictureShape instances with a non-null Image are added, so the later cast to
            // XLPictureShape in the foreach holds.
            var pics = new List<object>();
            var comments = new List<XLComment>();
            var hlink = new HLinkPositionCollection();
            // The shapetype id is "_x0000_t" plus this enum's numeric value. Shapes reference
            // "#_x0000_t" plus their own ShapeType, so a shape matches this definition only if its
            // type is the same.
            var shapeType = notes ? ShapeType.TextBox : ShapeType.PictureFrame;
            // After the comment loop, spid is at least one more than every comment ObjectId. For
            // ObjectIds 3 and 5: max(1,3)=3 then 4, max(4,5)=5 then 6. Duplicates still advance
            // it: 1 and 1 give 2 and then 3.
            var spid = 1;
            var pageSettings = sheet.PrintSettings;

            // The six slots are checked header left, center, right, then footer left, center,
            // right. That order fixes each picture's z-index and its rId.
            if (!notes)
            {
                // headers and footers
                if (pageSettings != null)
                {
                    // The "is" test skips null slots and non-picture shapes, and the Image check
                    // keeps an empty picture away from SaveImage.
                    if (pageSettings.HeaderPictureLeft is XLPictureShape &&
                        ((XLPictureShape)pageSettings.HeaderPictureLeft).Image != null)
                    {
                        pics.Add(pageSettings.HeaderPictureLeft);
                    }
                    if (pageSettings.HeaderPictureCenter is XLPictureShape &&
                        ((XLPictureShape)pageSettings.HeaderPictureCenter).Image != null)
                    {
                        pics.Add(pageSettings.HeaderPictureCenter);
                    }
                    if (pageSettings.HeaderPictureRight is XLPictureShape &&
                        ((XLPictureShape)pageSettings.HeaderPictureRight).Image != null)
                    {
                        pics.Add(pageSettings.HeaderPictureRight);
                    }
                    if (pageSettings.FooterPictureLeft is XLPictureShape &&
                        ((XLPictureShape)pageSettings.FooterPictureLeft).Image != null)
                    {
                        pics.Add(pageSettings.FooterPictureLeft);
                    }
                    if (pageSettings.FooterPictureCenter is XLPictureShape &&
                        ((XLPictureShape)pageSettings.FooterPictureCenter).Image != null)
                    {
                        pics.Add(pageSettings.FooterPictureCenter);
                    }
                    if (pageSettings.FooterPictureRight is XLPictureShape &&
                        ((XLPictureShape)pageSettings.FooterPictureRight).Image != null)
                    {
                        pics.Add(pageSettings.FooterPictureRight);
                    }
                }
            }

            // comments
            foreach (XLComment comment in sheet.Comments)
            {
                // Comments are gathered in the order sheet.Comments yields them, whatever the
                // value of notes.
                comments.Add(comment);
                spid = Math.Max(spid, comment.ObjectId);
                spid++;
            }

            writer.WriteStartElement("shapelayout", _nsOffice);
            writer.WriteAttributeString("v", "ext", _nsVml, "edit");
            writer.WriteRaw(Environment.NewLine + " ");
            // idmap
            writer.WriteStartElement("idmap", _nsOffice);
            writer.WriteAttributeString("v", "ext", _nsVml, "edit");
            // The idmap block is fixed at "1" for every sheet written by this method.
            writer.WriteAttributeString("data", "1");
            writer.WriteEndElement();
            writer.WriteRaw(Environment.NewLine);

            writer.WriteEndElement(); // </o:shapelayout>

            // The 21600 by 21600 coordinate space is used by the shapetype's coordsize, its path
            // and the picture formulas.
            var coordWidth = 21600;
            var coordHeight = 21600;

            writer.WriteStartElement("shapetype", _nsVml);
            writer.WriteAttributeString("id", "_x0000_t" + (ushort)shapeType);
            writer.WriteAttributeString("coordsize", String.Format("{0},{1}", coordWidth, coordHeight));

            // When pictures exist, the picture-frame definition wins (spt 75, unfilled, unstroked,
            // formula path), even if comments are also present. With neither pictures nor
            // comments, the shapetype keeps only its id, coordsize and child elements.
            if (pics.Count > 0)
            {
                writer.WriteAttributeString("o", "spt", _nsOffice, 75.ToString());
                writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                writer.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
                writer.WriteAttributeString("filled", "f");
                writer.WriteAttributeString("stroked", "f");
            }
            else if (comments.Count > 0)
            {
                writer.WriteAttributeString("o", "spt", _nsOffice, ((ushort)shapeType).ToString());
                // With 21600 this gives "m,l,21600r21600,l21600,xe", a plain rectangle path.
                writer.WriteAttributeString("path", String.Format("m,l,{0}r{1},l{0},xe", coordWidth, coordHeight));
            }

            writer.WriteRaw(Environment.NewLine + " ");
            writer.WriteStartElement("stroke", _nsVml);
            writer.WriteAttributeString("joinstyle", "miter");
            writer.WriteEndElement();
            writer.WriteRaw(Environment.NewLine + " ");

            if (pics.Count > 0)
            {
                // The path "m@4@5l@4@11@9@11@9@5xe" refers to these formulas by position (@0 to
                // @11), so their order must not change. In VML, "sum a b c" is a+b-c and "prod a b
                // c" is a*b/c. For example, @1=@0+1, @2=-@1, @3=@2/2 and @4=@3*21600/pixelWidth.
                writer.WriteStartElement("formulas", _nsVml);
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 1 0");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum 0 0 @1");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @2 1 2");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", String.Format("prod @3 {0} pixelWidth", coordWidth));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", String.Format("prod @3 {0} pixelHeight", coordHeight));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "sum @0 0 1");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", "prod @6 1 2");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", String.Format("prod @7 {0} pixelWidth", coordWidth));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", String.Format("sum @8 {0} 0", coordWidth));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", String.Format("prod @7 {0} pixelHeight", coordHeight));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteStartElement("f", _nsVml);
                writer.WriteAttributeString("eqn", String.Format("sum @10 {0} 0", coordHeight));
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine + "  ");
                writer.WriteEndElement(); // formulas
                writer.WriteRaw(Environment.NewLine + " ");
            }

            // "extrusionok" is written only for the picture frame. The gradient and connecttype
            // attributes are written in both cases.
            writer.WriteStartElement("path", _nsVml);
            if (pics.Count > 0)
            {
                writer.WriteAttributeString("o", "extrusionok", _nsOffice, "f");
            }

            writer.WriteAttributeString("gradientshapeok", "t");
            writer.WriteAttributeString("o", "connecttype", _nsOffice, "rect");

            writer.WriteEndElement();

            writer.WriteRaw(Environment.NewLine + " ");
            // The aspect-ratio lock belongs only to the picture definition.
            if (pics.Count > 0)
            {
                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteEndElement();
                writer.WriteRaw(Environment.NewLine);
            }
            writer.WriteEndElement(); // </v:shapetype>

            if (pics.Count > 0)
            {
                // i serves both as the z-index (i+1) and as the offset in each picture's spid.
                var i = 0;
                foreach (XLPictureShape pic in pics)
                {
                    var rect = pic.Rectangle;
                    // Rectangle sizes are divided by 20 and written as points, so 2880 becomes
                    // "144pt". The invariant culture keeps '.' as the decimal separator.
                    var pt = rect.Width / 20d;
                    var width = pt.ToString(CultureInfo.InvariantCulture);

                    pt = rect.Height / 20d;
                    var height = pt.ToString(CultureInfo.InvariantCulture);

                    writer.WriteStartElement("shape", _nsVml);
                    writer.WriteAttributeString("id", pic.Name);
                    // Picture spids start after every comment id. With spid 6 the first picture
                    // gets "_x0000_s1030" and the next "_x0000_s1031", so they never clash with a
                    // comment's 1024+ObjectId.
                    writer.WriteAttributeString("o", "spid", _nsOffice, "_x0000_s" + (1024 + spid + i));
                    writer.WriteAttributeString("type", "#_x0000_t" + (ushort)pic.ShapeType);
                    writer.WriteStartAttribute("style");
                    // WriteRaw writes the style text inside the open attribute, including the
                    // embedded newline before z-index.
                    writer.WriteRaw(string.Format("position:absolute;margin-left:0;margin-top:0;width:{0}pt;height:{1}pt;", width, height));
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteRaw(string.Format("z-index:{0}", i + 1));
                    writer.WriteEndAttribute();
                    // A border is written only for a positive LineWidth, using the same
                    // divide-by-20 conversion to points.
                    if (pic.LineWidth > 0)
                    {
                        var lw = (pic.LineWidth / 20f).ToString(CultureInfo.InvariantCulture);
                        writer.WriteAttributeString("stroked", "t");
                        writer.WriteAttributeString("strokecolor", XLStyle.GetColorToText(pic.LineColor));
                        writer.WriteAttributeString("strokeweight", string.Format("{0}pt", lw));
                    }

                    writer.WriteRaw(Environment.NewLine + " ");
                    // image data
                    var imgFormat = GetBaseImageFormat(pic.Image);
                    // The awaited result is stored as this picture's relationship target.
                    var srel = await SaveImage(pic.Image, imgFormat);
                    // r is computed before the Add, so the first picture is rId1, the second rId2,
                    // and so on, matching the returned collection's order.
                    var r = 1 + hlink.Count; // relationship number, 1-based
                    var hp = new HLinkPosition(srel);
                    hlink.Add(hp);
                    writer.WriteStartElement("imagedata", _nsVml);
                    writer.WriteAttributeString("o", "relid", _nsOffice, String.Format("rId{0}", r));
                    writer.WriteAttributeString("o", "title", _nsOffice, pic.FileName);
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");

                    writer.WriteStartElement("lock", _nsOffice);
                    writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                    writer.WriteAttributeString("rotation", "t");
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    // Closes this picture's v:shape.
                    writer.WriteEndElement();
                    i++;
                }
            }

            // comments
            if (comments.Count() > 0)
            {
                foreach (var comment in comments)
                {
                    // The note's style size comes from the commented cell's column width and row
                    // height, each divided by 20 to give points.
                    var pt = sheet.GetColumnWidth(comment.ColumnIndex) / 20f;
                    var width = pt.ToString(CultureInfo.InvariantCulture);

                    pt = sheet.GetRowHeight(comment.RowIndex) / 20f;
                    var height = pt.ToString(CultureInfo.InvariantCulture);

                    int rowHeight = sheet.Rows[comment.RowIndex].Height;
                    int columnWidth = sheet.Columns[comment.ColumnIndex].Width;
                    var defaultRowHeight = (rowHeight < 0 ? sheet.DefaultRowHeight : rowHeight) / 20f;
                    var defaultColumnWidth = (columnWidth < 0 ? sheet.DefaultColumnWidth : columnWidth) / 20f;

                    writer.WriteStartElement("shape", _nsVml);
                    // A comment shape's id is 1024 plus its ObjectId, so ObjectId 5 gives
                    // "_x0000_s1029".
                    writer.WriteAttributeString("id", "_x0000_s" + (1024 + comment.ObjectId));
                    writer.WriteAttributeString("type", "#_x0000_t" + (ushort)comment.TextBox.ShapeType);
                    writer.WriteStartAttribute("style");
                    writer.WriteRaw(string.Format("position:absolute;margin-left:0;margin-top:0;width:{0}pt;height:{1}pt;z-index:1;",
                        width, height));
                    // Visibility follows IsShow. A shown comment also gets an x:Visible element
                    // further down.
                    writer.WriteRaw(string.Format("visibility:{0}", comment.IsShow ? "visible" : "hidden"));
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteEndAttribute();
                    // The same FillColor is written both as fillcolor and as the fill's color2.
                    writer.WriteAttributeString("fillcolor", XLStyle.GetColorToText(comment.TextBox.FillColor));
                    writer.WriteAttributeString("o", "insetmode", _nsOffice, "auto");

                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("fill", _nsVml);
                    writer.WriteAttributeString("color2", XLStyle.GetColorToText(comment.TextBox.FillColor));
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("shadow", _nsVml);
                    writer.WriteAttributeString("on", "t");
                    writer.WriteAttributeString("color", "black");
                    writer.WriteAttributeString("obscured", "t");
                    writer.WriteEndElement();

                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("path", _nsVml);
                    writer.WriteAttributeString("o", "connecttype", _nsOffice, "none");
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");

                    // The text box holds only an empty left-aligned div.
                    writer.WriteStartElement("textbox", _nsVml);
                    writer.WriteAttributeString("style", "mso-direction-alt:auto");
                    writer.WriteStartElement("div");
                    writer.WriteAttributeString("style", "text-align:left");
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteRaw(Environment.NewLine + " ");
                    // ClientData marks the shape as a Note. The empty MoveWithCells and
                    // SizeWithCells elements are emitted unconditionally.
                    writer.WriteStartElement("ClientData", _nsExcel);
                    writer.WriteAttributeString("ObjectType", "Note");
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("MoveWithCells", _nsExcel);
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("SizeWithCells", _nsExcel);
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");

                    // anchor
                    var leftTop = comment.TextBox.StartPoint;
                    var rightBottom = comment.TextBox.EndPoint;

                    // Anchor rows and columns are clamped to the workbook's last index, or to
                    // 32767 when the sheet has no Book.
                    var maxRow = sheet.Book != null ? sheet.Book.MaxRows - 1 : 32767;
                    var maxCol = sheet.Book != null ? sheet.Book.MaxColumns - 1 : 32767;
                    // w and h start as the width of the text box's column and the height of its
                    // row. They are added to the StartPoint and EndPoint coordinates before the
                    // lookups below.
                    var w = sheet.GetColumnWidth(comment.TextBox.Column);
                    var h = sheet.GetRowHeight(comment.TextBox.Row);
                    // right and bottom must be computed here, because the out parameters of the
                    // next calls overwrite w and h.
                    var right = (int)rightBottom.X + w;
                    var bottom = (int)rightBottom.Y + h;

                    // Each lookup's out value is kept as the offset (x1, y1, x2, y2) paired with
                    // the returned column or row. The Math.Min clamp happens before the ushort
                    // cast.
                    var col1 = (ushort)Math.Min(sheet.GetColumnForWidth(0, (int)leftTop.X + w, out w), maxCol);
                    var row1 = (ushort)Math.Min(sheet.GetRowForHeight(0, (int)leftTop.Y + h, out h), maxRow);
                    var x1 = (ushort)w;
                    var y1 = (ushort)h;

                    var col2 = (ushort)Math.Min(sheet.GetColumnForWidth(0, right, out w), maxCol);
                    var row2 = (ushort)Math.Min(sheet.GetRowForHeight(0, bottom, out h), maxRow);
                    var x2 = (ushort)w;
                    var y2 = (ushort)h;

                    writer.WriteStartElement("Anchor", _nsExcel);
                    writer.WriteRaw(Environment.NewLine + "  ");
                    // The eight values follow Excel's VML anchor order: left column, left offset,
                    // top row, top offset, right column, right offset, bottom row, bottom offset.
                    // Offsets are divided by 15 (twips per pixel at 96 dpi) and rounded, so 300
                    // becomes 20.
                    writer.WriteValue(
                        string.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}",
                        col1, (int)Math.Round(x1 / 15f), row1, (int)Math.Round(y1 / 15f),
                        col2, (int)Math.Round(x2 / 15f), row2, (int)Math.Round(y2 / 15f)));
                    writer.WriteEndElement();

                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("AutoFill", _nsExcel);
                    // AutoFill is always written as false.
                    writer.WriteValue(false);
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("Row", _nsExcel);
                    // Row and Column hold the commented cell's RowIndex and ColumnIndex as stored
                    // on the comment.
                    writer.WriteValue(comment.RowIndex);
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    writer.WriteStartElement("Column", _nsExcel);
                    writer.WriteValue(comment.ColumnIndex);
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine + " ");
                    if (comment.IsShow)
                    {
                        writer.WriteStartElement("Visible", _nsExcel);
                        writer.WriteEndElement();
                    }
                    // Closes ClientData, then the comment's v:shape.
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine);
                    writer.WriteEndElement();
                    writer.WriteRaw(Environment.NewLine);
                }
            }
            // Closes the root "xml" element.
            writer.WriteEndElement();
            return hlink;
        }

        /// <summary>
        /// Encodes img's pixels into destinationStream. Bmp, Gif and Jpeg choose their own encoder,
        /// and any other format falls back to PNG. The pixel buffer is read as BGRA8 with
        /// premultiplied alpha at 96 dpi, so it must hold PixelWidth×PixelHeight×4 bytes.
        /// </summary>
        internal static async Task SaveImage(WriteableBitmap img, IRandomAccessStream destinationStream, ImageFormat imgFormat)
        {
            // setup format
            Guid pngGuid = BitmapEncoder.PngEncoderId;
            // The switch's default overwrites the initial value, so PNG is the result for every
            // format not listed.
            switch (imgFormat)
            {
                case ImageFormat.Bmp: pngGuid = BitmapEncoder.BmpEncoderId; break;
                case ImageFormat.Gif: pngGuid = BitmapEncoder.GifEncoderId; break;
                case ImageFormat.Jpeg: pngGuid = BitmapEncoder.JpegEncoderId; break;
                default: pngGuid = BitmapEncoder.PngEncoderId; break;
            }

            byte[] bytes;
            // The whole pixel buffer is copied into a byte array sized to the stream's length,
            // because SetPixelData takes a byte array.
            using (Stream stream = img.PixelBuffer.AsStream())
            {
                bytes = new byte[stream.Length];
                await stream.ReadAsync(bytes, 0, bytes.Length);
            }

            // The encoder writes into destinationStream, which the caller supplies and which this
            // method does not dispose.
            var encoder = await BitmapEncoder.CreateAsync(pngGuid, destinationStream);

            encoder.SetPixelData(
                    BitmapPixelFormat.Bgra8,
                    BitmapAlphaMode.Premultiplied,
                    (uint)img.PixelWidth,
                    (uint)img.PixelHeight,
                    96,
                    96,
                    bytes);
            // The encoded image is written to destinationStream only when FlushAsync runs, so it
            // must be awaited before the caller uses the stream.
            await encoder.FlushAsync();
        }
    }
}
