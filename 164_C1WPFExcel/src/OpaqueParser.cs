/*
 * Turns a list of raw spreadsheet records into comments, pictures, drawing shapes and images
 * attached to the owning book or sheet. Parse walks the record list from its current position, and
 * on each pass it either advances past the current record or deletes it, so consumed records leave
 * the list and the rest remain. EscherRead decodes a drawing payload into the current _shape and
 * into the book's image lists, and ObjectRead completes that same _shape from a later OBJ record.
 * Comment shapes wait in _comments until a NOTE record with a matching id binds them. The decoded
 * bitmaps fill null placeholders that store entries earlier added to Book._images or
 * Book._hfImages.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;
using System.IO;

namespace C1.WPF.Excel
{
    class OpaqueParser
    {
        /// <summary>
        /// Comment shapes built from text-box drawings that wait for a NOTE record whose ObjectId
        /// equals their Id; each one is removed once it is bound.
        /// </summary>
        List<XLCommentShape> _comments;
        /// <summary>
        /// The record list Parse walks; its _currentIndex is the cursor that Parse, the lookahead
        /// in EscherRead and the reader's CurrentRecord all share.
        /// </summary>
        OpaqueRecordList _opaqueTable;
        /// <summary>
        /// Raw OBJ sub-record payloads keyed by subtype, gathered during one ObjectRead call;
        /// cleared at its start and copied into an opaque shape in its finally block.
        /// </summary>
        Dictionary<ObjectSubType, byte[]> _subTypes;
        /// <summary>
        /// The shape being built. EscherRead creates it from a shape-type record and fills it from
        /// anchor and property records, and a later OBJ or IMDATA record can still complete it,
        /// because the field persists between records.
        /// </summary>
        XLShape _shape;
        /// <summary>
        /// Either a C1XLBook or an XLSheet; the Book and Sheet properties are derived from it.
        /// </summary>
        object _owner;

        /// <summary>
        /// Sheet is null unless the owner is an XLSheet, so every branch that touches Sheet assumes
        /// a sheet owner.
        /// </summary>
        internal OpaqueParser(OpaqueRecordList opaqueTable, object owner)
        {
            _comments = new List<XLCommentShape>();
            _subTypes = new Dictionary<ObjectSubType, byte[]>();
            _opaqueTable = opaqueTable;
            _owner = owner;
        }

        /// <summary>
        /// Gets a parent C1XLBook.
        /// </summary>
        internal C1XLBook Book
        {
            get
            {
                // A sheet owner resolves through its own Book; any other owner type yields null.
                if (_owner is C1XLBook)
                    return (C1XLBook)_owner;
                if (_owner is XLSheet)
                    return ((XLSheet)_owner).Book;
                return null;
            }
        }

        /// <summary>
        /// Gets a parent XLSheet.
        /// </summary>
        internal XLSheet Sheet
        {
            get
            {
                if (_owner is XLSheet)
                    return (XLSheet)_owner;
                return null;
            }
        }

        internal XLShape Shape
        {
            get
            {
                return _shape;
            }
        }

        /// <summary>
        /// Parse a C1XLBook.
        /// </summary>
        internal void Parse()
        {
            // A null or empty list is a no-op, and Book is only read after this check.
            if (_opaqueTable == null || _opaqueTable.Count == 0)
                return;

            // searchImage decides whether CONTINUE, OBJ and TXO records are consumed or skipped.
            // It starts true only when the book already holds images, and any successful drawing
            // read turns it on.
            bool searchImage = Book._images.Count > 0;
            // first stays true until the first successful drawing read. After that, a record
            // handled by the default branch switches searchImage off again. For example, after a
            // drawing read succeeds, an OBJ is deleted, and then an unrelated record is kept and
            // ends the search.
            bool first = true;

            // The loop ends only when the cursor runs past the end, so every branch must advance
            // or delete the current record.
            while (_opaqueTable.CurrentRecord != null)
            {
                OpaqueRecord currentRecord = _opaqueTable.CurrentRecord;
                using (MemoryStream ms = new MemoryStream(currentRecord.Buffer))
                {
                    // The reader gets the record list as well as the buffer, so it can reach the
                    // current record and its neighbours.
                    BiffReader br = new BiffReader(ms, _opaqueTable);

                    switch (br.Code)
                    {
                        // Note
                        case BiffCode.NOTE:
                            // The note is matched to a pending comment shape by comparing the
                            // note's ObjectId with the shape's Id.
                            bool parsed = false;
                            XLComment comment = new XLComment(br);
                            foreach (XLCommentShape shape in _comments)
                            {
                                if (shape.Id == comment.ObjectId)
                                {
                                    comment.TextBox = shape;
                                    Sheet.Comments.Add(comment);
                                    // On a match, the comment is added to the sheet, the shape
                                    // leaves the pending list, the NOTE record is deleted, and
                                    // then every record the shape collected is removed.
                                    _comments.Remove(shape);
                                    _opaqueTable.DeleteRecord();
                                    foreach (OpaqueRecord record in shape.Records)
                                    {
                                        int recordIndex = _opaqueTable.IndexOf(record);
                                        if (recordIndex >= 0)
                                        {
                                            _opaqueTable.RemoveAt(recordIndex);
                                            // Removing a record that lies before the cursor shifts
                                            // later records down one place, so the cursor is
                                            // decremented to stay on the same record. For example,
                                            // a cursor at 10 becomes 9 after index 4 is removed.
                                            if (recordIndex < _opaqueTable._currentIndex)
                                                _opaqueTable._currentIndex--;
                                        }
                                    }
                                    parsed = true;
                                    break;
                                }
                            }
                            // A note with no pending shape is kept, and the cursor moves on.
                            if (!parsed)
                                _opaqueTable.NextRecord();
                            break;

                        // Client-defined image
                        case BiffCode.IMDATA:
                            // The record starts with two 16-bit fields that are skipped and a
                            // 32-bit data length.
                            br.ReadInt16(); // ignore frt
                            br.ReadInt16(); // BIFF type
                            int imgLength = br.ReadInt32();

                            WriteableBitmap img = null;
                            // The length is clamped to the bytes left in the record. The data is
                            // then decoded as PNG and only its first frame is kept.
                            byte[] imgData = br.ReadBytes(GetReadableLength(br, imgLength));
                            using (MemoryStream imgStream = new MemoryStream(imgData))
                            {
                                PngBitmapDecoder gbd = new PngBitmapDecoder(imgStream,
                                    BitmapCreateOptions.PreservePixelFormat,
                                    BitmapCacheOption.Default);
                                img = new WriteableBitmap(gbd.Frames[0]);
                            }

                            // Each decoded image is appended to the book. A current picture shape
                            // takes it and is added to the sheet only if it is not there already.
                            if (img != null)
                            { 
                                Book._images.Add(img);
                                if(_shape is XLPictureShape)
                                {
                                    ((XLPictureShape)_shape)._img = img;
                                    if (!Sheet.Shapes.Contains(_shape))
                                        Sheet.Shapes.Add(_shape);
                                }
                            }
                            _opaqueTable.NextRecord();
                            break;

                        // Continue and drawing records
                        case BiffCode.CONTINUE:
                        case BiffCode.MSODRAWING:
                        case BiffCode.MSODRAWINGEX:
                        case BiffCode.MSODRAWINGGROUP:
                            // CONTINUE records are skipped when no image search is active.
                            if (br.Code == BiffCode.CONTINUE && !searchImage)
                            {
                                _opaqueTable.NextRecord();
                                break;
                            }
                            // The first four buffer bytes are read as a little-endian uint. A
                            // CONTINUE is only parsed when that value pairs with the next record's
                            // code (OBJ or TXO) as listed below. For example, bytes 0F 00 04 F0
                            // give 0xF004000F, which passes only when an OBJ follows.
                            if (br.Code == BiffCode.CONTINUE && _opaqueTable.PeekNextRecord != null && currentRecord.Buffer.Length >= 4)
                            {
                                // check it
                                byte[] buffer = currentRecord.Buffer;
                                var record = _opaqueTable.PeekNextRecord;
                                uint id = (uint)(buffer[3] << 24) + (uint)(buffer[2] << 16) + (uint)(buffer[1] << 8) + buffer[0];
                                if (!(record.Code == BiffCode.OBJ && id == 0xF004000F) &&
                                    !(record.Code == BiffCode.TXO && id == 0xF00D0000))
                                {
                                    _opaqueTable.NextRecord();
                                    break;
                                }
                            }
                            // MSODRAWINGEX records are read in extended mode, which targets the
                            // header/footer image list. A successful read consumes the record and
                            // starts the image search.
                            if (EscherRead(br, br.Code == BiffCode.MSODRAWINGEX))
                            {
                                _opaqueTable.DeleteRecord();
                                first = false;
                                searchImage = true;
                            }
                            else
                            {
                                // After a failed read, the record is deleted while searching and
                                // kept otherwise. A directly following OBJ gets the same
                                // treatment, so ObjectRead never sees it.
                                if (searchImage)
                                    _opaqueTable.DeleteRecord();
                                else
                                    _opaqueTable.NextRecord();
                                // CurrentRecord is read again because the cursor has just moved.
                                currentRecord = _opaqueTable.CurrentRecord;
                                if (currentRecord != null && currentRecord.Code == BiffCode.OBJ)
                                {
                                    if (searchImage)
                                        _opaqueTable.DeleteRecord();
                                    else
                                        _opaqueTable.NextRecord();
                                }
                            }
                            break;

                        // Object
                        case BiffCode.OBJ:
                            // OBJ records are only interpreted while searching; one that
                            // ObjectRead accepts is deleted, otherwise it is kept.
                            if (searchImage)
                            {
                                if (ObjectRead(br))
                                    _opaqueTable.DeleteRecord();
                                else
                                    _opaqueTable.NextRecord();
                            }
                            else
                                _opaqueTable.NextRecord();
                            break;

                        // Text Boxes
                        case BiffCode.TXO:
                            // While searching, the TXO at the cursor is deleted; otherwise it is
                            // kept and the search stays off.
                            if (searchImage)
                                _opaqueTable.DeleteRecord(_opaqueTable._currentIndex);
                            else
                            {
                                _opaqueTable.NextRecord();
                                searchImage = false;
                            }
                            break;

                        // Selection records are always dropped from the list.
                        case BiffCode.MSODRAWINGSELECTION:
                            _opaqueTable.DeleteRecord();
                            break;

                        default:
                            if (searchImage && br.Code == BiffCode.TXO)
                            {
                                _opaqueTable.DeleteRecord(_opaqueTable._currentIndex);
                            }
                            else
                            {
                                // Other records are kept, and once a drawing has been read they
                                // end the image search.
                                _opaqueTable.NextRecord();
                                if (!first)
                                    searchImage = false;
                            }
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Object
        /// </summary>
        /// <param name="br">The <c>BiffReader</c>.</param>
        internal bool ObjectRead(BiffReader br)
        {
            // ObjectRead reads sub-records as type/length pairs until End. It returns ok, which
            // becomes true once common data reaches _shape. It returns true at once after fixed
            // button data and false for list box data.
            bool ok = false;
            _subTypes.Clear();
            try
            {
                while (true)
                {
                    ObjectSubType ost = (ObjectSubType)br.ReadInt16();
                    int length = br.ReadInt16();
                    long pos = br.Position;
                    switch (ost)
                    {
                        case ObjectSubType.End:
                            return ok;
                        // The first 16-bit value is skipped, then the id, the option flags and
                        // 64-bit extended flags built from two 32-bit reads are stored. Without a
                        // current _shape nothing is stored and ok stays false.
                        case ObjectSubType.CommonObjectData:
                            br.ReadInt16();     // ignore other's
                            if (_shape != null)
                            {
                                _shape._id = br.ReadInt16();
                                _shape.ObjectOptionFlags = (ObjectOptionFlags)br.ReadInt16();
                                _shape.ObjectOptionExFlags = (((long)br.ReadInt32() << 32) + br.ReadInt32());
                                ok = true;
                            }
                            break;
                        case ObjectSubType.Button:
                            // A zero-length button subtype carries a fixed block: object type, id,
                            // then column/offset and row/offset for the top-left and bottom-right
                            // corners. The method returns true after it, and the finally block
                            // still runs.
                            if (length == 0)
                            {
                                ObjectType xclObjType = (ObjectType)(byte)br.ReadInt16();
                                int objId = br.ReadInt16();
                                int ignored = br.ReadInt16();
                                int colL = br.ReadInt16();
                                int dxL = br.ReadInt16();
                                int rwT = br.ReadInt16();
                                int dyT = br.ReadInt16();
                                int colR = br.ReadInt16();
                                int dxR = br.ReadInt16();
                                int rwB = br.ReadInt16();
                                int dyB = br.ReadInt16();
                                int ignored3 = br.ReadInt16();

                                // Only the picture type creates a shape. It takes the book's last
                                // image (null when the list is empty or ends in a placeholder),
                                // gets id Shapes.Count + 1 and is added to the sheet.
                                if (xclObjType == ObjectType.Picture)
                                {
                                    XLSheet sheet = _owner as XLSheet;
                                    int count = Book._images.Count;
                                    WriteableBitmap img = null;
                                    if (count > 0)
                                        img = Book._images[count - 1];

                                    _shape = new XLPictureShape(Sheet, img);
                                    _shape._id = Sheet.Shapes.Count + 1;
                                    Sheet.Shapes.Add(_shape);

                                    _shape._col = colL;
                                    _shape._row = rwT;
                                    _shape.StartPoint = new Point(dxL, dyT);

                                    // EndPoint is the difference of the two
                                    // GetColumnWidth/GetRowHeight results plus the far-corner
                                    // offset. For example, widths 900 and 300 with dxR 50 give X =
                                    // 650.
                                    int width = sheet.GetColumnWidth(colR) - sheet.GetColumnWidth(colL);
                                    int height = sheet.GetRowHeight(rwB) - sheet.GetRowHeight(rwT);

                                    width += dxR;
                                    height += dyB;
                                    _shape.EndPoint = new Point(width, height);

                                    // Six bytes are skipped, then foreground and background color
                                    // indices are read, two bytes are skipped, and the line color,
                                    // dash style and line width are applied.
                                    br.Position += 6;
                                    var fgColor = XLStyle.ColorFromIndex(br.ReadByte());
                                    var bgColor = XLStyle.ColorFromIndex(br.ReadByte());                                    
                                    br.ReadByte();
                                    br.ReadByte();                                    
                                    XLPictureShape pictureShape = (XLPictureShape)_shape;
                                    
                                    pictureShape.LineColor = XLStyle.ColorFromIndex(br.ReadByte());
                                    pictureShape.DashedLineStyle = (XLShapeDashedLineStyleEnum)br.ReadByte();
                                    pictureShape.LineWidth = br.ReadByte();
                                    br.ReadByte();
                                    // ignored
                                    br.ReadInt16();
                                    br.ReadInt16();
                                }

                                return true;
                            }
                            else
                            {
                                // Button data with a nonzero length is kept raw under its subtype.
                                _subTypes.Add(ost, br.ReadBytes(GetReadableLength(br, length)));
                            }
                            break;
                        case ObjectSubType.Macro:
                        case ObjectSubType.GroupMarker:
                        case ObjectSubType.CheckBox:
                        case ObjectSubType.RadioButton:
                        case ObjectSubType.ScrollBar:
                        case ObjectSubType.Note:
                        case ObjectSubType.ScrollBarFormula:
                        case ObjectSubType.GroupBoxData:
                        case ObjectSubType.EditControlData:
                        case ObjectSubType.RadioButtonData:
                        case ObjectSubType.CheckBoxData:
                        case ObjectSubType.CheckBoxFormula:
                            // The listed subtypes are stored raw, clamped to the bytes left.
                            // Dictionary.Add throws if the same subtype appears twice in one OBJ.
                            _subTypes.Add(ost, br.ReadBytes(GetReadableLength(br, length)));
                            break;

                        // List box data stops the read with false, so Parse keeps the OBJ record.
                        case ObjectSubType.ListBoxData:
                            return false;

                        case ObjectSubType.Picture:
                            break;

                        default:
                            break;
                    }

                    // This jump keeps sub-records aligned even when a case reads fewer or more
                    // bytes than the declared length.
                    br.Position = pos + length;
                }
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions. Raw subtypes go
                // only into an opaque shape that has none yet, so the first OBJ read for a shape
                // wins.
                if (_subTypes.Count > 0 && _shape is XLOpaqueShape && ((XLOpaqueShape)_shape).SubTypes.Count == 0)
                {
                    foreach (ObjectSubType k in _subTypes.Keys)
                    {
                        ((XLOpaqueShape)_shape).SubTypes.Add(k, _subTypes[k]);
                    }
                    _subTypes.Clear();
                }
            }
        }

        /// <summary>
        /// Escher
        /// </summary>
        /// <param name="br">The <c>BiffReader</c></param>
        bool EscherRead(BiffReader br, bool extended)
        {
            // Fewer than 8 bytes cannot hold even one 8-byte header.
            if (br.Size < 8)
                return false;

            // Each store entry replaces imageFormat, and that value picks the decoder for the
            // image blob that follows; PNG is used when no store entry came first.
            ImageFormat imageFormat = ImageFormat.Png;

            // These are non-comment shapes met in this record; they reach the sheet only if found
            // is true at the end.
            List<XLShape> parsedShapes = new List<XLShape>();

            // size counts the bytes not yet accounted for. Each header takes 8, handlers take what
            // they read, and a container takes only its header, so its children are walked in
            // place.
            int size = br.Size;
            bool found = false;
            // _shape is cleared so that properties from an earlier record cannot land on an
            // unrelated shape.
            _shape = null;
            while (size > 0 && br.Position < br.Size)
            {
                ushort ert = br.ReadUInt16();
                ushort ecode = br.ReadUInt16();
                int elength = br.ReadInt32();
                size -= 8;

                // For codes in this range, a 16-byte id and one byte are skipped, then the rest of
                // the payload, clamped to the bytes left, is treated as image data.
                if (ecode >= 0xF018 && ecode <= 0xF117)      // UUI
                {
                    br.ReadBytes(16);
                    elength -= 16;
                    var curRecord = _opaqueTable.CurrentRecord;
                    // skip tag
                    br.ReadByte();
                    elength--;

                    MemoryStream imgStream = new MemoryStream();
                    elength = GetReadableLength(br, elength);
                    byte[] bytes = br.ReadBytes(elength);

                    // For Bmp format.
                    if (imageFormat == ImageFormat.Bmp && bytes.Length >= 36)
                    {
                        imgStream.WriteByte((byte)'B');
                        imgStream.WriteByte((byte)'M');

                        // file size
                        int iFileSize = elength + 14;
                        imgStream.WriteByte((byte)(iFileSize & 0xFF));
                        imgStream.WriteByte((byte)((iFileSize >> 8) & 0xFF));
                        imgStream.WriteByte((byte)((iFileSize >> 16) & 0xFF));
                        imgStream.WriteByte((byte)((iFileSize >> 24) & 0xFF));

                        // reserved
                        imgStream.WriteByte((byte)0);
                        imgStream.WriteByte((byte)0);
                        imgStream.WriteByte((byte)0);
                        imgStream.WriteByte((byte)0);

                        // Offset = header size (bytes 0-3) + color count (bytes 32-35) × 4 + 14.
                        // For example, a 40-byte header with 256 colors gives 40 + 1024 + 14 =
                        // 1078.
                        int off = bytes[0] + (bytes[1] << 8) + (bytes[2] << 16) + (bytes[3] << 24);
                        int num = bytes[32] + (bytes[33] << 8) + (bytes[34] << 16) + (bytes[35] << 24);
                        int offset = off + num * 4 + 14;
                        imgStream.WriteByte((byte)(offset & 0xFF));
                        imgStream.WriteByte((byte)((offset >> 8) & 0xFF));
                        imgStream.WriteByte((byte)((offset >> 16) & 0xFF));
                        imgStream.WriteByte((byte)((offset >> 24) & 0xFF));
                    }

                    imgStream.Write(bytes, 0, bytes.Length);
                    imgStream.Position = 0;

                    // get Bitmap from stream
                    WriteableBitmap bitmap = null;
                    // A decode failure is swallowed and leaves bitmap null, so found is not set
                    // and no placeholder is filled.
                    try
                    {
                        BitmapDecoder bd;
                        // The format comes from the last store entry seen in this record; other
                        // formats are detected from the data.
                        if (imageFormat == ImageFormat.Gif)
                        {
                            bd = new GifBitmapDecoder(imgStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                        }
                        else if (imageFormat == ImageFormat.Jpeg)
                        {
                            bd = new JpegBitmapDecoder(imgStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                        }
                        else
                        {
                            bd = BitmapDecoder.Create(imgStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
                        }
                        bitmap = new WriteableBitmap(bd.Frames[0]);
                    }
                    catch
                    {
                        bitmap = null;
                    }

                    if (bitmap != null)
                    {
                        found = true;
                        // In extended mode, a trailing null placeholder in _hfImages is filled;
                        // otherwise the bitmap is appended.
                        if (extended)
                        {
                            int count = Book._hfImages.Count;
                            if (count > 0 && Book._hfImages[count - 1] == null)
                                Book._hfImages[count - 1] = bitmap;
                            else
                                Book._hfImages.Add(bitmap);
                        }
                        else
                        {
                            // Walks back from the end of _images and fills every trailing null
                            // with this bitmap. For example, [A, null, null] becomes [A, bmp, bmp]
                            // with found1 = 2. With no trailing null, the bitmap is appended.
                            int found1 = 0;
                            int lastIdx = Book._images.Count;
                            // find the deleted position
                            while (lastIdx > 0)
                            {
                                if (Book._images[lastIdx - 1] != null)
                                    break;

                                Book._images[lastIdx - 1] = bitmap;
                                found1++;
                                lastIdx--;
                            }
                            if (found1 == 0)
                                Book._images.Add(bitmap);
                            // A current picture shape that has no image yet takes this bitmap.
                            if (_shape is XLPictureShape && ((XLPictureShape)_shape).Image == null)
                                ((XLPictureShape)_shape)._img = bitmap;
                        }
                    }
                    // The generic skip below is bypassed, since the blob bytes have already been
                    // read.
                    continue;
                }
                else if (ecode == 0xF007 && 36 <= size && 36 <= elength)
                {
                    // bStore
                    long pos = br.Position;
                    // Only the first of the two type bytes sets the format; the second is read and
                    // discarded. The fixed fields that follow add up to 36 bytes in all.
                    ImageFormat xlImageFormat = GetImageFormat(br.ReadByte());
                    GetImageFormat(br.ReadByte());
                    imageFormat = xlImageFormat;
                    // rgbUid‐1 (16 bytes)
                    br.ReadBytes(16);
                    // tag (2 bytes)
                    br.ReadInt16();
                    // size (4 bytes)
                    br.ReadInt32();
                    //cRef (4 bytes)
                    br.ReadInt32();
                    // foDelay (4 bytes)
                    br.ReadInt32();
                    // unused1 (1 bytes)
                    br.ReadByte();
                    //cbName (1 bytes)
                    br.ReadByte();
                    //unused2 (1 bytes)
                    br.ReadByte();
                    // unused3 (1 bytes)
                    br.ReadByte();

                    // A null placeholder reserves the slot that the next decoded blob fills.
                    if (extended)
                        Book._hfImages.Add(null);
                    else
                        Book._images.Add(null);
                    // elength is zeroed, so the atom skip below moves past nothing, and the bytes
                    // after these 36, such as an embedded blob, are read as the next header.
                    size -= (int)(br.Position - pos);
                    elength = 0;
                }
                else if (ecode == 0xF010 && size >= elength && 18 <= elength)
                {
                    // An anchor of at least 18 bytes holds a 16-bit flags value whose low 3 bits
                    // give AnchorType, followed by four column/offset/row/offset values.
                    long pos = br.Position;
                    XLSheet sheet = _owner as XLSheet;
                    // Client Anchor
                    ushort flags = br.ReadUInt16();
                    if (_shape != null)
                        _shape.AnchorType = (AnchorType)(ushort)((flags) & 7);

                    int col1 = br.ReadInt16();
                    int dx1 = br.ReadInt16();
                    int row1 = br.ReadInt16();
                    int dy1 = br.ReadInt16();
                    int col2 = br.ReadInt16();
                    int dx2 = br.ReadInt16();
                    int row2 = br.ReadInt16();
                    int dy2 = br.ReadInt16();
                    if (_shape != null)
                    {
                        _shape._col = col1;
                        _shape._row = row1;

                        // StartPoint comes from the first cell's offsets. EndPoint is the column
                        // and row size differences plus the second cell's converted offsets.
                        int width = sheet.GetFromDeltaX(col1, dx1);
                        int height = sheet.GetFromDeltaY(row1, dy1);
                        _shape.StartPoint = new Point(width, height);

                        width = sheet.GetColumnWidth(col2) - sheet.GetColumnWidth(col1);
                        height = sheet.GetRowHeight(row2) - sheet.GetRowHeight(row1);
                        width += sheet.GetFromDeltaX(col2, dx2);
                        height += sheet.GetFromDeltaY(row2, dy2);
                        _shape.EndPoint = new Point(width, height);
                    }
                    long count = br.Position - pos;
                    size -= (int)count;
                    elength -= (int)count;
                }
                else if (ecode == 0xF010 && size >= elength && 8 == elength)
                {
                    // An 8-byte anchor holds two 32-bit pixel values, which become EndPoint in
                    // twips with StartPoint at the origin.
                    long pos = br.Position;
                    int l = br.ReadInt32();
                    int t = br.ReadInt32();
                    _shape.StartPoint = new Point(0, 0);
                    _shape.EndPoint = new Point(C1XLBook.PixelsToTwips(l), C1XLBook.PixelsToTwips(t));
                    long count = br.Position - pos;
                    size -= (int)count;
                    elength -= (int)count;
                }
                else if (ecode == 0xF00F && 24 <= size && 16 <= elength)
                {
                    // A record with this code and at least 16 bytes ends the read with false, so
                    // Parse treats the drawing as unread.
                    return false;
                }
                else if (ecode == 0xF00B || ecode == 0xF122)
                {
                    // The property table has 6-byte entries: a 16-bit id and a 32-bit value. The
                    // loop stops when the remaining bytes cannot cover another entry plus the
                    // complex data already announced. For example, elength 18 holding three simple
                    // entries ends with elength 0.
                    int blength = 0;
                    int tlength = 0;
                    long propLength = 0;
                    Dictionary<ushort, int> props = new Dictionary<ushort, int>();
                    while (elength >= 6 + propLength && size >= 6 + propLength)
                    {
                        ushort propId = br.ReadUInt16();
                        elength -= 6;
                        size -= 6;
                        // For a simple property, the first value seen for an id is kept and later
                        // duplicates are ignored.
                        if ((propId & 0x8000) == 0)
                        {
                            if (!props.ContainsKey(propId))
                                props.Add(propId, br.ReadInt32());
                        }
                        else
                        {
                            // For a complex property, the value is the length of extra data stored
                            // after the table. Three ids add to the name text length, one sets the
                            // hyperlink length, and all of them add to propLength.
                            int len = br.ReadInt32();
                            if (((propId & 0x0FFF) == 261) |
                                ((propId & 0x0FFF) == 0x0380) |
                                ((propId & 0x0FFF) == 0x381))
                            {
                                blength += len;
                            }
                            else if ((propId & 0x0FFF) == 0x0382)
                            {
                                // hyperlink
                                tlength = len;
                            }
                            propLength += len;
                        }
                    }
                    // Only the 0xF00B table is applied to the shape; the 0xF122 table only
                    // contributes extra data below.
                    if (_shape != null && ecode == 0xF00B)
                    {
                        // In extended mode, Book._images is swapped with _hfImages for the
                        // duration of ParseProperties, so any image lookup inside it sees the
                        // header/footer list.
                        if (extended)
                        {
                            var tmp = Book._images;
                            Book._images = Book._hfImages;
                            _shape.ParseProperties(props);
                            Book._images = tmp;
                        }
                        else
                            _shape.ParseProperties(props);

                        // A visible comment shape leaves both the pending comments and
                        // parsedShapes, and _shape falls back to its base shape.
                        if (_shape is XLCommentShape)
                        {
                            XLCommentShape cmt = (XLCommentShape)_shape;
                            if (cmt.Visible)
                            {
                                if (_comments.Contains(cmt))
                                    _comments.Remove(cmt);
                                if (parsedShapes.Contains(_shape))
                                    parsedShapes.Remove(_shape);
                                _shape = cmt.BaseShape;
                            }
                        }
                        else
                        {
                            // Any other shape sets found unless it is an opaque shape.
                            found = !(_shape is XLOpaqueShape);
                        }
                    }

                    // Extra data is consumed in chunks clamped to size. endPos ensures each chunk
                    // is skipped in full whatever the readers consumed.
                    while (propLength > 0 && size > 0)
                    {
                        int theLength = propLength > size ? size : (int)propLength;

                        long endPos = br.Position + theLength;
                        // Text and hyperlink data are only read when the chunk length is even.
                        if (theLength % 2 == 0)
                        {
                            if (blength > 0)
                            {
                                // The blength may be zero-terminated
                                string name = br.ReadText(true, blength / 2);
                                // The text splits on '\0'. A picture gets file name, name and
                                // description from it, and other shapes get name then description.
                                // For example, "a.png\0Pic\0" gives FileName "a.png", Name "Pic"
                                // and Description "".
                                var names = name.Split('\0');

                                var pictureShape = _shape as XLPictureShape;
                                if (pictureShape != null)
                                {
                                    pictureShape.FileName = names[0];
                                    _shape.Name = names.Length >= 2 ? names[1] : string.Empty;
                                    _shape.Description = names.Length >= 3 ? names[2] : string.Empty;
                                }
                                else if(_shape != null)
                                {
                                    _shape.Description = names.Length >= 2 ? names[1] : string.Empty;
                                    _shape.Name = names.Length >= 1 ? names[0] : string.Empty;
                                }
                            }

                            if (_shape != null)
                            {
                                if (tlength > 0)
                                {
                                    _shape.Hyperlink = XLHyperlink.GetLoadedLink(br);
                                }
                            }
                        }
                        // For an opaque shape, the extra data of the 0xF122 table is kept raw.
                        if (_shape is XLOpaqueShape)
                        {
                            if (ecode == 0xF122)
                            {
                                byte[] data = br.ReadBytes(theLength);
                                ((XLOpaqueShape)_shape).UDefPropData = data;
                            }
                        }
                        br.Position = endPos;
                        propLength -= theLength;
                        elength -= theLength;
                        size -= theLength;
                    }

                    // allocate a temporary shape for OBJ record
                    if (_shape != null && extended)
                    {
                        // for Header/Footer image
                        if (Sheet.PrintSettings.SetPicture(_shape as XLPictureShape))
                        {
                            // that's done
                        }
                    }
                    else if (!(_shape is XLCommentShape) && _shape != null && !parsedShapes.Contains(_shape))
                        parsedShapes.Add(_shape);
                }
                else if (ecode == 0xF00A)
                {
                    // The shape type is the upper 12 bits of ert. None clears _shape, a picture
                    // frame creates a picture shape, a host control ends the read with false, and
                    // any other type creates an opaque shape of that type.
                    ShapeType shapeType = (ShapeType)(ushort)(ert >> 4);
                    switch (shapeType)
                    {
                        case ShapeType.None:
                            _shape = null;
                            break;
                        case ShapeType.PictureFrame:
                            // background image or picture
                            _shape = new XLPictureShape(Sheet, null);
                            break;
                        case ShapeType.HostControl:
                            // host control, ignored
                            // please refer to BiffReader.Opaque
                            return false;
                        default:
                            _shape = new XLOpaqueShape(Sheet);
                            ((XLOpaqueShape)_shape).SetShapeType(shapeType);
                            // For a client text box, the following records are scanned for a TXO.
                            // Non-CONTINUE records are counted, and the scan stops early when an
                            // OBJ is not the first of them or an MSODRAWING is not the second.
                            if (_shape.IsClientTextbox)
                            {
                                int objsFound = 0;
                                // Example: current, OBJ, CONTINUE, TXO, CONTINUE, NOTE. The
                                // comment then collects current through the trailing CONTINUE, and
                                // NOTE becomes its LinkRecord.
                                for (int i = _opaqueTable._currentIndex + 1; i < _opaqueTable.Count; i++)
                                {
                                    if (_opaqueTable[i].Code == BiffCode.TXO)
                                        _shape.LinkRecord = _opaqueTable[i];
                                    if (_opaqueTable[i].Code != BiffCode.CONTINUE)
                                    {
                                        objsFound++;
                                        if (_opaqueTable[i].Code == BiffCode.TXO)
                                        {
                                            XLCommentShape comment = new XLCommentShape(Sheet, null);
                                            comment.BaseShape = _shape;
                                            // The TXO is loaded into a new comment shape; if
                                            // loading throws, the text box is left as the plain
                                            // opaque shape.
                                            using (MemoryStream ms = new MemoryStream(_opaqueTable.GetBuffer(i)))
                                            {
                                                BiffReader cbr = new BiffReader(ms, _opaqueTable[i].Code);
                                                try
                                                {
                                                    comment.TxoLoad(cbr);
                                                }
                                                catch (Exception)
                                                {
                                                    // error reading TXO, ignore
                                                    comment = null;
                                                }
                                            }
                                            if (comment == null)
                                                break;
                                            _comments.Add(comment);
                                            _shape = comment;
                                            // Records gathered here are the ones a matched NOTE
                                            // later removes from the list.
                                            int j = _opaqueTable._currentIndex;
                                            for (; j < _opaqueTable.Count; j++)
                                            {
                                                if (j <= i || _opaqueTable[j].Code == BiffCode.CONTINUE)
                                                    comment.Records.Add(_opaqueTable[j]);
                                                else
                                                    break;
                                            }
                                            if (j < _opaqueTable.Count)
                                                comment.LinkRecord = _opaqueTable[j];
                                            break;
                                        }
                                        else if (objsFound != 1 && _opaqueTable[i].Code == BiffCode.OBJ ||
                                            objsFound != 2 && _opaqueTable[i].Code == BiffCode.MSODRAWING)
                                            break;
                                    }
                                }
                            }
                            break;
                    }
                    // The shape id is stored on the shape, then the rest of the 8 bytes is
                    // skipped.
                    ushort shapeId = br.ReadUInt16();

                    if (_shape != null)
                    {
                        int n;

                        // Only the low 10 bits are used. For example, 0x0402 gives id 2.
                        n = shapeId & 0x3ff;
                        if (n == Sheet.Shapes.Count + 1)
                            _shape._id = Sheet.Shapes.Count + 1;
                        else
                            _shape._id = n;

                        // The shape is registered on the current record unless that record's
                        // Shapes already reports its id.
                        if (br._opaqueTable != null && !br._opaqueTable.CurrentRecord.Shapes.Contains(_shape._id))
                            br._opaqueTable.CurrentRecord.Shapes.Add(_shape);
                    }

                    br.ReadInt32();
                    br.ReadUInt16();
                    elength -= 8;
                    size -= 8;
                }
                else if (ecode == 0xF00D)
                {
                    // Client Text Box
                    int lastIdx = Sheet.Shapes.Count;
                    if (lastIdx > 0 && Sheet.Shapes[lastIdx - 1] is XLCommentShape)
                    {
                        // just hit to OBJ
                        found = true;
                    }
                }
                else if (ecode == 0xF012)
                {
                    elength -= 24;
                    size -= 24;
                }
                else if (ecode == 0xF002 && elength > 0 && size == elength)
                {
                    // not to seek but to jump
                    continue;
                }

                // When the low 4 bits of ert are 0xF, nothing is skipped and child headers are
                // read next; the else branch skips the unread remainder of an atom.
                if ((ert & 0xF) == 0xF && size >= 0)
                {
                    // Container objects: child records follow
                }
                else if (size >= 0)
                {
                    // atom objects
                    int seek = elength > size ? size : elength;
                    if (seek > 0)
                    {
                        br.Position += seek;
                        size -= seek;
                    }
                }
            }

            // Shapes gathered in this record reach the sheet only on success, and each shape is
            // added at most once.
            if (found)
            {
                foreach (XLShape shape in parsedShapes)
                {
                    if (!Sheet.Shapes.Contains(shape))
                        Sheet.Shapes.Add(shape);
                }
            }

            return found;
        }

        /// <summary>
        /// Clamps a requested length to the bytes left in the reader. For example, Size 100,
        /// Position 90 and length 20 give 10, and a length of 0 or less gives 0.
        /// </summary>
        private static int GetReadableLength(BiffReader br, int length)
        {
            long remaining = br.Size - br.Position;
            if (length <= 0 || remaining <= 0)
                return 0;
            return length > remaining ? (int)remaining : length;
        }

        /// <summary>
        /// Maps a store type byte: 5 to JPEG, 6 to PNG, 7 to BMP, and any other value to GIF.
        /// </summary>
        internal static ImageFormat GetImageFormat(byte type)
        {
            switch (type)
            {
                case 0x5:
                    return ImageFormat.Jpeg;
                case 0x6:
                    return ImageFormat.Png;
                case 0x7:
                    return ImageFormat.Bmp;
                default:
                    return ImageFormat.Gif;
            }
        }
    }
}
