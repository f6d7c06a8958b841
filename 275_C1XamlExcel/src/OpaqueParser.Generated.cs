/*
 * Walks a book's or sheet's list of raw BIFF records and turns drawing, object, note and image
 * records into picture, opaque and comment shapes and into the book's image lists. Records it
 * consumes are removed from the list. Parse moves a cursor over the list and hands each record to
 * a reader. Drawing records go to EscherRead, which builds the current shape in _shape, and OBJ
 * records go to ObjectRead, which fills in that same shape. Comment shapes wait in _comments until
 * a NOTE record with a matching id arrives. Drawing images get an empty slot first, and a later
 * image record fills it.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Excel
{
    internal class OpaqueParser
    {
        #region fields

        /// <summary>
        /// Comment shapes built from a text-box drawing record that still wait for their NOTE
        /// record; a NOTE whose object id matches takes its entry out of this list and attaches it.
        /// </summary>
        List<XLCommentShape> _comments = new List<XLCommentShape>();
        /// <summary>
        /// The record list being walked; its current index is the cursor that Parse advances and
        /// that the NOTE and text-box code read and adjust directly.
        /// </summary>
        OpaqueRecordList _opaqueTable;
        /// <summary>
        /// Raw payload of each OBJ sub-record kept by the last ObjectRead call, keyed by sub-record
        /// type; copied into an opaque shape at the end of that call.
        /// </summary>
        Dictionary<ObjectSubType, byte[]> _subTypes = new Dictionary<ObjectSubType, byte[]>();
        /// <summary>
        /// Shape most recently created by EscherRead or ObjectRead; it carries over between
        /// records, so an OBJ, IMDATA or property record updates whichever shape the preceding
        /// drawing record set up.
        /// </summary>
        XLShape _shape;
        /// <summary>
        /// Either a C1XLBook or an XLSheet; Book and Sheet derive from it.
        /// </summary>
        object _owner;

        #endregion

        #region initialzation

        /// <summary>
        /// Only stores its arguments; nothing is read until Parse runs.
        /// </summary>
        internal OpaqueParser(OpaqueRecordList opaqueTable, object owner)
        {
            _opaqueTable = opaqueTable;
            _owner = owner;
        }

        #endregion

        #region properties

        internal C1XLBook Book
        {
            get
            {
                // A book owner is returned as is, a sheet owner yields its Book, and anything else
                // yields null.
                return _owner is C1XLBook ? _owner as C1XLBook : _owner is XLSheet ? ((XLSheet)_owner).Book : null;
            }
        }

        internal XLSheet Sheet
        {
            get
            {
                // Null when the owner is a book; the code below that calls members of Sheet uses
                // this value directly.
                return _owner is XLSheet ? _owner as XLSheet : null;
            }
        }

        internal XLShape Shape
        {
            // Exposes the shape left by the last parsed record.
            get { return _shape; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Loops while the list has a current record, and every branch of the switch ends in
        /// DeleteRecord or NextRecord; a new branch must do the same or the loop sees the same
        /// record again. Records this parser consumes are deleted, and records it leaves are
        /// stepped over and stay in the list.
        /// </summary>
        internal void Parse()
        {
            // Returns before Book is read, so an empty list needs no owner at all.
            if (_opaqueTable == null || _opaqueTable.Count == 0) return;

            // isPicture starts true only if the book already holds images, and it decides whether
            // OBJ, CONTINUE and TXO records are consumed. isDef stays true until the first
            // successful drawing read; after that, any unhandled record turns isPicture off again.
            bool isPicture = Book._images.Count > 0;
            bool isDef = true;
            while ((_opaqueTable.CurrentRecord) != null)
            {
                OpaqueRecord opr = _opaqueTable.CurrentRecord;

                using (var ms = new System.IO.MemoryStream(opr.Buffer))
                {
                    // Each record's buffer gets its own reader; the list is passed too, and
                    // EscherRead reaches it as br._opaqueTable.
                    BiffReader br = new BiffReader(ms, _opaqueTable);

                    switch (br.Code)
                    {
                        case BiffCode.OBJ:

                            // ObjectRead runs only in picture mode, and the OBJ is deleted only
                            // when it reports that it filled the current shape.
                            if (isPicture && ObjectRead(br))
                                _opaqueTable.DeleteRecord();
                            else
                            {
                                _opaqueTable.NextRecord();
                            }
                            break;
                        case BiffCode.MSODRAWINGSELECTION:
                            // Selection records are always dropped.
                            _opaqueTable.DeleteRecord();
                            break;
                        case BiffCode.MSODRAWINGGROUP:
                        case BiffCode.MSODRAWING:
                        case BiffCode.MSODRAWINGEX:
                        case BiffCode.CONTINUE:
                            {
                                // A CONTINUE counts as drawing data only in picture mode, and then
                                // only when it matches the record after it.
                                if (br.Code == BiffCode.CONTINUE)
                                {
                                    if (!isPicture)
                                    {
                                        _opaqueTable.NextRecord();
                                        break;
                                    }

                                    // The first four bytes are put together low byte first, e.g.
                                    // bytes 0F 00 04 F0 give 0xF004000F. Only that value before an
                                    // OBJ, or 0xF00D0000 before a TXO, lets the record through to
                                    // EscherRead. A missing next record or a buffer under four
                                    // bytes also lets it through.
                                    if (_opaqueTable.PeekNextRecord != null && opr.Buffer.Length >= 4)
                                    {
                                        var buf = opr.Buffer;

                                        var nextRecord = _opaqueTable.PeekNextRecord;
                                        UInt32 pID = ((UInt32)buf[3] << 24) + ((UInt32)buf[2] << 16) + ((UInt32)buf[1] << 8) + buf[0];
                                        if (nextRecord.Code == BiffCode.OBJ && pID == 0xF004000F)
                                        {
                                        }
                                        else if (nextRecord.Code == BiffCode.TXO && pID == 0xF00D0000)
                                        {
                                        }
                                        else
                                        {
                                            _opaqueTable.NextRecord();
                                            break;
                                        }
                                    }
                                }

                                // MSODRAWINGEX data goes to the header/footer image list. On
                                // success the record is consumed, picture mode is switched on and
                                // isDef is cleared. The break then leaves a following OBJ for
                                // ObjectRead on the next pass.
                                if (EscherRead(br, br.Code == BiffCode.MSODRAWINGEX))
                                {
                                    _opaqueTable.DeleteRecord();
                                    isDef = false;
                                    isPicture = true;
                                    break;
                                }
                                else if (isPicture)
                                {
                                    _opaqueTable.DeleteRecord();
                                }
                                else
                                {
                                    _opaqueTable.NextRecord();
                                }

                                // After a failed read the record has been deleted or skipped, so
                                // the current record is now the one after it; an OBJ there is
                                // deleted or skipped the same way without being parsed.
                                opr = _opaqueTable.CurrentRecord;

                                if (opr != null && opr.Code == BiffCode.OBJ)
                                {
                                    if (isPicture)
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
                        case BiffCode.NOTE:
                            bool isFind = false;
                            // The NOTE is matched to a pending comment shape by object id; on a
                            // match the comment joins the sheet and every record the shape
                            // collected is removed as well.
                            XLComment newComment = new XLComment(br);
                            foreach (XLCommentShape comment in _comments)
                            {
                                if (comment.Id == newComment.ObjectId)
                                {
                                    newComment.TextBox = comment;
                                    Sheet.Comments.Add(newComment);
                                    // Removing from _comments inside the foreach works only
                                    // because the loop breaks right after; going on with the
                                    // enumeration would throw.
                                    _comments.Remove(comment);
                                    _opaqueTable.DeleteRecord();
                                    foreach (OpaqueRecord rec in comment.Records)
                                    {
                                        // Each removal before the cursor shifts later records down
                                        // by one, so _currentIndex is lowered to keep pointing at
                                        // the same record; e.g. removing index 3 while the cursor
                                        // is at 5 moves it to 4.
                                        int index = _opaqueTable.IndexOf(rec);
                                        if (index >= 0)
                                        {
                                            _opaqueTable.RemoveAt(index);
                                            if (index < _opaqueTable._currentIndex)
                                                _opaqueTable._currentIndex--;
                                        }
                                    }
                                    isFind = true;
                                    break;
                                }
                            }

                            // A NOTE with no pending shape stays in the list.
                            if (!isFind)
                                _opaqueTable.NextRecord();
                            break;
                        case BiffCode.IMDATA:
                            // Two 16-bit fields are skipped; the 32-bit value after them is the
                            // data length, and a negative length is treated as zero so ReadBytes
                            // gets a valid count.
                            br.ReadInt16();
                            br.ReadInt16();
                            int size = br.ReadInt32();
                            if (size < 0) size = 0;
                            WriteableBitmap img = null;

                            // ReadBytes moves the reader past the image data.
                            byte[] bytes = br.ReadBytes(size);
                            using (System.IO.MemoryStream ms1 = new System.IO.MemoryStream(bytes))
                            {
                                try
                                {
                                    img = new WriteableBitmap(1, 1);
                                    // we cannot read images width and height directly, so we use a fictive bitmap
                                }
                                finally
                                {
                                    if (ms1 != null) ((IDisposable)ms1).Dispose();
                                }
                            }

                            if (img != null)
                            {
                                // The image is appended to the book; when the current shape is a
                                // picture, the image is attached and the shape is added to the
                                // sheet once.
                                Book._images.Add(img);
                                if (_shape is XLPictureShape)
                                {
                                    ((XLPictureShape)_shape)._img = img;
                                    if (!Sheet.Shapes.Contains(_shape)) Sheet.Shapes.Add(_shape);
                                }
                            }

                            _opaqueTable.NextRecord();
                            break;
                        default:
                            {
                                // In picture mode a TXO is consumed along with the drawing it
                                // follows; any other record is kept, and after a successful
                                // drawing read it also ends picture mode.
                                if (isPicture && br.Code == BiffCode.TXO)
                                    _opaqueTable.DeleteRecord(_opaqueTable._currentIndex);
                                else
                                {
                                    _opaqueTable.NextRecord();
                                    if (!isDef) isPicture = false;
                                }
                            }
                            break;
                    }
                }
            }
        }

        #endregion

        #region object implement

        /// <summary>
        /// Reads OBJ sub-records one after another, each a 16-bit type and a 16-bit length followed
        /// by its data. After each one the position is set to the start of its data plus the
        /// length, whatever the handler read. Returns true when common object data was applied to
        /// an existing shape or a zero-length Button sub-record was met. The loop ends only at an
        /// End or ListBoxData sub-record, a zero-length Button or an exception from the reader, and
        /// the finally block runs in every case.
        /// </summary>
        internal bool ObjectRead(BiffReader br)
        {
            bool ret = false;
            try
            {
                // Sub-records from an earlier OBJ are dropped, so only this record's data can
                // reach the shape.
                _subTypes.Clear();
                while (true)
                {
                    ObjectSubType tp = (ObjectSubType)br.ReadInt16();
                    int len = br.ReadInt16();
                    long pos = br.Position;
                    switch (tp)
                    {
                        case ObjectSubType.CommonObjectData:
                            // The first 16-bit field is skipped. Id, option flags and extended
                            // flags go to the shape only if a drawing record has already created
                            // one; otherwise the position reset reads past them.
                            br.ReadInt16();
                            if (_shape != null)
                            {
                                _shape._id = br.ReadInt16();
                                _shape.ObjectOptionFlags = (ObjectOptionFlags)br.ReadInt16();
                                // The first 32-bit value becomes the high half and the second is
                                // added as the low half.
                                _shape.ObjectOptionExFlags = ((long)br.ReadInt32() << 32) + br.ReadInt32();
                                ret = true;
                            }
                            break;

                        case ObjectSubType.Button:
                            {

                                // A zero-length Button sub-record is read as an inline layout
                                // block whose fields follow in a fixed order, so the reads below
                                // must stay in this sequence.
                                if (len == 0)
                                {
                                    ObjectType type = (ObjectType)(byte)br.ReadInt16();
                                    br.ReadInt16();
                                    br.ReadInt16();
                                    int leftCol = br.ReadInt16();
                                    int leftOffset = br.ReadInt16();
                                    int topRow = br.ReadInt16();
                                    int topOffset = br.ReadInt16();
                                    int lastCol = br.ReadInt16();
                                    int rightOffset = br.ReadInt16();
                                    int lastRow = br.ReadInt16();
                                    int bottomOffset = br.ReadInt16();
                                    br.ReadInt16();
                                    if (type == ObjectType.Picture)
                                    {
                                        XLSheet sheet = _owner as XLSheet;

                                        // A picture takes the most recently added book image, or
                                        // none if that list is empty, and its id is one past the
                                        // sheet's shape count; e.g. 3 shapes give id 4.
                                        int count = Book._images.Count;
                                        WriteableBitmap image = null;
                                        if (count > 0) image = Book._images[count - 1];
                                        _shape = new XLPictureShape(Sheet, image);
                                        _shape._id = 1 + Sheet.Shapes.Count;
                                        Sheet.Shapes.Add(_shape);
                                        _shape._col = leftCol;
                                        _shape._row = topRow;
                                        _shape.StartPoint = new Windows.Foundation.Point(leftOffset, topOffset);
                                        // The end point is the difference of the two column widths
                                        // plus the right offset; e.g. widths 120 and 80 with
                                        // offset 10 give x = 50. Rows work the same way with
                                        // heights.
                                        int x = sheet.GetColumnWidth(lastCol) - sheet.GetColumnWidth(leftCol);
                                        int y = sheet.GetRowHeight(lastRow) - sheet.GetRowHeight(topRow);
                                        x += rightOffset;
                                        y += bottomOffset;
                                        _shape.EndPoint = new Windows.Foundation.Point(x, y);

                                        // Six bytes and two colour indexes are read and ignored,
                                        // then two more bytes; the next three bytes give the line
                                        // colour, dash style and line width.
                                        br.Position += 6;
                                        XLStyle.ColorFromIndex(br.ReadByte());
                                        XLStyle.ColorFromIndex(br.ReadByte());
                                        br.ReadByte(); br.ReadByte();

                                        ((XLPictureShape)_shape).LineColor = XLStyle.ColorFromIndex(br.ReadByte());
                                        ((XLPictureShape)_shape).DashedLineStyle = (XLShapeDashedLineStyleEnum)br.ReadByte();
                                        ((XLPictureShape)_shape).LineWidth = br.ReadByte();
                                        br.ReadByte();
                                        br.ReadInt16();                        // The byte offset to name formulas in the array
                                        br.ReadInt16();                        // Macro Name   

                                    }
                                    // Returns before the position reset, so the reader stays
                                    // wherever the layout reads stopped; the finally block still
                                    // runs.
                                    return true;
                                }
                                else
                                    _subTypes.Add(tp, br.ReadBytes(len));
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
                            // Each kept sub-record's bytes are stored by type; Dictionary.Add
                            // throws if the same type appears twice in one OBJ.
                            _subTypes.Add(tp, br.ReadBytes(len));
                            break;
                        case ObjectSubType.ListBoxData:
                            // Ending with false here means Parse keeps the OBJ record.
                            return false;
                        case ObjectSubType.End:
                            // End returns whatever the common object data produced.
                            return ret;
                        default:
                            // Unlisted types are passed over by the position reset below.
                            break;
                    }
                    br.Position = pos + len;
                }
            }
            finally
            {
                // Collected sub-records are copied only into an opaque shape that has none yet, so
                // a shape keeps the first OBJ's data. For other shapes the data stays until the
                // next call clears it.
                if (_subTypes.Count > 0 && _shape is XLOpaqueShape && ((XLOpaqueShape)_shape).SubTypes.Count == 0)
                {
                    foreach (ObjectSubType key in _subTypes.Keys)
                    {
                        ((XLOpaqueShape)_shape).SubTypes.Add(key, _subTypes[key]);
                    }
                    _subTypes.Clear();
                }
            }
        }

        /// <summary>
        /// Walks the drawing records in one buffer, each with an 8-byte header read as tempType,
        /// tempFlags and a 32-bit length; tempFlags picks the branch, and size counts the bytes
        /// left. The branches create the current shape, fill in its anchor, properties and text,
        /// and store images in the book lists. Shapes gathered in the local list are added to the
        /// sheet only when the method ends with true; several branches return false at once and add
        /// nothing. extended sends images to the header/footer list and the shape to the print
        /// settings.
        /// </summary>
        private bool EscherRead(BiffReader br, bool extended)
        {
            // A buffer shorter than one header holds no record.
            if (br.Size < 8) return false;
            var imgFormat = ImageFormat.Png; // assume
            var shapes = new List<XLShape>();
            int size = br.Size;
            bool ret = false;
            // Each call starts without a shape, so an anchor or property record that comes before
            // any shape record changes nothing.
            _shape = null;
            while (size > 0 && br.Position < br.Size)
            {
                UInt16 tempType = br.ReadUInt16();
                UInt16 tempFlags = br.ReadUInt16();
                int tempLen = br.ReadInt32();
                size -= 8;

                // Record types in this range carry image data: 16 bytes and one tag byte are
                // skipped, and the rest of the declared length is the image data; e.g. a length of
                // 1017 leaves 1000 bytes.
                if (tempFlags >= 0xF018 && tempFlags <= 0xF117)
                {
                    br.ReadBytes(16);
                    int bintLen = tempLen - 16;
                    OpaqueRecord or = _opaqueTable.CurrentRecord;

                    br.ReadByte(); // U1 tag
                    bintLen--;
                    if (bintLen < 0) bintLen = 0;

                    using (var ms = new System.IO.MemoryStream())
                    {
                        var bytes = br.ReadBytes(bintLen);

                        // For Bmp data of at least 36 bytes, a 14-byte file header is written
                        // first: two signature bytes, the total length, four zero bytes and the
                        // offset of the pixel data.
                        if (imgFormat == ImageFormat.Bmp && bytes.Length >= 36)
                        {
                            ms.WriteByte(0x42);
                            ms.WriteByte(0x4D);
                            // Total length is the data plus the 14 header bytes, written low byte
                            // first.
                            int len = bintLen + 14;
                            ms.WriteByte((byte)(len & 0xFF));
                            ms.WriteByte((byte)((len >> 8) & 0xFF));
                            ms.WriteByte((byte)((len >> 16) & 0xFF));
                            ms.WriteByte((byte)((len >> 24) & 0xFF));
                            ms.WriteByte(0x00);
                            ms.WriteByte(0x00);
                            ms.WriteByte(0x00);
                            ms.WriteByte(0x00);

                            // The offset is the info-header size (the first 32-bit value) plus
                            // four bytes per colour-table entry (the 32-bit value at byte 32) plus
                            // the 14-byte file header; e.g. size 40 with 256 colours gives 40 +
                            // 1024 + 14 = 1078.
                            var bhSize = bytes[0] + (bytes[1] << 8) + (bytes[2] << 16) + (bytes[3] << 24);
                            var ncolors = bytes[32] + (bytes[33] << 8) + (bytes[34] << 16) + (bytes[35] << 24);
                            var offset = bhSize + ncolors * 4 + 0x0e;
                            ms.WriteByte((byte)(offset & 0xFF));
                            ms.WriteByte((byte)((offset >> 8) & 0xFF));
                            ms.WriteByte((byte)((offset >> 16) & 0xFF));
                            ms.WriteByte((byte)((offset >> 24) & 0xFF));
                        }

                        ms.Write(bytes, 0, bytes.Length);
                        ms.Position = 0;
                        WriteableBitmap img = null;
                        try
                        {
                            img = new WriteableBitmap(1,1);
                            // we cannot read images width and height directly, so we use a fictive bitmap
                        }
                        catch
                        {
                            img = null;
                        }

                        if (img != null)
                        {
                            ret = true;
                            // With extended, the image fills the last slot of the header/footer
                            // list if that slot is null, and is appended otherwise.
                            if (extended)
                            {
                                int count = Book._hfImages.Count;
                                if (count > 0 && Book._hfImages[count - 1] == null)
                                    Book._hfImages[count - 1] = img;
                                else
                                    Book._hfImages.Add(img);
                            }
                            else
                            {
                                // Without extended, every null entry at the end of the image list
                                // gets this image, e.g. [a, null, null] becomes [a, img, img];
                                // with no trailing null it is appended.
                                int icount = 0;
                                for (int i = Book._images.Count; i > 0; i--)
                                {
                                    if (Book._images[i - 1] != null) break;
                                    Book._images[i - 1] = img;
                                    icount++;
                                }
                                if (icount == 0)
                                    Book._images.Add(img);
                                if (_shape is XLPictureShape && ((XLPictureShape)_shape).Image == null)
                                    ((XLPictureShape)_shape)._img = img;
                            }
                        }
                    }
                    // The image bytes are already consumed, so the continue skips the generic skip
                    // at the end of the loop.
                    continue;
                }
                else if (tempFlags == 61447 && 36 <= size && 36 <= tempLen)
                {
                    // This record, when at least 36 bytes long, sets the image format from its
                    // first byte for the image data that follows in this buffer, and reserves an
                    // empty slot that the image branch fills. Exactly 36 bytes are read here.
                    long pos = br.Position;
                    var fbpf1 = OpaqueParser.GetImageFormat(br.ReadByte());
                    var fbpf2 = OpaqueParser.GetImageFormat(br.ReadByte());
                    imgFormat = fbpf1;
                    br.ReadBytes(16);

                    br.ReadInt16();
                    br.ReadInt32();
                    br.ReadInt32();
                    br.ReadInt32();
                    br.ReadByte();
                    br.ReadByte();
                    br.ReadByte();
                    br.ReadByte();

                    // add empty picture
                    if (extended)
                        Book._hfImages.Add(null);
                    else
                        Book._images.Add(null);


                    // size drops by the 36 bytes read, and tempLen is set to zero, so the
                    // end-of-loop skip does not pass over the nested image record; the next
                    // iteration reads it.
                    size -= (int)(br.Position - pos);
                    tempLen = 0;
                }
                else if (tempFlags == 61456 && size >= tempLen && 18 <= tempLen)
                {
                    // A 61456 record of 18 or more bytes is a cell anchor: a flags word whose low
                    // three bits give the anchor type, then column/offset and row/offset pairs for
                    // the two corners.
                    long pos = br.Position;
                    XLSheet sheet = _owner as XLSheet;
                    UInt16 flags = br.ReadUInt16();
                    if (_shape != null)
                        _shape.AnchorType = (AnchorType)((ushort)(flags & 7));
                    int leftCol = br.ReadInt16();
                    int leftOffset = br.ReadInt16();
                    int topRow = br.ReadInt16();
                    int topOffset = br.ReadInt16();
                    int rightCol = br.ReadInt16();
                    int rightOffset = br.ReadInt16();
                    int bottomRow = br.ReadInt16();
                    int bottomOffset = br.ReadInt16();
                    if (_shape != null)
                    {
                        _shape._col = leftCol;
                        _shape._row = topRow;
                        // The sheet converts the top-left cell and offset into the start point;
                        // the end point adds the difference in column widths and row heights to
                        // the converted right and bottom offsets.
                        int x = sheet.GetFromDeltaX(leftCol, leftOffset);
                        int y = sheet.GetFromDeltaY(topRow, topOffset);
                        _shape.StartPoint = new Windows.Foundation.Point(x, y);
                        x = sheet.GetColumnWidth(rightCol) - sheet.GetColumnWidth(leftCol);
                        y = sheet.GetRowHeight(bottomRow) - sheet.GetRowHeight(topRow);
                        x += sheet.GetFromDeltaX(rightCol, rightOffset);
                        y += sheet.GetFromDeltaY(bottomRow, bottomOffset);
                        _shape.EndPoint = new Windows.Foundation.Point(x, y);
                    }
                    // Only the 18 bytes read are subtracted; the rest of the record is skipped at
                    // the end of the loop.
                    long len = br.Position - pos;
                    size -= (int)len;
                    tempLen -= (int)len;
                }
                else if (tempFlags == 61456 && size >= tempLen && 8 == tempLen)
                {
                    // A 61456 record of exactly 8 bytes holds two 32-bit pixel extents, and the
                    // shape then spans from the origin to those extents in twips. The 18-byte test
                    // comes first, so an 8-byte record always lands here.
                    long pos = br.Position;
                    int cx = br.ReadInt32();
                    int cy = br.ReadInt32();

                    if (_shape != null)
                    {
                        _shape.StartPoint = new Windows.Foundation.Point(0, 0);
                        _shape.EndPoint = new Windows.Foundation.Point(C1XLBook.PixelsToTwips(cx), C1XLBook.PixelsToTwips(cy));
                    }

                    long len = br.Position - pos;
                    size -= (int)len;
                    tempLen -= (int)len;
                }
                else if (tempFlags == 61455 && 24 <= size && 16 <= tempLen)
                {
                    // This record type ends the read with false, so nothing gathered in this call
                    // is added to the sheet.
                    return false;
                }
                else if (tempFlags == 61451 || tempFlags == 61730)
                {
                    // Property table: each 6-byte entry is a 16-bit id and a 32-bit value. With
                    // bit 0x8000 clear, the value is kept in azProp by id. With it set, the value
                    // is the length of extra data stored after the table and is added to lenData;
                    // it is also added to lenText for ids 0x105, 0x380 and 0x381 after masking to
                    // 12 bits, and id 0x382 sets bUrl.
                    int lenText = 0; int lenData = 0; int bUrl = 0;
                    Dictionary<ushort, int> azProp = new Dictionary<ushort, int>();
                    // az: array of FOPT
                    while (tempLen >= 6 + lenData && size >= 6 + lenData)
                    {
                        // The loop stops once the bytes left equal the extra data counted so far;
                        // e.g. tempLen 18, holding one complex entry with 6 data bytes and one
                        // simple entry, reads both entries and leaves 6.
                        ushort opid = br.ReadUInt16();
                        tempLen -= 6;
                        size -= 6;
                        if ((opid & 0x8000) == 0)
                            azProp.Add(opid, br.ReadInt32());
                        else
                        {
                            int tdata = br.ReadInt32();
                            if ((opid & 0xfff) == 0x105 || (opid & 0xfff) == 0x380 || (opid & 0xfff) == 0x381)
                                lenText += tdata;
                            else if ((opid & 0xfff) == 0x382)
                                bUrl = tdata;
                            lenData += tdata;
                        }
                    }

                    // Only 61451 properties are applied; any shape other than a comment makes ret
                    // true unless it is opaque. With extended, Book._images is swapped with the
                    // header/footer list for the call and swapped back, so ParseProperties sees
                    // the header/footer images there.
                    if (_shape != null && tempFlags == 61451)
                    {
                        if (!extended)
                            _shape.ParseProperties(azProp);
                        else
                        {
                            var temp = Book._images;
                            Book._images = Book._hfImages;
                            _shape.ParseProperties(azProp);
                            Book._images = temp;
                        }

                        // A visible comment shape leaves both pending lists, and _shape falls back
                        // to the shape it wraps, so the text and hyperlink below land on that base
                        // shape.
                        if (_shape is XLCommentShape)
                        {
                            XLCommentShape shape = (XLCommentShape)_shape;
                            if (shape.Visible)
                            {
                                if (_comments.Contains(shape))
                                    _comments.Remove(shape);
                                if (shapes.Contains(_shape))
                                    shapes.Remove(_shape);
                                _shape = ((XLCommentShape)_shape).BaseShape;
                            }
                        }
                        else ret = !(_shape is XLOpaqueShape);
                    }

                    while (lenData > 0 && size > 0)
                    {
                        // Usually one pass reads all the extra data; arrayLen is cut to size when
                        // the buffer holds less, and afterwards the position moves to the end of
                        // the chunk whatever was read.
                        int arrayLen = lenData > size ? size : lenData;
                        long posBefore = br.Position + arrayLen;
                        if ((arrayLen % 2) == 0)
                        {
                            if (lenText > 0)
                            {
                                // Text is read as lenText/2 two-byte characters and split on NUL.
                                // A picture takes its file name, name and description from parts
                                // 0, 1 and 2; e.g. a.png, NUL, Pic 1, NUL gives a.png, Pic 1 and
                                // an empty description. Other shapes take the name from part 0 and
                                // the description from part 1.
                                string name = br.ReadText(true, lenText / 2);
                                var strs = name.Split(new[] { '\0' });
                                if (_shape is XLPictureShape)
                                {
                                    ((XLPictureShape)_shape).FileName = strs[0];
                                    _shape.Name = strs.Length >= 2 ? strs[1] : string.Empty;
                                    _shape.Description = strs.Length >= 3 ? strs[2] : string.Empty;
                                }
                                else if (_shape != null)
                                {
                                    _shape.Description = strs.Length >= 2 ? strs[1] : string.Empty;
                                    _shape.Name = strs.Length >= 1 ? strs[0] : string.Empty;
                                }
                            }
                            if (_shape != null && bUrl > 0)
                                _shape.Hyperlink = XLHyperlink.GetLoadedLink(br);
                        }

                        if (_shape is XLOpaqueShape && tempFlags == 61730)
                        {
                            ((XLOpaqueShape)_shape).UDefPropData = br.ReadBytes(arrayLen);
                        }

                        // Resetting the position keeps the reader in step with the chunk length
                        // even when the text or link reads stop early or run past it.
                        br.Position = posBefore;
                        lenData -= arrayLen;
                        size -= arrayLen;
                        tempLen -= arrayLen;
                    }

                    // With extended, the shape goes to the print settings, as null when it is not
                    // a picture; otherwise each shape that is not a comment joins the local list
                    // once.
                    if (_shape != null)
                    {
                        if (extended)
                        {
                            Sheet.PrintSettings.SetPicture(_shape as XLPictureShape);
                        }
                        else if (!(_shape is XLCommentShape) && !shapes.Contains(_shape))
                        {
                            shapes.Add(_shape);
                        }
                    }
                }
                else if (tempFlags == 61450)
                {
                    // The shape kind is tempType without its low four bits; e.g. 0x04B2 >> 4 is
                    // 0x4B.
                    ShapeType type = (ShapeType)(tempType >> 4);
                    switch (type)
                    {
                        case ShapeType.PictureFrame:
                            _shape = new XLPictureShape(Sheet, (WriteableBitmap)null);
                            break;
                        case ShapeType.HostControl:
                            // This kind ends the read with false.
                            return false;
                        case ShapeType.None:
                            _shape = null;
                            break;
                        default:
                            _shape = new XLOpaqueShape(Sheet);
                            ((XLOpaqueShape)_shape).SetShapeType(type);
                            // For a shape with a client text box, the records after the current
                            // one are scanned for a TXO. CONTINUE records are not counted, and the
                            // scan gives up when an OBJ is not the first counted record or an
                            // MSODRAWING is not the second.
                            if (_shape.IsClientTextbox)
                            {
                                int ix = 0;
                                for (int j = _opaqueTable._currentIndex + 1; j < _opaqueTable.Count; j++)
                                {
                                    // Each TXO passed becomes the link record before the TXO test
                                    // below.
                                    if (_opaqueTable[j].Code == BiffCode.TXO)
                                        _shape.LinkRecord = _opaqueTable[j];
                                    if (_opaqueTable[j].Code == BiffCode.CONTINUE)
                                        continue;
                                    ix++;

                                    if (_opaqueTable[j].Code == BiffCode.TXO)
                                    {
                                        XLCommentShape shape = new XLCommentShape(Sheet, (string)null);
                                        shape.BaseShape = _shape;
                                        using (var ms = new System.IO.MemoryStream(_opaqueTable.GetBuffer(j)))
                                        {
                                            // If the TXO fails to load, the scan stops and the
                                            // opaque shape stays current.
                                            BiffReader reader = new BiffReader(ms, _opaqueTable[j].Code);
                                            try
                                            {
                                                shape.TxoLoad(reader);
                                            }
                                            catch (Exception){
                                                shape = null;
                                            }
                                        }

                                        if (shape == null) break;

                                        _comments.Add(shape);
                                        _shape = shape;
                                        // The comment shape collects the records from the current
                                        // one up to the TXO, plus any CONTINUE records right after
                                        // it, and the NOTE branch in Parse removes exactly these.
                                        // E.g. current 10, TXO 12, CONTINUE 13 and OBJ 14 collect
                                        // 10 to 13, and 14 becomes the link record.
                                        int ji = _opaqueTable._currentIndex;
                                        do
                                        {
                                            if (ji >= _opaqueTable.Count || (ji > j && _opaqueTable[ji].Code != BiffCode.CONTINUE))
                                                break;
                                            shape.Records.Add(_opaqueTable[ji]);
                                            ji++;
                                        } while (true);
                                        if (ji >= _opaqueTable.Count) break;

                                        shape.LinkRecord = _opaqueTable[ji];
                                        break;
                                    }

                                    if ((ix != 1 && _opaqueTable[j].Code == BiffCode.OBJ) || (ix != 2 && _opaqueTable[j].Code == BiffCode.MSODRAWING))
                                        break;
                                }
                            }
                            break;
                    }

                    // The id is the low ten bits of this value, e.g. 0x0C05 gives 5.
                    UInt16 tempVal = br.ReadUInt16();

                    if (_shape != null)
                    {
                        int temp = (0x3ff & tempVal);
                        if (temp == Sheet.Shapes.Count + 1)
                            _shape._id = 1 + Sheet.Shapes.Count;
                        else
                            _shape._id = temp;
                        // The shape is registered with the current record unless that record's
                        // Shapes already reports its id.
                        if (br._opaqueTable != null && !br._opaqueTable.CurrentRecord.Shapes.Contains(_shape._id))
                        {
                            br._opaqueTable.CurrentRecord.Shapes.Add(_shape);
                        }
                    }

                    // Six more bytes are skipped, so this branch reads 8 bytes in all, which come
                    // off both counters.
                    br.ReadInt32();
                    br.ReadUInt16();

                    tempLen -= 8;
                    size -= 8;
                }
                else if (tempFlags == 61453)
                {
                    // This record makes the call succeed when the sheet's last shape is a comment
                    // shape; its body is skipped at the end of the loop.
                    int index = Sheet.Shapes.Count;
                    if (index > 0 && Sheet.Shapes[index - 1] is XLCommentShape)
                        ret = true;

                }
                else if (tempFlags == 61458)
                {
                    // 24 bytes come off both counters without being read, which shortens the skip
                    // at the end of the loop by that amount.
                    tempLen -= 24;
                    size -= 24;
                }
                else if (tempFlags == 61442 && tempLen > 0 && size == tempLen)
                {
                    // When this record fills the rest of the buffer, its body is not skipped, so
                    // the records inside it are read next.
                    continue;
                }

                // Records whose tempType has 15 in its low four bits are not skipped, so their
                // nested records are read as the loop goes on; others have their remaining length
                // skipped, capped at the bytes left.
                if (((tempType & 0x0f) != 15) && size >= 0)
                {
                    int len = tempLen > size ? size : tempLen;
                    if (len > 0)
                    {
                        br.Position += len;
                        size -= len;
                    }
                }
            }

            if (ret)
            {
                // Shapes reach the sheet only on success, and only once each.
                foreach (XLShape shape in shapes)
                {
                    if (!Sheet.Shapes.Contains(shape))
                        Sheet.Shapes.Add(shape);
                }
            }
            return ret;
        }
        /// <summary>
        /// Any byte other than 5, 6 or 7 yields Gif, so no format byte is rejected here.
        /// </summary>
        internal static ImageFormat GetImageFormat(byte type)
        {
            switch (type)
            {
                case 0x05: return ImageFormat.Jpeg;
                case 0x06: return ImageFormat.Png;
                case 0x07: return ImageFormat.Bmp;
                default: return ImageFormat.Gif;
            }
        }
        #endregion
    }
}
