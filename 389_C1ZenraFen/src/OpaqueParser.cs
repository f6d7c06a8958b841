/*
 * Walks the raw drawing-related BIFF records of a book or sheet (OBJ, drawing, NOTE, IMDATA, TXO,
 * CONTINUE) and builds shape, picture and comment objects from them. Each record it consumes is
 * removed from the list, and the rest stay in place. Parse moves a cursor over the shared
 * OpaqueRecordList and sends drawing records to EscherRead and OBJ records to ObjectRead. Both of
 * those write into the single _shape field, which carries a shape begun in one record into the
 * records after it. Comment text boxes found by EscherRead wait in _comments until a NOTE record
 * with a matching id attaches them to the sheet. Decoded images go into the book's image lists,
 * filling null placeholders that were reserved earlier.
 */
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System;

namespace C1.ZenraFen
{
    /// <summary>
    /// Built with the record list and a C1XLBook or XLSheet owner; Parse then consumes the list
    /// through its shared cursor.
    /// </summary>
    class OpaqueParser
    {
        /// <summary>
        /// Comment shapes built from a client-textbox drawing record followed by a TXO. Each one
        /// stays here until a NOTE record with a matching object id claims it and removes it.
        /// </summary>
        List<XLCommentShape> _comments;
        OpaqueRecordList _opaqueTable;
        /// <summary>
        /// Raw sub-records of the last OBJ read, keyed by subtype. They are cleared at the start of
        /// each ObjectRead and copied into an opaque shape that has no subtypes yet.
        /// </summary>
        Dictionary<ObjectSubType, byte[]> _subTypes;
        /// <summary>
        /// Shape currently being built. EscherRead resets it to null and sets it from a
        /// shape-header record, or ObjectRead sets it for a picture. Later anchor, property, OBJ
        /// and IMDATA records then fill in this same object.
        /// </summary>
        XLShape _shape;
        object _owner;

        internal OpaqueParser(OpaqueRecordList opaqueTable, object owner)
        {
            _comments = new List<XLCommentShape>();
            _subTypes = new Dictionary<ObjectSubType, byte[]>();
            _opaqueTable = opaqueTable;
            _owner = owner;
        }

        /// <summary>
        /// Gives the owner itself or the owning sheet's book, and null for any other owner. Parse
        /// dereferences it without a check, so Parse needs a book or sheet owner.
        /// </summary>
        internal C1XLBook Book
        {
            get
            {
                if (_owner is C1XLBook)
                {
                    return (C1XLBook) _owner;
                }
                if (_owner is XLSheet)
                {
                    return ((XLSheet) _owner).Book;
                }
                return null;
            }
        }

        /// <summary>
        /// Null when the owner is the book. The NOTE, IMDATA, anchor and shape branches use Sheet
        /// directly, so those records expect a sheet owner.
        /// </summary>
        internal XLSheet Sheet
        {
            get
            {
                if (_owner is XLSheet)
                {
                    return ((XLSheet) _owner);
                }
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
        /// Each pass handles CurrentRecord and then does one of two things. NextRecord leaves the
        /// record in place, or DeleteRecord removes it with its linked CONTINUE records and leaves
        /// the cursor on the record that followed. The loop ends once the cursor runs past the end.
        /// </summary>
        internal void Parse()
        {
            if (_opaqueTable == null || _opaqueTable.Count == 0)
            {
                return;
            }

            // Starts true only when the book already holds images, and turns true once EscherRead
            // links a shape. While it is true, OBJ, TXO and drawing records that are handled get
            // deleted instead of skipped.
            bool isParseSheet = Book._images.Count > 0;
            // Stays true until a drawing record links a shape. After that, unhandled records no
            // longer switch sheet mode off.
            bool parImages = true;

            while (_opaqueTable.CurrentRecord != null)
            {
                OpaqueRecord record = _opaqueTable.CurrentRecord;
                using (MemoryStream ms = new MemoryStream(record.Buffer))
                {
                    BiffReader br = new BiffReader(ms, _opaqueTable);
                    XLComment comment;
                    switch (br.Code)
                    {
                        // An OBJ is deleted only when ObjectRead reports that it applied object
                        // data or built a picture; otherwise it is kept.
                        case BiffCode.OBJ:
                            if (isParseSheet && ObjectRead(br))
                            {
                                _opaqueTable.DeleteRecord();
                                break;
                            }
                            else
                            {
                                _opaqueTable.NextRecord();
                                break;
                            }
                        case BiffCode.MSODRAWINGSELECTION:
                            _opaqueTable.DeleteRecord();
                            break;
                        case BiffCode.CONTINUE:
                        case BiffCode.MSODRAWINGGROUP:
                        case BiffCode.MSODRAWING:
                        case BiffCode.MSODRAWINGEX:
                            // A CONTINUE is read as drawing data only in sheet mode, and only when
                            // its first four bytes match the value expected before the OBJ or TXO
                            // that follows. Any other CONTINUE is skipped, and `continue` simply
                            // restarts the loop on the next record.
                            if (br.Code == BiffCode.CONTINUE)
                            {
                                if (!isParseSheet)
                                {
                                    _opaqueTable.NextRecord();
                                    break;
                                }
                                var la = _opaqueTable.PeekNextRecord;
                                if (la != null && record.Buffer.Length >= 4)
                                {
                                    var buf = record.Buffer;
                                    var hi = la;
                                    // The first four bytes are read little-endian; for example,
                                    // bytes 0F 00 04 F0 give 0xF004000F.
                                    var opt = (uint)((buf[3] << 24) + (buf[2] << 16) + (buf[1] << 8) + buf[0]);
                                    if (!(hi.Code == BiffCode.OBJ && opt == 0xF004000F) &&
                                        !(hi.Code == BiffCode.TXO && opt == 0xF00D0000))
                                    {
                                        _opaqueTable.NextRecord();
                                        continue;
                                    }
                                }
                            }
                            else if (br.Code == BiffCode.MSODRAWINGEX && record.Buffer.Length >= 14)
                            {
                                br.ReadBytes(14);
                            }
                            // A true result means EscherRead linked an image or shape. The record
                            // is then deleted, and sheet mode is switched on for the OBJ and TXO
                            // records that follow.
                            if (EscherRead(br, br.Code == BiffCode.MSODRAWINGEX))
                            {
                                _opaqueTable.DeleteRecord();
                                parImages = false;
                                isParseSheet = true;
                            }
                            else
                            {
                                // Nothing was linked, so the record is removed in sheet mode and
                                // kept otherwise.
                                if (isParseSheet)
                                {
                                    _opaqueTable.DeleteRecord();
                                }
                                else
                                {
                                    _opaqueTable.NextRecord();
                                }

                                // An OBJ right after an unlinked drawing record gets the same
                                // treatment, so ObjectRead never reads it.
                                record = _opaqueTable.CurrentRecord;
                                if (record != null && record.Code == BiffCode.OBJ)
                                {
                                    if (isParseSheet)
                                    {
                                        _opaqueTable.DeleteRecord();
                                    }
                                    else
                                    {
                                        _opaqueTable.NextRecord();
                                    }
                                }
                            }
                            break;
                        // The low 10 bits of the note's object id are compared with pending
                        // comment-shape ids; for example, ObjectId 1025 matches shape id 1. On a
                        // match the comment joins the sheet, the NOTE is deleted, and every record
                        // gathered for that text box leaves the table. The foreach breaks right
                        // after Remove, so the changed list is not enumerated again.
                        case BiffCode.NOTE:
                            bool isComment = false;
                            comment = new XLComment(br);
                            foreach (XLCommentShape comm in _comments)
                            {
                                if (comm.Id == (1023 & comment.ObjectId))
                                {
                                    comment.TextBox = comm;

                                    Sheet.Comments.Add(comment);
                                    _comments.Remove(comm);

                                    _opaqueTable.DeleteRecord();

                                    foreach (OpaqueRecord rec in comm.Records)
                                    {
                                        var idx = _opaqueTable.IndexOf(rec);
                                        if (idx >= 0)
                                        {
                                            _opaqueTable.RemoveAt(idx);
                                            // Removing a record that sits before the cursor shifts
                                            // the cursor back by one, so CurrentRecord keeps
                                            // pointing at the same record.
                                            if (idx < _opaqueTable._currentIndex)
                                            {
                                                _opaqueTable._currentIndex--;
                                            }
                                        }
                                    }
                                    isComment = true;
                                    break;
                                }
                            }
                            // A NOTE with no matching text box is kept.
                            if (!isComment)
                            {
                                _opaqueTable.NextRecord();
                                break;
                            }
                            break;
                        // Skips two 16-bit fields, then reads a 32-bit byte count. The count is
                        // clamped to the bytes left: with 500 left, a count of 600 or −1 becomes
                        // 500.
                        case BiffCode.IMDATA:
                            br.ReadInt16();
                            br.ReadInt16();
                            int offset = br.ReadInt32();
                            int imDataAvailable = (int)Math.Max(0, br.Size - br.Position);
                            if (offset < 0 || offset > imDataAvailable)
                            {
                                offset = imDataAvailable;
                            }

                            // The stream stays open for the lifetime of the image.
                            Image img = Image.FromStream(new MemoryStream(br.ReadBytes(offset)));
                            if (img != null)
                            {
                                // The image is appended to the book's list. If the current shape
                                // is a picture, it receives the image and is added to the sheet
                                // once.
                                Book._images.Add(img);
                                if (_shape is XLPictureShape)
                                {
                                    ((XLPictureShape) _shape)._img = img;
                                    if (!Sheet.Shapes.Contains(_shape))
                                    {
                                        Sheet.Shapes.Add(_shape);
                                    }
                                }
                            }
                            // The IMDATA record itself is always kept.
                            _opaqueTable.NextRecord();
                            break;
                        // In sheet mode a TXO is deleted with its CONTINUE records; otherwise it
                        // is kept.
                        case BiffCode.TXO:
                            if (isParseSheet)
                            {
                                _opaqueTable.DeleteRecord(_opaqueTable._currentIndex);
                            }
                            else
                            {
                                _opaqueTable.NextRecord();
                                isParseSheet = false;
                            }
                            break;
                        // Any other record is kept. If no drawing record has linked yet, it also
                        // ends sheet mode, so the OBJ and TXO records after it are kept.
                        default:
                            if (isParseSheet && br.Code == BiffCode.TXO)
                            {
                                _opaqueTable.DeleteRecord(_opaqueTable._currentIndex);
                            }
                            else
                            {
                                _opaqueTable.NextRecord();
                                if (!parImages)
                                {
                                    isParseSheet = false;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the OBJ sub-records one after another, each with a 16-bit subtype and a 16-bit
        /// length. After each one the reader jumps to the start of its data plus that length, so
        /// unread fields are skipped. Returns true when common object data reached the current
        /// shape or a zero-length Button built a picture. ListBoxData forces false, and End returns
        /// the result so far. Exceptions still propagate after the finally block.
        /// </summary>
        internal bool ObjectRead(BiffReader br)
        {
            bool ret = false;
            _subTypes.Clear();
            try
            {
                while (true)
                {
                    var subType = (ObjectSubType)br.ReadInt16();
                    int subLength = br.ReadInt16();
                    // This holds the position where the sub-record's data starts, not a length.
                    long length = br.Position;

                    switch (subType)
                    {
                        // Only with a current shape are its id, option flags and 64-bit extended
                        // flags (high 32 bits read first) applied; otherwise the data is left to
                        // the jump.
                        case ObjectSubType.CommonObjectData:
                            byte len = (byte) br.ReadInt16();
                            if (_shape != null)
                            {
                                _shape._id = br.ReadInt16();
                                _shape.ObjectOptionFlags = (ObjectOptionFlags) br.ReadInt16();
                                _shape.ObjectOptionExFlags = (((long) br.ReadInt32() << 32) + br.ReadInt32());
                                ret = true;
                            }
                            break;
                        // A zero-length Button is parsed as a two-corner cell anchor, and the
                        // method returns at once without the length jump. When the first field's
                        // low byte is 8, a picture shape is built, using the book's last image
                        // (null if the list is empty).
                        case ObjectSubType.Button:
                            if (subLength == 0)
                            {
                                byte option1 = (byte) br.ReadInt16();
                                br.ReadInt16();
                                br.ReadInt16();
                                short col = br.ReadInt16();
                                short dx = br.ReadInt16();
                                short row = br.ReadInt16();
                                short dy = br.ReadInt16();
                                short colR = br.ReadInt16();
                                short dxR = br.ReadInt16();
                                short rowR = br.ReadInt16();
                                short dyR = br.ReadInt16();
                                br.ReadInt16();

                                if (option1 == 8)
                                {
                                    var sheet = (_owner as XLSheet);
                                    int imgCount = Book._images.Count;
                                    var backImg = (Image) null;
                                    if (imgCount > 0)
                                    {
                                        backImg = Book._images[imgCount - 1];
                                    }
                                    _shape = new XLPictureShape(Sheet, backImg);
                                    var psh = (XLPictureShape) _shape;

                                    // The id is the shape count before the add plus one; with 3
                                    // shapes already, the new picture gets id 4.
                                    _shape._id = 1 + Sheet.Shapes.Count;
                                    Sheet.Shapes.Add(_shape);

                                    _shape._col = col;
                                    _shape._row = row;
                                    _shape.StartPoint = new Point(dx, dy);

                                    // The end point is the difference of GetColumnWidth (or
                                    // GetRowHeight) for the end and start cells plus the end
                                    // offset. For example, 1200 − 900 + 50 gives 350.
                                    int rw = sheet.GetColumnWidth(colR) - sheet.GetColumnWidth(col);
                                    int rh = sheet.GetRowHeight(rowR) - sheet.GetRowHeight(row);
                                    rw += dxR;
                                    rh += dyR;
                                    _shape.EndPoint = new Point(rw, rh);

                                    // After 6 skipped bytes, single-byte palette indexes follow.
                                    // Line color, dash style and line width are set on the
                                    // picture, and the other bytes are read past.
                                    br.Position += 6;
                                    var fillColor = XLStyle.ColorFromIndex(br.ReadByte());
                                    var backColor = XLStyle.ColorFromIndex(br.ReadByte());
                                    br.ReadByte();
                                    br.ReadByte();
                                    psh.LineColor = XLStyle.ColorFromIndex(br.ReadByte());
                                    psh.DashedLineStyle = (XLShapeDashedLineStyleEnum) br.ReadByte();
                                    psh.LineWidth = br.ReadByte();
                                    br.ReadByte();
                                    br.ReadInt16();
                                    br.ReadInt16();
                                }

                                ret = true;
                                return ret;
                            }
                            else
                            {
                                _subTypes.Add(subType, br.ReadBytes(subLength));
                            }
                            break;
                        // These subtypes are stored raw in _subTypes so that the finally block can
                        // hand them to an opaque shape.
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
                            _subTypes.Add(subType, br.ReadBytes(subLength));
                            break;
                        // ListBoxData stops reading and reports false, so Parse keeps this OBJ
                        // record.
                        case ObjectSubType.ListBoxData:
                            ret = false;
                            return ret;
                        case ObjectSubType.End:
                            return ret;
                    }
                    br.Position = length + subLength;
                }
            }
            finally
            {
                // in case of error parsing, we leave default shapes, but add parsed subtypes if available to allow transfer default shapes to opaque
                if (_subTypes.Count > 0 && _shape is XLOpaqueShape && ((XLOpaqueShape)_shape).SubTypes.Count == 0)
                {
                    // Subtypes are copied only into an opaque shape whose own table is empty. A
                    // shape therefore keeps the subtypes of the first OBJ that supplied any.
                    foreach (var k in _subTypes.Keys)
                    {
                        ((XLOpaqueShape)_shape).SubTypes.Add(k, _subTypes[k]);
                    }
                    _subTypes.Clear();
                }
            }
        }

        /// <summary>
        /// Walks the drawing records in one BIFF record's buffer, each behind an 8-byte header:
        /// 16-bit bitfield, 16-bit type, 32-bit length. A header whose bitfield's low 4 bits are
        /// 0xF has its body read as nested records; other bodies get whatever part was not consumed
        /// skipped. recordSize tracks the bytes left. Returns true when an image was decoded, a
        /// non-opaque shape got properties, or a text box follows a comment shape; the shapes
        /// gathered are then added to the sheet.
        /// </summary>
        private bool EscherRead(BiffReader br, bool extended)
        {
            // A buffer shorter than one header links nothing.
            if (br.Size < 8)
            {
                return false;
            }

            // Png is the default until a 0xf007 record sets the format from its first type byte.
            // The blip branch uses it to pick the header layout.
            var imageFormat = System.Drawing.Imaging.ImageFormat.Png;
            List<XLShape> parentheEscherGroups = new List<XLShape>();

            int recordSize = br.Size;
            int length = 0;
            bool isLinked = false;
            _shape = null;

            while (recordSize > 0 && br.Position < br.Size)
            {
                // If the reader sits before the previous header's start, recordSize is recomputed
                // from the bytes actually left.
                if (length > br.Position)
                {
                    recordSize = (int)(br.Size - br.Position);
                }
                length = (int)br.Position;
                ushort bitfield = br.ReadUInt16();
                ushort recordType = br.ReadUInt16();
                int recordLength = br.ReadInt32();
                recordSize -= 8;

                // Парсинг блипа
                if (recordType >= 0xf018 && recordType <= 0xf117)
                {
                    // Skips 16 bytes first. EMF and WMF then skip 32 more bytes plus a compression
                    // byte and one other byte, 34 in all; a compression byte other than 0xFE sends
                    // the data through C1ZStreamReader. Other formats skip a single byte.
                    long blipPos = br.Position;
                    bool tiff = false;

                    br.ReadBytes(16);

                    int imgSize = recordLength - 16;

                    if (imageFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf) || imageFormat.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
                    {
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        byte comp = br.ReadByte();
                        br.ReadByte();
                        if (comp != 0xFE)
                        {
                            tiff = true;
                        }
                        imgSize -= 34;
                    }
                    else
                    {
                        br.ReadByte();
                        imgSize -= 1;
                    }

                    // The image size is clamped to the bytes left in the buffer; a negative size
                    // becomes that count too.
                    int blipAvailable = (int)Math.Max(0, br.Size - br.Position);
                    if (imgSize < 0 || imgSize > blipAvailable)
                    {
                        imgSize = blipAvailable;
                    }

                    var imgDataStream = new MemoryStream();
                    byte[] array = br.ReadBytes(imgSize);

                    // A BMP blip gets a 14-byte file header in front of it: "BM", file size
                    // imgSize + 14, four zero bytes, and the pixel offset. The offset is the
                    // info-header size (bytes 0–3) + 4 × color count (bytes 32–35) + 14, so 40
                    // with 0 colors gives 54 and 40 with 256 gives 1078. The 36-byte check keeps
                    // both fields in range.
                    if (imageFormat.Equals(System.Drawing.Imaging.ImageFormat.Bmp) && array.Length >= 36)
                    {
                        imgDataStream.WriteByte(0x42);
                        imgDataStream.WriteByte(0x4d);
                        int fileSize = imgSize + 14;
                        imgDataStream.WriteByte((byte)(fileSize & 0xff));
                        imgDataStream.WriteByte((byte)((fileSize >> 8) & 0xff));
                        imgDataStream.WriteByte((byte)((fileSize >> 16) & 0xff));
                        imgDataStream.WriteByte((byte)((fileSize >> 24) & 0xff));
                        imgDataStream.WriteByte(0);
                        imgDataStream.WriteByte(0);
                        imgDataStream.WriteByte(0);
                        imgDataStream.WriteByte(0);

                        int skipSize = array[0] + (array[1] << 8) + (array[2] << 16) + (array[3] << 24);
                        int nColors = array[32] + (array[33] << 8) + (array[34] << 16) + (array[35] << 24);
                        int offBits = skipSize + 4 * nColors + 14;
                        imgDataStream.WriteByte((byte)(offBits & 0xff));
                        imgDataStream.WriteByte((byte)((offBits >> 8) & 0xff));
                        imgDataStream.WriteByte((byte)((offBits >> 16) & 0xff));
                        imgDataStream.WriteByte((byte)((offBits >> 24) & 0xff));
                    }

                    imgDataStream.Write(array, 0, array.Length);
                    imgDataStream.Position = 0;
                    Image img = null;

                    if ( imageFormat.Equals(System.Drawing.Imaging.ImageFormat.Emf) || imageFormat.Equals(System.Drawing.Imaging.ImageFormat.Wmf))
                    {
                        if (tiff)
                        {
                            img = System.Drawing.Image.FromStream(new C1.Zip.C1ZStreamReader(imgDataStream));
                        }
                        else
                        {
                            img = System.Drawing.Image.FromStream(imgDataStream);
                        }
                    }
                    else
                    {
                        img = System.Drawing.Image.FromStream(imgDataStream);
                    }

                    // With extended set, the image fills a trailing null in the header/footer list
                    // or is appended to it. Otherwise it fills every trailing null placeholder in
                    // _images, stopping at the first non-null, so [a, null, null] becomes [a, img,
                    // img]; with no placeholders it is appended.
                    if (img != null)
                    {
                        isLinked = true;
                        if (extended)
                        {
                            var nImages = Book._hfImages.Count;
                            if (nImages > 0 && Book._hfImages[nImages - 1] == null)
                            {
                                Book._hfImages[nImages - 1] = img;
                            }
                            else
                            {
                                Book._hfImages.Add(img);
                            }
                        }
                        else
                        {
                            int count = 0;
                            for (int i = Book._images.Count; i > 0; i--)
                            {
                                if (Book._images[i-1] != null)
                                    break;
                                Book._images[i-1] = img;
                                count++;
                            }
                            if (count == 0)
                            {
                                Book._images.Add(img);
                            }
                            if ((_shape is XLPictureShape) && ((XLPictureShape)_shape).Image == null)
                            {
                                ((XLPictureShape)_shape)._img = img;
                            }
                        }
                    }
                    // The body read here is not skipped again below.
                    long blipRead = br.Position - blipPos;
                    // Bytes already consumed are taken off both counters, so the generic skip
                    // below only passes over what remains.
                    recordSize -= (int)blipRead;
                    recordLength -= (int)blipRead;
                }
                else if (recordType == 0xf007 && 36 <= recordSize && 36 <= recordLength)
                {
                    long cb = br.Position;
                    var imgType = GetImageFormat(br.ReadByte());
                    var imgType2 = GetImageFormat(br.ReadByte());
                    imageFormat = imgType;
                    br.ReadBytes(16);
                    br.ReadInt16();
                    br.ReadInt32();
                    br.ReadInt32();
                    br.ReadInt32();
                    byte flags = br.ReadByte();
                    br.ReadByte();
                    byte cbName = br.ReadByte();
                    br.ReadByte();

                    if (extended)
                    {
                        Book._hfImages.Add(null);
                    }
                    else
                    {
                        Book._images.Add(null);
                    }
                    recordSize -= (int)(br.Position - cb);
                    recordLength = 0;
                }
                // Косвенный способ определения размеров элемента рисунка
                else if (recordType == 0xf010 && recordSize >= recordLength && 0x12 <= recordLength)
                {
                    long pos = br.Position;
                    var spFlags = br.ReadInt16();
                    if (_shape != null)
                    {
                        _shape.AnchorType = (AnchorType)((ushort)spFlags & 7);
                    }
                    int fromCol = br.ReadInt16();
                    int fromColOff = br.ReadInt16();
                    int fromRow = br.ReadInt16();
                    int fromRowOff = br.ReadInt16();
                    int toCol = br.ReadInt16();
                    int toColOff = br.ReadInt16();
                    int toRow = br.ReadInt16();
                    int toRowOff = br.ReadInt16();

                    if (_shape != null)
                    {
                        ((XLShape)_shape)._col = fromCol;
                        ((XLShape)_shape)._row = fromRow;
                        int x = ((XLSheet)Sheet).GetFromDeltaX(fromCol, fromColOff);
                        int y = ((XLSheet)Sheet).GetFromDeltaY(fromRow, fromRowOff);
                        ((XLShape)_shape).StartPoint = new Point(x, y);

                        x = ((XLSheet)Sheet).GetColumnWidth(toCol) - ((XLSheet)Sheet).GetColumnWidth(fromCol);
                        y = ((XLSheet)Sheet).GetRowHeight(toRow) - ((XLSheet)Sheet).GetRowHeight(fromRow);
                        x += ((XLSheet)Sheet).GetFromDeltaX(toCol, toColOff);
                        y += ((XLSheet)Sheet).GetFromDeltaY(toRow, toRowOff);
                        ((XLShape)_shape).EndPoint = new Point(x, y);
                    }

                    long rl = br.Position - pos;
                    recordSize -= (int)rl;
                    recordLength -= (int)rl;
                }
                else if (recordType == 0xf010 && recordSize >= recordLength && 8 == recordLength)
                {
                    long pos = br.Position;

                    int x = br.ReadInt32();
                    int y = br.ReadInt32();

                    if (_shape != null)
                    {
                        _shape.StartPoint = new Point(0, 0);
                        _shape.EndPoint = new Point(C1XLBook.PixelsToTwips(x), C1XLBook.PixelsToTwips(y));
                    }

                    long rl = br.Position - pos;
                    recordSize -= (int)rl;
                    recordLength -= (int)rl;
                }
                else if (recordType == 0xf00f && 24 <= recordSize && 16 <= recordLength)
                {
                    return false;
                }
                // Проверка на объект с доп. параметрами
                else if (recordType == 0xf00b || recordType == 0xf122)
                {
                    int complexData = 0;
                    int complexLength = 0;
                    int complexImageFormat = 0;

                    var simple = new Dictionary<ushort, int>();

                    while (recordLength >= 6 + complexLength && recordSize >= 6 + complexLength)
                    {
                        ushort id = br.ReadUInt16();
                        recordLength -= 6;
                        recordSize -= 6;
                        if ((id & 0x8000) == 0)
                        {
                            int value = br.ReadInt32();
                            if (!simple.ContainsKey(id))
                            {
                                simple.Add(id, value);
                            }
                        }
                        else
                        {
                            int len = br.ReadInt32();
                            if (((id & 0xfff) == 0x105) || ((id & 0xfff) == 0x380) || ((id & 0xfff) == 0x381))
                            {
                                complexData += len;
                            }
                            else if ((id & 0xfff) == 0x382)
                            {
                                complexImageFormat = len;
                            }
                            complexLength += len;
                        }
                    }
                    // Only 0xf00b properties are applied. For header/footer drawings, Book._images
                    // points at the header/footer list during ParseProperties and is restored
                    // afterwards.
                    if (_shape != null && recordType == (ushort)0xf00b)
                    {
                        if (extended)
                        {
                            var imgs = Book._images;
                            Book._images = Book._hfImages;
                            _shape.ParseProperties(simple);
                            Book._images = imgs;
                        }
                        else
                        {
                            _shape.ParseProperties(simple);
                        }

                        // A visible comment shape leaves the pending lists, and its base shape
                        // becomes the current shape. A non-comment shape links unless it is
                        // opaque.
                        if (_shape is XLCommentShape)
                        {
                            var cs = (XLCommentShape)_shape;
                            if (cs.Visible)
                            {
                                if (_comments.Contains(cs))
                                {
                                    _comments.Remove(cs);
                                }
                                if (parentheEscherGroups.Contains(_shape))
                                {
                                    parentheEscherGroups.Remove(_shape);
                                }
                                _shape = ((XLCommentShape)_shape).BaseShape;
                            }
                        }
                        else
                        {
                            isLinked = !(_shape is XLOpaqueShape);
                        }
                    }

                    // Complex data is consumed in chunks capped by the bytes left. An even-length
                    // chunk yields complexData / 2 characters split at NUL: file name, name and
                    // description for a picture, or name and description for other shapes. For
                    // 0xf122 and an opaque shape, the raw chunk is stored instead. The position is
                    // always reset to the chunk's end.
                    while (complexLength > 0 && recordSize > 0)
                    {
                        int cch = complexLength > recordSize ? recordSize : complexLength;
                        long ccl = br.Position + cch;
                        if ((cch % 2) == 0)
                        {
                            if (complexData > 0)
                            {
                                var desc = br.ReadText(true, complexData / 2).Split((char)0);
                                if (_shape is XLPictureShape)
                                {
                                    ((XLPictureShape)_shape).FileName = desc[0];
                                    _shape.Name = desc.Length >= 2 ? desc[1] : string.Empty;
                                    _shape.Description = desc.Length >= 3 ? desc[2] : string.Empty;
                                }
                                else if (_shape != null)
                                {
                                    _shape.Description = desc.Length >= 2 ? desc[1] : string.Empty;
                                    _shape.Name = desc.Length >= 1 ? desc[0] : string.Empty;
                                }
                            }

                            if (_shape != null && complexImageFormat > 0)
                            {
                                _shape.Hyperlink = XLHyperlink.GetLoadedLink(br);
                            }
                        }
                        if (_shape is XLOpaqueShape && recordType == 0xf122)
                        {
                            ((XLOpaqueShape)_shape).UDefPropData = br.ReadBytes(cch);
                        }
                        br.Position = ccl;

                        complexLength -= cch;
                        recordLength -= cch;
                        recordSize -= cch;
                    }

                    // Header/footer shapes go to the print settings (as null when they are not
                    // pictures). Other non-comment shapes are gathered once, to join the sheet if
                    // this record links.
                    if (_shape != null && extended)
                    {
                        Sheet.PrintSettings.SetPicture(_shape as XLPictureShape);
                    }
                    else
                    {
                        if (!(_shape is XLCommentShape) && _shape != null && !parentheEscherGroups.Contains(_shape))
                        {
                            parentheEscherGroups.Add(_shape);
                        }
                    }
                }
                else if (recordType == 0xf00a)
                {
                    ShapeType shapeType = (ShapeType)(ushort)(bitfield >> 4);

                    switch (shapeType)
                    {
                        case ShapeType.PictureFrame:
                            _shape = new XLPictureShape(Sheet);
                            break;
                        // A host control aborts the walk and returns false.
                        case ShapeType.HostControl:
                            return false;
                        case ShapeType.None:
                            _shape = null;
                            break;
                        default:
                            _shape = new XLOpaqueShape(Sheet);
                            ((XLOpaqueShape) _shape).SetShapeType(shapeType);
                            // For a client-textbox shape, the scan goes forward from the current
                            // record over the non-CONTINUE records. The first TXO reached becomes
                            // a comment shape loaded from the TXO and its CONTINUE buffers. If
                            // that load throws, the scan stops and the shape stays opaque. The
                            // scan also stops at an OBJ that isn't the first non-CONTINUE record,
                            // or an MSODRAWING that isn't the second.
                            if (_shape.IsClientTextbox)
                            {
                                int objectCounter = 0;
                                for (int i = _opaqueTable._currentIndex + 1; i < _opaqueTable.Count; i++)
                                {
                                    if (_opaqueTable[i].Code == BiffCode.TXO)
                                    {
                                        _shape.LinkRecord = _opaqueTable[i];
                                    }
                                    if (_opaqueTable[i].Code != BiffCode.CONTINUE)
                                    {
                                        objectCounter++;
                                        if (_opaqueTable[i].Code == BiffCode.TXO)
                                        {
                                            var cs = new XLCommentShape(Sheet, null);
                                            cs.BaseShape = _shape;
                                            using (var strm = new MemoryStream(_opaqueTable.GetBuffer(i)))
                                            {
                                                var brc = new BiffReader(strm, _opaqueTable[i].Code);
                                                try
                                                {
                                                    cs.TxoLoad(brc);
                                                }
                                                catch (Exception)
                                                {
                                                    cs = null; // assume error loading comment
                                                }
                                            }
                                            if (cs == null)
                                            {
                                                break;
                                            }
                                            _comments.Add(cs);
                                            _shape = cs;
                                            // collect the records up to the comment TXO and its CONTINUE records
                                            int j = _opaqueTable._currentIndex;
                                            while (j < _opaqueTable.Count && (j <= i || _opaqueTable[j].Code == BiffCode.CONTINUE))
                                            {
                                                cs.Records.Add(_opaqueTable[j]);
                                                j++;
                                            }
                                            // The comment's link record is the first record after
                                            // the gathered run, if one exists.
                                            if (j < _opaqueTable.Count)
                                            {
                                                cs.LinkRecord = _opaqueTable[j];
                                            }
                                            break;
                                        }
                                        if ((objectCounter != 1 && _opaqueTable[i].Code == BiffCode.OBJ)
                                            ||
                                            (objectCounter != 2 && _opaqueTable[i].Code == BiffCode.MSODRAWING))
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            break;
                    }

                    // The id is the low 10 bits of the identifier; 0x0402 gives 2. The shape is
                    // also registered on the current record's Shapes.
                    ushort identifier = br.ReadUInt16();
                    if (_shape != null)
                    {
                        int id = 1023 & identifier;
                        if (id == Sheet.Shapes.Count + 1)
                        {
                            _shape._id = 1 + Sheet.Shapes.Count;
                        }
                        else
                        {
                            _shape._id = id;
                        }
                        if (br._opaqueTable != null && !br._opaqueTable.CurrentRecord.Shapes.Contains(_shape._id))
                        {
                            br._opaqueTable.CurrentRecord.Shapes.Add(_shape);
                        }
                    }

                    // The rest of the 8-byte body is read here, so the generic skip has nothing
                    // left to pass over.
                    br.ReadInt32();
                    br.ReadUInt16();

                    recordLength -= 8;
                    recordSize -= 8;
                }
                else if (recordType == 0xf00d)
                {
                    var c = Sheet.Shapes.Count;
                    if (c > 0 && Sheet.Shapes[c - 1] is XLCommentShape)
                    {
                        isLinked = true;
                    }
                }
                else if (recordType == 0xf012)
                {
                    br.Position += 24;
                    recordLength -= 24;
                    recordSize -= 24;
                }
                else if (recordType == 0xf002 && recordLength > 0 && recordSize == recordLength)
                {
                    continue;
                }

                // Skips whatever part of a non-container body was not consumed, capped at the
                // bytes left.
                if ((bitfield & 0xf) != 0xf && recordSize >= 0)
                {
                    int cch = recordLength > recordSize ? recordSize : recordLength;
                    if (cch > 0)
                    {
                        br.Position += cch;
                        recordSize -= cch;
                    }
                }
            }

            if (isLinked)
            {
                foreach (var d in parentheEscherGroups)
                {
                    if (!Sheet.Shapes.Contains(d))
                    {
                        Sheet.Shapes.Add(d);
                    }
                }
            }
            return isLinked;
        }

        /// <summary>
        /// Maps a stored image-type byte to a GDI+ format; any value not listed (0x04, for example)
        /// maps to Gif.
        /// </summary>
        static internal System.Drawing.Imaging.ImageFormat GetImageFormat(byte type)
        {
            switch (type)
            {
                case 0x02:
                    return System.Drawing.Imaging.ImageFormat.Emf;
                case 0x03:
                    return System.Drawing.Imaging.ImageFormat.Wmf;
                case 0x05:
                    return System.Drawing.Imaging.ImageFormat.Jpeg;
                case 0x06:
                    return System.Drawing.Imaging.ImageFormat.Png;
                case 0x07:
                    return System.Drawing.Imaging.ImageFormat.Bmp;
                default:
                    return System.Drawing.Imaging.ImageFormat.Gif;
            }
        }
    }
}
