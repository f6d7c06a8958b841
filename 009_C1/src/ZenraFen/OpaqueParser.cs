/*
 * Walks the raw BIFF record list of a book or sheet and turns drawing, object, picture data, text
 * box and note records into shapes, pictures and comments. It deletes from the list the records it
 * has turned into objects. Parse moves the cursor held by the OpaqueRecordList through the
 * records. Each record is either consumed with DeleteRecord, which leaves the cursor on the
 * following record, or passed over with NextRecord. ParseMsoDrawing decodes OfficeArt drawing data
 * and leaves the shape it built in _shape, which later OBJ, IMDATA and property records keep
 * filling in. Text box shapes wait in _comments until a NOTE record with a matching object id
 * claims them.
 */
namespace C1.ZenraFen
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Drawing;
    using System.Drawing.Imaging;
    using C1.C1Zip;

    /// <summary>
    /// A parser instance carries state from one record to the next: the shape being built and the
    /// text boxes waiting for their NOTE record. One instance is therefore driven through a record
    /// list in order.
    /// </summary>
    internal class OpaqueParser
    {
        /// <summary>
        /// Comment text boxes built from client text box shapes, held until a NOTE record with the
        /// same object id attaches them to a sheet comment. ParseMsoDrawing drops visible ones from
        /// here again.
        /// </summary>
        List<XLCommentShape> _comments = new List<XLCommentShape>();
        OpaqueRecordList _opaqueTable;
        /// <summary>
        /// Raw subrecord bytes of the OBJ record being read, keyed by subtype. ObjectRead empties
        /// it at the start of each OBJ and copies it onto an opaque shape whose SubTypes map is
        /// still empty.
        /// </summary>
        Dictionary<ObjectSubType, Byte[]> _objectData = new Dictionary<ObjectSubType, byte[]>();
        /// <summary>
        /// Shape most recently built by ParseMsoDrawing or ObjectRead; later OBJ, IMDATA and
        /// property records update this same object. ParseMsoDrawing sets it to null on entry.
        /// </summary>
        XLShape _shape;
        /// <summary>
        /// Either a C1XLBook or an XLSheet; Book and Sheet are derived from it, and Sheet is null
        /// when the owner is a book.
        /// </summary>
        object _owner;

        /// <summary>
        /// Parse starts at the table's cursor as it stands and edits the table in place.
        /// </summary>
        internal OpaqueParser(OpaqueRecordList opaqueTable, object owner)
        {
            _opaqueTable = opaqueTable;
            _owner = owner;
        }

        /// <summary>
        /// Resolves the workbook from the owner: the owner itself, the sheet's book, or null for
        /// any other owner type.
        /// </summary>
        internal C1XLBook Book
        {
            get
            {
                if (_owner is C1XLBook)
                    return ((C1XLBook)_owner);
                else if (_owner is XLSheet)
                    return ((XLSheet)_owner).Book;
                else
                    return null;
            }
        }

        internal XLSheet Sheet
        {
            get
            {
                if (_owner is XLSheet)
                    return ((XLSheet)_owner);
                else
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
        /// Runs until the cursor leaves the list. Every branch either deletes the current record or
        /// advances with NextRecord before looping. A break that leaves the switch re-enters the
        /// loop at whatever record the cursor now names, just as continue does.
        /// </summary>
        internal void Parse()
        {
            if (_opaqueTable == null || _opaqueTable.Count == 0)
                return;

            // hasImages starts true when the book already holds images. It decides whether
            // drawing-related records are consumed (deleted) or kept to be written back unchanged.
            var hasImages = Book._images.Count > 0;
            // Set to false once a drawing record parses successfully. After that, any record
            // reaching the default branch also clears hasImages, so consumption covers only the
            // records right after a drawing.
            var isBiff8 = true;
            OpaqueRecord orec = _opaqueTable.CurrentRecord;
            while (_opaqueTable.CurrentRecord != null)
            {
                orec = _opaqueTable.CurrentRecord;
                using (MemoryStream ms = new MemoryStream(orec.Buffer))
                {
                    BiffReader br = new BiffReader(ms, _opaqueTable);
                    switch (br.Code)
                    {
                        // An OBJ record is consumed only when images are present and ObjectRead
                        // reports that it filled the current shape; otherwise it stays in the
                        // table.
                        case BiffCode.OBJ:
                            if (hasImages && this.ObjectRead(br))
                            {
                                _opaqueTable.DeleteRecord();
                                continue; //don't move next
                            }

                            _opaqueTable.NextRecord();
                            continue; //don't move next
                        case BiffCode.MSODRAWINGSELECTION:
                            // mark record as deleted -- don't write out in opaque table
                            _opaqueTable.DeleteRecord();
                            continue;  //don't move next
                        case BiffCode.CONTINUE:
                        case BiffCode.MSODRAWINGGROUP:
                        case BiffCode.MSODRAWING:
                        case BiffCode.MSODRAWINGEX:
                            // A CONTINUE record is treated as drawing data only while images are
                            // present; otherwise it is kept.
                            if(br.Code == BiffCode.CONTINUE)
                            {
                                if (!hasImages)
                                {
                                    _opaqueTable.NextRecord();
                                    continue; //don't move next
                                }

                                // With a following record and a buffer of at least four bytes, the
                                // first four bytes are read little-endian. The record goes on to
                                // ParseMsoDrawing only when this value is 0xF004000F before an OBJ
                                // or 0xF00D0000 before a TXO; any other combination is passed
                                // over. Without a next record, or with a shorter buffer, it is
                                // parsed as is.
                                if (_opaqueTable.PeekNextRecord != null && orec.Buffer.Length >= 4)
                                {
                                    var data = orec.Buffer;
                                    var next = _opaqueTable.PeekNextRecord;
                                    var id = (((uint)data[3]) << 24) + (((uint)data[2]) << 16) + (((uint)data[1]) << 8) + (uint)data[0];
                                    if (next.Code != BiffCode.OBJ || id != 0xF004000F)
                                    {
                                        if (next.Code != BiffCode.TXO || id != 0xF00D0000)
                                        {
                                            _opaqueTable.NextRecord();
                                            continue; //don't move next
                                        }
                                    }
                                }
                            }

                            // MSODRAWINGEX data goes to the header/footer images. On success the
                            // record is consumed, and the OBJ, TXO and other records that follow
                            // are handled as parts of this drawing.
                            if (ParseMsoDrawing(br, br.Code == BiffCode.MSODRAWINGEX))
                            {
                                _opaqueTable.DeleteRecord();
                                isBiff8 = false;
                                hasImages = true;
                                continue; //don't move next
                            }

                            // A drawing that yielded no shape is still dropped when images are
                            // present and kept otherwise; either way the cursor then sits on the
                            // following record.
                            if (hasImages)
                                _opaqueTable.DeleteRecord();
                            else
                                _opaqueTable.NextRecord();

                            // if OBJ follows MSODRAWING, remove
                            orec = _opaqueTable.CurrentRecord;
                            // An OBJ right after such a drawing gets the same treatment without
                            // being read.
                            if (orec != null && orec.Code == BiffCode.OBJ)
                            {
                                if (hasImages)
                                {
                                    _opaqueTable.DeleteRecord();
                                    continue; //don't move next
                                }
                                _opaqueTable.NextRecord();
                                continue; //don't move next
                            }
                            break; //move next in outside while loop
                        // A NOTE record becomes a sheet comment only when a pending text box
                        // carries the same object id; otherwise the NOTE stays in the table.
                        case BiffCode.NOTE:
                            bool found = false;
                            // The NOTE is read into a comment first so that its ObjectId can be
                            // matched against the pending text boxes.
                            XLComment comm = new XLComment(br);
                            foreach (XLCommentShape shp in _comments)
                            {
                                // search for comment object
                                if (shp.Id == comm.ObjectId)
                                {
                                    comm.TextBox = shp;
                                    Sheet.Comments.Add(comm);
                                    _comments.Remove(shp);

                                    _opaqueTable.DeleteRecord();

                                    // The records gathered in shp.Records when the text box was
                                    // parsed are removed as well. A removal in front of the cursor
                                    // moves the cursor back so it still names the same record:
                                    // with the cursor at 10, a removal at 4 leaves it at 9.
                                    foreach (var orecord in shp.Records)
                                    {
                                        var index = _opaqueTable.IndexOf(orecord);
                                        if (index >= 0)
                                        {
                                            _opaqueTable.RemoveAt(index);
                                            if (index < _opaqueTable._currentIndex)
                                                _opaqueTable._currentIndex--;
                                        }
                                    }
                                    found = true;
                                    break;
                                }
                            }
                            if (!found) //comm=null not found
                            {
                                _opaqueTable.NextRecord();
                                continue; //don't move next
                            }
                            break; //move next in outside while loop
                        // IMDATA: two 16-bit fields come first, then a 32-bit byte count. The
                        // picture is decoded only when the count is non-negative and fits in the
                        // rest of the record.
                        case BiffCode.IMDATA:
                            br.ReadInt16(); //env
                            br.ReadInt16(); //cf
                            var cb = br.ReadInt32();
                            Image im = null;
                            if (cb >= 0 && cb <= br.Size - br.Position)
                            {
                                // the stream must stay open for the lifetime of the image
                                MemoryStream mm = new MemoryStream(br.ReadBytes(cb));
                                im = Image.FromStream(mm);
                            }
                            if (im != null)
                            {
                                // The decoded image is appended to the book. If the current shape
                                // is a picture, the image becomes its picture, and the shape is
                                // added to the sheet only once.
                                this.Book._images.Add(im);
                                if (this._shape is XLPictureShape)
                                {
                                    ((XLPictureShape)this._shape)._img = im;
                                    if (!Sheet.Shapes.Contains(this._shape))
                                        Sheet.Shapes.Add(this._shape);
                                }
                            }
                            _opaqueTable.NextRecord();
                            continue; //don't move next
                        // While images are present, a TXO and its CONTINUE records are deleted;
                        // otherwise the TXO is kept and image mode ends.
                        case BiffCode.TXO:
                            if (hasImages)
                            {
                                _opaqueTable.DeleteRecord(_opaqueTable._currentIndex);
                                continue;
                            }
                            _opaqueTable.NextRecord();
                            hasImages = false;
                            break; //move next in outside while loop
                        default:
                            if (hasImages && br.Code == BiffCode.TXO)
                            {
                                _opaqueTable.DeleteRecord(_opaqueTable._currentIndex);
                                continue;
                            }

                            // Any other record is kept; after a parsed drawing, it also ends image
                            // mode.
                            _opaqueTable.NextRecord();
                            if (!isBiff8)
                                hasImages = false;
                            break; //move next in outside while loop
                    }
                }
            }
        }

        /// <summary>
        /// Reads the subrecords of an OBJ record, each a 16-bit subtype and a 16-bit size, until an
        /// End subrecord. Returns true when a CommonObjectData subrecord set the current shape's id
        /// and flags, or when a zero-size Button subrecord was read. A ListBoxData subrecord
        /// returns false at once.
        /// </summary>
        internal bool ObjectRead(BiffReader br)
        {
            bool result = false;
            // Each OBJ record starts with an empty subrecord map.
            _objectData.Clear();

            try
            {
                while (true)
                {
                    //subtype
                    ObjectSubType subtype = (ObjectSubType)br.ReadInt16();
                    //subrecord size
                    int size = br.ReadInt16();
                    // Start of the subrecord body. After every subtype that falls through the
                    // switch, the position is reset to start plus size, so partial reads and
                    // unknown subtypes do not shift the stream.
                    long subrecord = br.Position;

                    switch (subtype)
                    {
                        case ObjectSubType.End:
                            return result;
                        case ObjectSubType.CommonObjectData:
                            // Skips the object type. The id, the option flags and the 64-bit
                            // extended flags are stored only when a shape already exists.
                            br.ReadInt16(); //2+2+0+ [obj type]
                            if (this._shape != null)
                            {
                                this._shape._id = br.ReadInt16();
                                this._shape.ObjectOptionFlags = (ObjectOptionFlags)br.ReadInt16();
                                // The first 32-bit value read becomes the high half and the second
                                // the low half.
                                this._shape.ObjectOptionExFlags = (((long)br.ReadInt32()) << 32) + (br.ReadInt32());
                                result = true;
                            }
                            break;
                        // A Button subtype of size 0 is read as a fixed layout: type, anchor cells
                        // with their offsets, flags, then fill and line settings. Reading it ends
                        // the OBJ at once.
                        case ObjectSubType.Button:
                            //sometimes it is an object
                            if (size == 0)
                            {
                                byte typeBool = (byte)br.ReadInt16();
                                br.ReadInt16();
                                br.ReadInt16();
                                short colLeft = br.ReadInt16();
                                short dxLeft = br.ReadInt16();
                                short rowTop = br.ReadInt16();
                                short dyTop = br.ReadInt16();
                                short colRight = br.ReadInt16();
                                short dxRight = br.ReadInt16();
                                short rowBottom = br.ReadInt16();
                                short dyBottow = br.ReadInt16();
                                //flags
                                br.ReadInt16();
                                // Type value 8 creates a picture shape that takes the book's last
                                // image, or none when the book has no images. Its id is one more
                                // than the sheet's shape count.
                                if (typeBool == 8)
                                {
                                    var sheet = this._owner as XLSheet;
                                    var count = this.Book._images.Count;
                                    Image img = null;
                                    if (count > 0)
                                        img = this.Book._images[count - 1];

                                    var picture = new XLPictureShape(Sheet, img);
                                    this._shape = picture;
                                    this._shape._id = 1 + Sheet.Shapes.Count;
                                    Sheet.Shapes.Add(this._shape);
                                    this._shape._col = colLeft;
                                    this._shape._row = rowTop;
                                    this._shape.StartPoint = new Point(dxLeft, dyTop);
                                    // The end point is measured from the start cell: the width of
                                    // the right column minus the width of the left column, plus
                                    // the right offset. Column widths 100 and 300 with dxRight 20
                                    // give 220.
                                    int deltaX = (sheet.GetColumnWidth(colRight) - sheet.GetColumnWidth(colLeft));
                                    int deltaY = (sheet.GetRowHeight(rowBottom) - sheet.GetRowHeight(rowTop));
                                    deltaX += dxRight;
                                    deltaY += dyBottow;
                                    this._shape.EndPoint = new Point(deltaX, deltaY);

                                    // Skips six bytes to the colour indices; only the line colour,
                                    // dash style and width are applied to the picture.
                                    br.Position += 6;
                                    var fore = XLStyle.ColorFromIndex(br.ReadByte());
                                    var back = XLStyle.ColorFromIndex(br.ReadByte());
                                    br.ReadByte(); //pattern
                                    br.ReadByte(); //pattern
                                    picture.LineColor = XLStyle.ColorFromIndex(br.ReadByte()); //index color
                                    picture.DashedLineStyle = (XLShapeDashedLineStyleEnum)br.ReadByte(); //rgbDashLineStyle
                                    picture.LineWidth = br.ReadByte();
                                    br.ReadByte(); //autoline
                                    br.ReadInt16(); //fill index color
                                    br.ReadInt16(); //Index color
                                }
                                return true;
                            }
                            else
                            {
                                // Any other Button subrecord keeps its raw bytes.
                                _objectData.Add(subtype, br.ReadBytes(size));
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
                            // These subtypes keep their raw bytes for the opaque shape; a repeated
                            // subtype within one OBJ makes Dictionary.Add throw.
                            _objectData.Add(subtype, br.ReadBytes(size));
                            break;
                        // ListBoxData stops reading and reports the OBJ as not consumed, so Parse
                        // keeps it.
                        case ObjectSubType.ListBoxData:
                            return false;
                    }
                    //seek end of subrecord
                    br.Position = subrecord + size;
                }
            }
            finally
            {
                // Runs on every exit, including the early returns. Subrecord bytes are copied only
                // onto an opaque shape whose SubTypes map is still empty, so a shape keeps the
                // data of the first OBJ that described it.
                if (_objectData.Count > 0 && this._shape is XLOpaqueShape && ((XLOpaqueShape)_shape).SubTypes.Count == 0)
                {
                    foreach (var key in _objectData.Keys)
                    {
                        ((XLOpaqueShape)this._shape).SubTypes.Add(key, _objectData[key]);
                    }
                    _objectData.Clear();
                }
            }
        }

        /// <summary>
        /// Decodes the OfficeArt records in one drawing record. size counts the unread bytes of the
        /// whole buffer and length those of the current record. Known records are read in place and
        /// others are skipped, except containers, whose children are read next. result comes from
        /// the last of these: a decoded picture sets it true; properties of a non-comment shape set
        /// it true unless the shape is opaque; a client text box record after a comment shape sets
        /// it true.
        /// </summary>
        private bool ParseMsoDrawing(BiffReader br, bool handleDrawingEx)
        {
            // Fewer than eight bytes cannot hold a record header.
            if (br.Size < 8)
                return false;
            // Picture format assumed for picture records until a BStore entry sets it.
            ImageFormat type = ImageFormat.Png;
            List<XLShape> shps = new List<XLShape>(); //shapes will be added at the last step
            int size = br.Size;
            bool result = false;
            this._shape = null;

            while (size > 0 && br.Position < br.Size)
            {
                //Parse records
                ushort ver = br.ReadUInt16();
                ushort recType = br.ReadUInt16();
                int length = br.ReadInt32();

                // Each header is a 16-bit version/instance, a 16-bit type and a 32-bit length: 8
                // bytes.
                size -= 8;

                // Picture record: after the 16-byte id, a metafile carries a 34-byte header (eight
                // 32-bit fields plus compression and filter bytes), while other formats carry one
                // byte. cb ends as the size of the picture data; a 1000-byte PNG record gives 1000
                // - 16 - 1 = 983.
                if (recType >= 0xF018 && recType <= 0xF117)
                {
                    long blipPos = br.Position;
                    bool cmpr = false;
                    //OfficeArt File Pictures
                    /* OfficeArtMetafile
                     * rgbUid (16 bytes):  A MD4 message digest (16 bytes) that produce from this metafile.
                     * cb (4 bytes): A signed integer that specifies the size, in bytes, of the metafile.
                     * rcBounds (16 bytes): An OfficeArtRectRelative or OfficeArtRect record that specifies where the metafile has to be displayed.
                     * ptSize (8 bytes): An OfficeArtSizeEMU record or OfficeArtSized2 record that specify the expected size to display the picture
                     * cbSave (4 bytes): A signed integer that specifies the cached version of fBlipCompression in image by rendering engine. 
                     *                   If initial image state is not cached, or record contains no image attributed, this value MUST be: 
                     *                   0, for metafile bitmap contains the uncompressed data ; 0xFFFFFFFE for Compressed metafile bitmap.
                     * fCompression (1 byte):An unsigned integer that specifies the compression used for this metafile bitmap.
                     * fFilter (1 byte):An unsigned integer that specifies the filter used for this metafile bitmap.
                     * pvBits (variable): A variable-length array that contains the file data for this picture.
                     */
                    var metaRgbUid = br.ReadBytes(16); //rgbUid
                    var cb = length - 16;
                    var rec = _opaqueTable.CurrentRecord;
                    if (type == ImageFormat.Emf || type == ImageFormat.Wmf)
                    {
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        br.ReadInt32();
                        var _fCompression = br.ReadByte();
                        var _fFilter = br.ReadByte();
                        // Any compression byte other than 0xFE sends the metafile through the
                        // C1Zip stream reader when it is decoded.
                        if (_fCompression != 0xFE)
                        {
                            cmpr = true;
                        }
                        cb -= 34;
                    }
                    else
                    {
                        br.ReadByte(); //_fFilter
                        cb--;
                    }
                    // Read image content
                    if (cb < 0 || cb > br.Size - br.Position || (type == ImageFormat.Bmp && cb < 36))
                        break;
                    MemoryStream ms = new MemoryStream();

                    var buffer = br.ReadBytes(cb);

                    // The bitmap data has no file header, so a 14-byte BITMAPFILEHEADER is written
                    // first: 'BM', the file size cb + 14, four reserved zero bytes, then the
                    // offset of the pixel data.
                    if (type == ImageFormat.Bmp)
                    {
                        // Write header
                        ms.WriteByte(0x42);         // Format code
                        ms.WriteByte(0x4D);
                        int fileSize = cb + 14;
                        ms.WriteByte((byte)(fileSize & 0xFF));  // File size
                        ms.WriteByte((byte)((fileSize >> 8) & 0xFF));
                        ms.WriteByte((byte)((fileSize >> 16) & 0xFF));
                        ms.WriteByte((byte)((fileSize >> 24) & 0xFF));
                        ms.WriteByte(0);            // Reserved (zero)
                        ms.WriteByte(0);
                        ms.WriteByte(0);
                        ms.WriteByte(0);
                        // The pixel offset is the first DIB field (its header size), plus four
                        // bytes per palette entry taken from the colour count at offset 32, plus
                        // the 14-byte file header. A 40-byte header with 2 colours gives 40 + 8 +
                        // 14 = 62.
                        int offBits = buffer[0] + (buffer[1] << 8) + (buffer[2] << 16) + (buffer[3] << 24);
                        int nColors = buffer[32] + (buffer[33] << 8) + (buffer[34] << 16) + (buffer[35] << 24);
                        int start = offBits + (4 * nColors) + 14; // File start. 14 = size of the file header
                        ms.WriteByte((byte)(start & 0xFF));     // File start
                        ms.WriteByte((byte)((start >> 8) & 0xFF));
                        ms.WriteByte((byte)((start >> 16) & 0xFF));
                        ms.WriteByte((byte)((start >> 24) & 0xFF));
                    }

                    ms.Write(buffer, 0, buffer.Length);
                    ms.Position = 0;

                    Image im = null;
                    if (type == ImageFormat.Emf || type == ImageFormat.Wmf)
                    {
                        if (cmpr) im = Image.FromStream(new C1ZStreamReader(ms));
                        else im = Image.FromStream(ms);
                    }
                    else
                        im = Image.FromStream(ms);
                    if (im != null)
                    {
                        result = true;
                        // Header/footer drawings fill the last slot of _hfImages when it is a null
                        // placeholder; otherwise they append.
                        if (handleDrawingEx)
                        {
                           var  count = Book._hfImages.Count;
                            if (count > 0 && Book._hfImages[count - 1] == null)
                            {
                                Book._hfImages[count - 1] = im;
                            }
                            else
                            {
                                Book._hfImages.Add(im);
                            }
                        }
                        else
                        {
                            // Walking back from the end, every trailing null placeholder in
                            // _images receives this image, up to the first non-null entry; [img,
                            // null, null] becomes [img, im, im]. With no placeholder, the image is
                            // appended.
                            var reAdded = 0;
                            for (var i = Book._images.Count; i > 0; i--)
                            {
                                if (Book._images[i - 1] != null)
                                {
                                    break;
                                }
                                Book._images[i - 1] = im;
                                reAdded++;
                            }
                            if (reAdded == 0)
                            {
                                Book._images.Add(im);
                            }
                            // A picture shape that has no image yet takes this one.
                            if (this._shape is XLPictureShape)
                            {
                                if (((XLPictureShape)this._shape).Image == null)
                                    ((XLPictureShape)this._shape)._img = im;
                            }
                        }
                    }
                    // The body read here is not skipped again below.
                    long blipRead = br.Position - blipPos;
                    // blipRead also counts the 16-byte id and the header bytes, not only the
                    // picture data.
                    size -= (int)blipRead;
                    length -= (int)blipRead;
                }
                else if (recType == 0xF007 && size >= 36 && length >= 36)// BStoreContainer
                {
                    // OfficeArtBStoreEntry
                    var pos = br.Position;
                    //0-1
                    //04H          Equals macOrPrinterEMF, win32orPrinterWMF, win32DIB, win32PNG, or win32JPEG
                    byte bType = br.ReadByte();
                    // A BStore entry is 36 bytes: two type bytes, a 16-byte id, tag, size,
                    // reference count, offset and four single bytes. Its first byte sets the
                    // format for the picture records read after it.
                    var format = GetImageFormat(bType);
                    //1-2
                    byte format1 = br.ReadByte();
                    type = format;

                    //2-18
                    br.ReadBytes(16);//rgbUid
                    br.ReadInt16(); //tag
                    br.ReadInt32(); //size
                    br.ReadInt32(); //cRef
                    br.ReadInt32(); //foDelay
                    //18-19
                    br.ReadByte();
                    //19-20
                    br.ReadByte();
                    //20-21
                    byte cmpr = br.ReadByte();//fCompression;Value MUST be 0x00, 0x01 or 0xFE
                    //21-22
                    br.ReadByte();

                    // A null placeholder reserves the slot that a later picture record fills;
                    // header/footer drawings use the separate list.
                    if (handleDrawingEx)
                    {
                        Book._hfImages.Add(null);
                    }
                    else
                    {
                        Book._images.Add(null);
                    }

                    // length is set to zero so the generic skip does not pass over the rest of the
                    // entry; a picture record embedded after the 36 bytes is then read as the next
                    // record.
                    size -= (int)(br.Position - pos);
                    length = 0;
                }
                // OfficeArt Client Anchor Records
                else if (recType == 0xF010 && size >= length && length >= 18)
                {
                    // https://msdn.microsoft.com/en-us/library/dd944513(v=office.12).aspx
                    var endPos = br.Position;
                    // Client anchor: 16-bit flags whose low three bits give the anchor type, then
                    // a column, offset, row and offset for the top-left and the bottom-right
                    // corner, 18 bytes in all. Without a current shape, the values are read and
                    // dropped.
                    var xlSheet = this._owner as XLSheet;
                    short flags = br.ReadInt16();
                    if (this._shape != null)
                        this._shape.AnchorType = (AnchorType)(flags & 7);
                    int col1 = br.ReadInt16(); // zero-based
                    int dx1 = br.ReadInt16();
                    int row1 = br.ReadInt16(); // zero-based
                    int dy1 = br.ReadInt16();
                    int col2 = br.ReadInt16();
                    int dx2 = br.ReadInt16();
                    int row2 = br.ReadInt16();
                    int dy2 = br.ReadInt16();
                    if (this._shape != null)
                    {
                        this._shape._col = (short)col1;
                        this._shape._row = row1;
                        // The start point is the converted offset within the top-left cell. The
                        // end X is the width of col2 minus the width of col1 plus the converted
                        // dx2, and Y is computed the same way with rows.
                        int deltaX = xlSheet.GetFromDeltaX(col1, dx1);
                        int deltaY = xlSheet.GetFromDeltaY(row1, dy1);
                        this._shape.StartPoint = new Point(deltaX, deltaY);
                        deltaX = (xlSheet.GetColumnWidth(col2) - xlSheet.GetColumnWidth(col1));
                        deltaY = (xlSheet.GetRowHeight(row2) - xlSheet.GetRowHeight(row1));
                        deltaX += xlSheet.GetFromDeltaX(col2, dx2);
                        deltaY += xlSheet.GetFromDeltaY(row2, dy2);
                        this._shape.EndPoint = new Point(deltaX, deltaY);
                    }
                    var readLength = br.Position - endPos;
                    size -= (int)readLength;
                    length -= (int)readLength;
                }
                else if (recType == 0xf010 && size >= length && 8 == length)
                {
                    // An 8-byte anchor holds two 32-bit pixel sizes; the shape starts at (0, 0)
                    // and ends at those sizes converted to twips.
                    var endPos = br.Position;
                    // xdrCoordinates.
                    int x1 = br.ReadInt32();
                    int y2 = br.ReadInt32();
                    this._shape.StartPoint = new Point(0, 0);
                    this._shape.EndPoint = new Point(C1XLBook.PixelsToTwips(x1), C1XLBook.PixelsToTwips(y2));
                    var readLength = br.Position - endPos;
                    size -= (int)readLength;
                    length -= (int)readLength;
                }
                else if (recType == 0xF00F && size >= 24 && 16 <= length)
                {
                    // ignore xlWsSheet
                    return false;
                }
                //OfficeArt Property Records
                else if (recType == 0xF00B || recType == 0xF122)
                {
                    // Each property entry is 6 bytes: a 16-bit id and a 32-bit value. Ids with bit
                    // 0x8000 clear are simple values kept in opDictionary, where the first
                    // occurrence wins. With the bit set, the value is the byte count of extra data
                    // stored after all entries; opByIdEx sums these counts, and opById sums them
                    // for the name properties.
                    int opById = 0;
                    int opByIdEx = 0;
                    int udefHack = 0;
                    var opDictionary = new Dictionary<ushort, int>();
                    // Entries are read only while the record still holds more than the extra data
                    // already announced. For a 30-byte record whose third entry announces 12
                    // bytes, length is 12 after three entries, 12 >= 6 + 12 fails, and those 12
                    // bytes are left for the loop below.
                    while (length >= 6 + opByIdEx && size >= 6 + opByIdEx)
                    {
                        ushort propId = br.ReadUInt16();
                        length -= 6;
                        size -= 6;

                        if ((propId & 0x8000) == 0)
                        {
                            if (!opDictionary.ContainsKey(propId))
                                opDictionary.Add(propId, br.ReadInt32());
                        }
                        else
                        {
                            int propval = br.ReadInt32();
                            if ((propId & 0x0FFF) == 0x105 || (propId & 0x0FFF) == 0x380 || (propId & 0x0FFF) == 0x381)
                            {
                                //names for Macros
                                opById += propval;
                            }
                            else if ((propId & 0x0FFF) == 0x382)
                            {
                                //hyperlink
                                udefHack = propval; //record to verify if we have a hyperlink property
                            }
                            opByIdEx += propval;
                        }
                    }
                    // Only 0xF00B records feed ParseProperties.
                    if (this._shape != null && recType == 0xF00B)
                    {
                        if (handleDrawingEx)
                        {
                            // For header/footer drawings, Book._images refers to _hfImages during
                            // the call and is restored afterwards.
                            var backup1 = Book._images;
                            Book._images = Book._hfImages;
                            this._shape.ParseProperties(opDictionary);
                            Book._images = backup1;
                        }
                        else
                            this._shape.ParseProperties(opDictionary);

                        // A visible comment text box leaves the pending list and shps, and parsing
                        // continues on its base shape; a hidden one stays pending for its NOTE
                        // record.
                        if (this._shape is XLCommentShape)
                        {
                            var comm = (XLCommentShape)this._shape;

                            // ignore hidden comments
                            if (comm.Visible)
                            {
                                if (_comments.Contains(comm))
                                    _comments.Remove(comm);

                                if (shps.Contains(_shape))
                                    shps.Remove(_shape);

                                this._shape = comm.BaseShape;
                            }
                        }
                        else
                            result = !(this._shape is XLOpaqueShape);
                    }
                    // Extra data is taken in chunks no larger than the bytes left. After each
                    // chunk, the stream is set to the chunk's end whatever was read from it.
                    while (opByIdEx > 0 && size > 0)
                    {
                        int len = opByIdEx > size ? size : opByIdEx;
                        long xpos = br.Position + len;
                        // Text is read only from even-length chunks: opById / 2 characters, split
                        // at NUL. A picture takes file name, name and description in that order,
                        // other shapes take name then description, and missing parts become empty
                        // strings.
                        if ((len % 2) == 0)
                        {
                            if (opById > 0)
                            {
                                string[] vv = br.ReadText(true, opById / 2).Split('\0');
                                if (this._shape is XLPictureShape)
                                {
                                    ((XLPictureShape)this._shape).FileName = vv[0];
                                    this._shape.Name = vv.Length >= 2 ? vv[1] : string.Empty;
                                    this._shape.Description = vv.Length >= 3 ? vv[2] : string.Empty;
                                }
                                else if (this._shape != null)
                                {
                                    this._shape.Description = vv.Length >= 2 ? vv[1] : string.Empty;
                                    this._shape.Name = vv.Length >= 1 ? vv[0] : string.Empty;
                                }
                            }
                            // A hyperlink is read whenever property 0x382 announced a positive
                            // length.
                            if (this._shape != null && udefHack > 0)
                            {
                                //read hyperlink
                                this._shape.Hyperlink = XLHyperlink.GetLoadedLink(br);
                            }
                        }
                        // For 0xF122 records, an opaque shape keeps the chunk bytes raw.
                        if (this._shape is XLOpaqueShape && recType == 0xF122)
                            ((XLOpaqueShape)this._shape).UDefPropData = br.ReadBytes(len);
                        br.Position = xpos;
                        opByIdEx -= len;
                        length -= len;
                        size -= len;
                    }
                    // A header/footer shape goes to the print settings, as null when it is not a
                    // picture; other non-comment shapes are queued in shps for the sheet.
                    if (this._shape != null && handleDrawingEx)
                    {
                        Sheet.PrintSettings.SetPicture(this._shape as XLPictureShape);
                    }
                    else if (!(this._shape is XLCommentShape))
                    {
                        if (this._shape != null && !shps.Contains(this._shape))
                            shps.Add(this._shape);
                    }
                }
                else if (recType == 0xF00A) // OfficeArtFSP
                {
                    // The shape kind is the upper 12 bits of the version field.
                    ShapeType recInstance = (ShapeType)(ushort)(ver >> 4);
                    switch (recInstance)
                    {
                        case ShapeType.PictureFrame:
                            this._shape = new XLPictureShape(Sheet, null);
                            break;
                        // Returning false leaves the whole drawing record in the table.
                        case ShapeType.HostControl: // 0x00CB, OfficeArtSpContainer.HostControl
                            // ignore activeX
                            return false;
                        // None clears the current shape, so the later records of this drawing have
                        // no shape to update.
                        case ShapeType.None:
                            this._shape = null;
                            break;
                        default:
                            this._shape = new XLOpaqueShape(this.Sheet);
                            ((XLOpaqueShape)this._shape).SetShapeType(recInstance);
                            // For a client text box, the records after the current one are
                            // scanned; a TXO becomes the link record, and a comment shape is
                            // loaded from the TXO together with its CONTINUE records. The scan
                            // stops early when an OBJ is not the first non-CONTINUE record or an
                            // MSODRAWING is not the second.
                            if (this._shape.IsClientTextbox)
                            {
                                int count = 0;
                                for (int i = _opaqueTable._currentIndex + 1; i < _opaqueTable.Count; ++i)
                                {
                                    if (_opaqueTable[i].Code == BiffCode.TXO)
                                        this._shape.LinkRecord = _opaqueTable[i];
                                    if (_opaqueTable[i].Code != BiffCode.CONTINUE)
                                    {
                                        count++;
                                        if (_opaqueTable[i].Code == BiffCode.TXO)
                                        {
                                            var shape = new XLCommentShape(Sheet, null);
                                            shape.BaseShape = this._shape;

                                            using (MemoryStream ms = new MemoryStream(_opaqueTable.GetBuffer(i)))
                                            {
                                                BiffReader txoReader = new BiffReader(ms, _opaqueTable[i].Code);
                                                try
                                                {
                                                    shape.TxoLoad(txoReader);
                                                }
                                                catch (Exception)
                                                {
                                                    // A TXO that fails to load ends the scan without a
                                                    // comment shape.
                                                    shape = null;
                                                }
                                            }

                                            if (shape == null)
                                                break;

                                            _comments.Add(shape);
                                            this._shape = shape;
                                            int k;
                                            // The comment shape owns every record from the current
                                            // one through the TXO and its CONTINUE records, and
                                            // links to the record after them. With MSODRAWING at
                                            // 5, OBJ 6, MSODRAWING 7, TXO 8, CONTINUE 9 and NOTE
                                            // 10, it owns 5 to 9 and links to 10.
                                            for (k = _opaqueTable._currentIndex; k < _opaqueTable.Count; k++)
                                            {
                                                if (k > i && _opaqueTable[k].Code != BiffCode.CONTINUE)
                                                {
                                                    break;
                                                }

                                                shape.Records.Add(_opaqueTable[k]);
                                            }

                                            if (k >= _opaqueTable.Count)
                                            {
                                                break;
                                            }

                                            shape.LinkRecord = _opaqueTable[k];
                                            break;
                                        }
                                        else if ((count != 1 && _opaqueTable[i].Code == BiffCode.OBJ) ||
                                                 (count != 2 && _opaqueTable[i].Code == BiffCode.MSODRAWING))
                                            break;
                                    }
                                }
                            }

                            break;
                    }

                    // fSpId
                    var spid = br.ReadUInt16();
                    // The shape id is the low 10 bits of the first 16-bit field. The shape is
                    // registered with the current record unless the record already holds that id.
                    if (this._shape != null)
                    {
                        //low 10 bits
                        var id = 0x3FF & spid;
                        if (id == 1 + Sheet.Shapes.Count)
                            this._shape._id = 1 + Sheet.Shapes.Count;
                        else
                            this._shape._id = id;

                        if (_opaqueTable != null)
                        {
                            if (!_opaqueTable.CurrentRecord.Shapes.Contains(this._shape._id))
                            {
                                _opaqueTable.CurrentRecord.Shapes.Add(this._shape);
                            }
                        }
                    }
                    // The 8-byte body has now been read in full, so length and size both drop by
                    // 8.
                    br.ReadInt32(); //unused
                    br.ReadUInt16(); //unknown
                    length -= 8;
                    size -= 8;
                }
                else if (recType == 0xF00D) //OfficeArtClientTextbox
                {
                    // A client text box record makes the result true when the sheet's last shape
                    // is a comment.
                    var count = Sheet.Shapes.Count;
                    if (count > 0 && Sheet.Shapes[count - 1] is XLCommentShape)
                        result = true;
                }
                else if (recType == 0xF012)
                {
                    br.Position += 24;
                    length -= 24;
                    size -= 24;
                }
                else if (recType == 0xF002 && length > 0 && size == length)
                {
                    // drawing container: its child records follow
                    continue;
                }
                // A version nibble of 0xF marks a container, whose body is its child records, so
                // nothing is skipped. For any other record, the unread rest, capped at the bytes
                // left, is skipped.
                if ((ver & 0xF) == 0xF && size >= 0)
                {
                    // container record: its child records are parsed next
                }
                else if (size >= 0)
                {
                    int len = length > size ? size : length;
                    if (len > 0)
                    {
                        br.Position += len;
                        size -= len;
                    }
                }
            }
            // Queued shapes reach the sheet only on success, each one once.
            if (result) //is exists shape after parsing properties
            {
                foreach (XLShape shp in shps)
                {
                    if (!Sheet.Shapes.Contains(shp))
                        Sheet.Shapes.Add(shp);
                }
            }
            return result;
        }

        /// <summary>
        /// Maps a BStore picture type byte to a System.Drawing format; any value not listed, such
        /// as 0x04, yields Gif.
        /// </summary>
        internal static ImageFormat GetImageFormat(byte type)
        {
            switch (type)
            {
                case 0x02: // Equals win32orpmacEMF 
                    return ImageFormat.Emf;
                case 0x03: // Equals win32orpmacWMF
                    return ImageFormat.Wmf;
                case 0x05: // Equals win32JPEG
                    return ImageFormat.Jpeg;
                case 0x06: // Equals win32PNG
                    return ImageFormat.Png;
                case 0x07: // Equals win32DIB
                    return ImageFormat.Bmp;
                default:
                    return ImageFormat.Gif;
            }
        }
    }
}
