/*
 * Turns the drawing records of a workbook or worksheet into shapes, images and cell comments, and
 * stores, splits and writes those records back. ShapeLoader walks a RecordList through its shared
 * cursor. ReadDrawingRecords switches on each record type. ReadShape parses the nested drawing
 * records inside Drawing, DrawingGroup, DrawingFrt and Continue payloads. ApplyShapeProperties
 * reads the sub-records of Obj records, and Note records are matched to comment shapes that
 * ReadShape queued earlier. Records that become objects are taken out of the list with
 * DiscardPrecedingRecords or RemoveWithContinuations, and others are stepped over with Advance.
 * _xlshape carries the shape being built from one record to the next, so later Obj and ImageData
 * records apply to the shape read most recently.
 */
using System;
using System.Collections.Generic;
using C1.ZenraFen;
using System.Drawing;
using System.IO;
using C1.Zip;
using System.Drawing.Imaging;

internal class ShapeLoader
{
    /// <summary>
    /// Type ids of the nested drawing records, compared with the ident read from each 8-byte header
    /// in ReadShape; BlipFirst to BlipLast is an inclusive range of image record ids.
    /// </summary>
    const ushort DrawingContainer = 0xF002;
    const ushort BlipStoreEntry = 0xF007;
    const ushort ShapeRecord = 0xF00A;
    const ushort PropertyTable = 0xF00B;
    const ushort ClientTextbox = 0xF00D;
    const ushort ChildAnchor = 0xF00F;
    const ushort ClientAnchor = 0xF010;
    const ushort ConnectorRule = 0xF012;
    const ushort BlipFirst = 0xF018;
    const ushort BlipLast = 0xF117;
    const ushort TertiaryPropertyTable = 0xF122;

    /// <summary>
    /// Comment shapes built in ReadShape when a TxO record follows the shape; each waits here until
    /// a Note record with a matching id takes it.
    /// </summary>
    List<XLCommentShape> _comments = new List<XLCommentShape>();

    /// <summary>
    /// Record list being consumed; its cursor is moved or shrunk by every branch of
    /// ReadDrawingRecords and read directly by ReadShape.
    /// </summary>
    RecordList _workArea;
    object _owner;
    /// <summary>
    /// Shape under construction; ReadShape resets it to null at its start, and it then persists
    /// into the following Obj, ImageData and TxO records.
    /// </summary>
    XLShape _xlshape;
    /// <summary>
    /// Raw Obj sub-record payloads keyed by id; filled during one ApplyShapeProperties call and
    /// copied to an opaque shape in its finally block.
    /// </summary>
    Dictionary<PropertyId, byte[]> _opaqueShapeProperties = new Dictionary<PropertyId, byte[]>();

    internal ShapeLoader(RecordList ws, object owner)
    {
        _workArea = ws;
        _owner = owner;
    }

    /// <summary>
    /// Resolves the book from the owner, either directly or through the sheet; any other owner
    /// gives null.
    /// </summary>
    internal C1XLBook Book
    {
        get
        {
            if (this._owner is C1XLBook)
                return (C1XLBook)this._owner;
            if (this._owner is XLSheet)
                return ((XLSheet)this._owner).Book;
            return null;
        }
    }
    /// <summary>
    /// Null when the owner is a book; the Note, ImageData and shape branches use Sheet members such
    /// as Shapes directly.
    /// </summary>
    internal XLSheet Sheet
    {
        get
        {
            if (this._owner is XLSheet)
                return (XLSheet)this._owner;
            return null;
        }
    }
    internal XLShape CurrentShape { get { return this._xlshape; } }

    #region Shape records processing
    /// <summary>
    /// Reads the drawing object records from the work area and 
    /// from them builds the shape elements.
    /// </summary>
    internal void ReadDrawingRecords()
    {
        // An empty or null list returns before Book is touched.
        if (_workArea == null || _workArea.Count == 0)
            return;

        // keepShapes decides whether Obj, TxO and Continue records are consumed (removed) or
        // stepped over; it starts true only if the book already holds images, turns true when
        // ReadShape succeeds, and turns false on an unkept TxO or any other record type after the
        // first shape.
        bool keepShapes = Book.Images.Count > 0;
        // Stays true until the first successful ReadShape, so unknown records met before that do
        // not clear keepShapes.
        bool firstTime = true;
        // Each branch either advances the cursor or removes the current record, so the loop moves
        // forward until Current becomes null.
        while (_workArea.Current != null)
        {
            DrawingRecord record = _workArea.Current;
            using (MemoryStream ms = new MemoryStream(record.Data))
            {
                RecordReader rec = new RecordReader(ms, _workArea);

                switch (rec.CurrentId)
                {
                    case BiffFormat.Obj:
                        // The Obj is consumed only when shapes are kept and ApplyShapeProperties
                        // reports that it applied common data or handled a zero-size anchor.
                        if (keepShapes && ApplyShapeProperties(rec))
                        {
                            _workArea.DiscardPrecedingRecords();
                            break;
                        }
                        _workArea.Advance();
                        break;
                    case BiffFormat.DrawingSelection:
                        _workArea.DiscardPrecedingRecords();
                        break;
                    case BiffFormat.Continue:
                    case BiffFormat.DrawingGroup:
                    case BiffFormat.Drawing:
                    case BiffFormat.DrawingFrt:
                        // Continue, DrawingGroup, Drawing and DrawingFrt all carry drawing data
                        // and share one path; Continue first passes extra checks.
                        if (rec.CurrentId == BiffFormat.Continue)
                        {
                            if (!keepShapes)
                            {
                                _workArea.Advance();
                                break;
                            }
                            // With a following record and at least 4 bytes, the Continue is parsed
                            // only when its first four bytes, read little-endian, equal one of two
                            // fixed values paired with the next record's type (Obj or TxO);
                            // DiscardPrecedingRecords stops on the same test.
                            if (this._workArea.Next != null
                                && record.Data.Length >= 4)
                            {
                                byte[] d = record.Data;
                                DrawingRecord nextRecord = this._workArea.Next;
                                // Little-endian assembly: bytes 0x01, 0x02, 0x03, 0x04 in
                                // d[0]..d[3] give 0x04030201.
                                uint idNextRecord = ((uint)d[3] << 24) + ((uint)d[2] << 16) + ((uint)d[1] << 8) + (uint)(d[0]);
                                if (!((nextRecord.RecordType == BiffFormat.Obj && idNextRecord == 4026793999) || (nextRecord.RecordType == BiffFormat.TxO && idNextRecord == 4027383808)))
                                {
                                    _workArea.Advance();
                                    break;
                                }
                            }
                        }
                        else if (rec.CurrentId == BiffFormat.DrawingFrt && record.Data.Length >= 14)
                        {
                            // DrawingFrt payloads open with a 14-byte header, the same size
                            // InsertSplitRecords writes (2+4+4+2+2 bytes) in front of later
                            // fragments.
                            rec.ReadBytes(14);
                        }
                        // DrawingFrt data is parsed as a group, which sends its images to
                        // BackgroundImages instead of Images.
                        if (ReadShape(rec, rec.CurrentId == BiffFormat.DrawingFrt))
                        {
                            // On success the record and its eligible predecessors leave the list,
                            // and later records are kept.
                            _workArea.DiscardPrecedingRecords();
                            firstTime = false;
                            keepShapes = true;
                            break;
                        }
                        else if (keepShapes)
                        {
                            // A failed parse still removes the record while shapes are being kept.
                            _workArea.DiscardPrecedingRecords();
                        }
                        else
                        {
                            _workArea.Advance();
                        }

                        // The record now under the cursor is checked again: an Obj directly after
                        // drawing data is removed or stepped over by the keepShapes rule without
                        // being parsed.
                        record = _workArea.Current;
                        if (record != null && record.RecordType == BiffFormat.Obj)
                        {
                            if (keepShapes)
                            {
                                _workArea.DiscardPrecedingRecords();
                            }
                            else
                            {
                                _workArea.Advance();
                            }
                        }
                        break;
                    case BiffFormat.Note:
                        bool found = false;
                        XLComment comment = new XLComment(rec);
                        // Find drawing object for the comment
                        foreach (XLCommentShape cmtShape in this._comments)
                        {
                            // Ids are compared on their low 10 bits, e.g. ObjectId 0x0405 matches
                            // a shape with Id 5.
                            if (cmtShape.Id == (comment.ObjectId & 0x3FF))
                            {
                                comment.TextBox = cmtShape;

                                // Add the comment
                                this.Sheet.Comments.Add(comment);
                                // The break that follows ends the enumeration right after this
                                // removal from the collection being enumerated.
                                this._comments.Remove(cmtShape);

                                // Remove current record and the records of the comment shape
                                _workArea.DiscardPrecedingRecords();
                                // Each record of the comment shape is removed by reference;
                                // removing one before the cursor moves the cursor back so it still
                                // points at the same record.
                                foreach (DrawingRecord r in cmtShape.Records)
                                {
                                    int index = _workArea.IndexOf(r);
                                    if (index >= 0)
                                    {
                                        _workArea.RemoveAt(index);
                                        if (index < _workArea.cursor)
                                            _workArea.cursor--;
                                    }
                                }
                                found = true;
                                break;
                            }
                        }

                        // A Note with no queued shape stays in the list.
                        if (!found)
                            _workArea.Advance();
                        break;
                    case BiffFormat.ImageData:
                        // Two 16-bit fields are skipped before the 32-bit size, which must lie
                        // between zero and the bytes left or the record is skipped.
                        rec.ReadInt16(); rec.ReadInt16();
                        int datasize = rec.ReadInt32();
                        if (datasize < 0 || datasize > rec.RemainingLength)
                        {
                            _workArea.Advance();
                            break;
                        }
                        Image img = null;

                        MemoryStream blip = new MemoryStream(rec.ReadBytes(datasize));
                        {
                            // Image.FromStream throws on data it cannot decode, and nothing here
                            // catches it.
                            img = Image.FromStream(blip);
                        }

                        if (img != null)
                        {
                            this.Book.Images.Add(img);
                            // The image attaches only to a picture shape, which is then added to
                            // the sheet unless already present.
                            if (_xlshape is XLPictureShape)
                            {
                                ((XLPictureShape)_xlshape).LoadedImage = img;
                                if (!this.Sheet.Shapes.Contains(_xlshape))
                                    this.Sheet.Shapes.Add(_xlshape);
                            }
                        }

                        _workArea.Advance();
                        break;
                    case BiffFormat.TxO:
                        // A kept TxO is removed with its Continue records; otherwise it is stepped
                        // over and shape keeping stops until ReadShape succeeds again.
                        if (keepShapes)
                        {
                            _workArea.RemoveWithContinuations(_workArea.cursor);
                            break;
                        }
                        _workArea.Advance();
                        keepShapes = false;
                        break;
                    default:
                        _workArea.Advance();
                        // Once a shape has been read, any other record type stops the consuming of
                        // later Obj and drawing records.
                        if (!firstTime)
                        {
                            keepShapes = false;
                        }

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Reads the object sub-records of the current record and applies them
    /// to the current shape.
    /// </summary>
    /// <returns>True if the shape properties were read, false otherwise</returns>
    /// <param name="rec">Record with the object sub-records</param>
    internal bool ApplyShapeProperties(RecordReader rec)
    {
        // Becomes true only when CommonData is applied to an existing shape; the anchor path
        // returns true by itself.
        bool result = false;
        // Cleared first so payloads from a previous Obj do not carry over.
        _opaqueShapeProperties.Clear();
        PropertyId type;
        int propertySize;
        long i1;
        try
        {
            // Sub-records are 16-bit id and 16-bit size pairs; the loop has no exit other than
            // End, GroupBoxData or a zero-size Anchor.
            while (true)
            {
                type = (PropertyId)rec.ReadInt16();

                propertySize = rec.ReadInt16();

                // Payload start; after each case the position is set to i1 + propertySize,
                // skipping unread bytes and rewinding cases that read past the declared size.
                i1 = rec.Position;

                switch (type)
                {
                    case PropertyId.CommonData:
                        // A 16-bit field is skipped, then Id and Flags are read; Reserved joins
                        // two 32-bit reads with the first as the high half, e.g. 1 and 2 give
                        // 0x0000000100000002.
                        rec.ReadInt16();
                        if (this._xlshape != null)
                        {
                            this._xlshape.Id = rec.ReadInt16();
                            this._xlshape.Flags = (ShapeFlags)rec.ReadInt16();
                            this._xlshape.Reserved = ((long)rec.ReadInt32() << 32) + rec.ReadInt32();
                            result = true;
                        }
                        break;

                    case PropertyId.Anchor: // image anchor data
                        // A zero-size Anchor has a fixed layout read inline, and the method
                        // returns true at once without reading the End entry.
                        if (propertySize == 0)
                        {
                            byte flags1 = (byte)rec.ReadInt16();
                            rec.ReadInt16();
                            rec.ReadInt16();

                            short col1 = rec.ReadInt16(); short dx1 = rec.ReadInt16(); short row1 = rec.ReadInt16(); short dy1 = rec.ReadInt16();
                            short col2 = rec.ReadInt16(); short dx2 = rec.ReadInt16(); short row2 = rec.ReadInt16(); short dy2 = rec.ReadInt16();
                            rec.ReadInt16();

                            // Only a flags value of 8 builds a picture shape; any other value
                            // returns true with nothing built.
                            if (flags1 == 8)
                            {
                                XLSheet sheet = this._owner as XLSheet;
                                // The new picture takes the last image in Book.Images, or null
                                // when there is none.
                                int count = Book.Images.Count;
                                Image lastImage = null;
                                if (count > 0)
                                    lastImage = Book.Images[count - 1];

                                XLPictureShape image = new XLPictureShape(Sheet, lastImage);
                                _xlshape = image;

                                // The id is set from the shape count before the shape is added, so
                                // the first shape gets 1.
                                _xlshape.Id = 1 + Sheet.Shapes.Count;
                                Sheet.Shapes.Add(_xlshape);

                                _xlshape.Column = col1;
                                _xlshape.Row = row1;
                                _xlshape.TopLeft = new System.Drawing.Point(dx1, dy1);

                                // BottomRight holds a size, not a corner: e.g. PointX(col2) 300,
                                // PointX(col1) 100 and dx2 20 give a width of 220.
                                int width = sheet.PointX(col2) - sheet.PointX(col1);
                                int height = sheet.PointY(row2) - sheet.PointY(row1);
                                width += dx2;
                                height += dy2;

                                _xlshape.BottomRight = new System.Drawing.Point(width, height);

                                // Six bytes are skipped and two colour indexes are converted and
                                // dropped before the line colour, dash style and width are read.
                                rec.Position += 6;

                                XLStyle.ColorFromIndex(rec.ReadByte());
                                XLStyle.ColorFromIndex(rec.ReadByte());

                                rec.ReadByte();
                                rec.ReadByte();

                                image.LineColor = XLStyle.ColorFromIndex(rec.ReadByte());
                                image.DashedLineStyle = (XLShapeDashedLineStyleEnum)rec.ReadByte();
                                image.LineWidth = rec.ReadByte();

                                rec.ReadByte();
                                rec.ReadInt16();
                                rec.ReadInt16();
                            }
                            return true;
                        }
                        // An anchor with a nonzero size is stored as raw bytes like the ids below.
                        _opaqueShapeProperties.Add(type, rec.ReadBytes(propertySize));
                        break;

                    case PropertyId.Macro:
                    case PropertyId.Button:
                    case PropertyId.GroupMarker:
                    case PropertyId.ClipboardFormat:
                    case PropertyId.PictureFlags:
                    case PropertyId.PictureFormula:
                    case PropertyId.CheckBoxLink:
                    case PropertyId.RadioButton:
                    case PropertyId.ScrollBar:
                    case PropertyId.NoteStructure:
                    case PropertyId.ScrollBarFormula:
                    case PropertyId.EditData:
                        // Dictionary.Add throws if the same id appears twice in one Obj.
                        _opaqueShapeProperties.Add(type, rec.ReadBytes(propertySize));
                        break;

                    case PropertyId.GroupBoxData:
                        // GroupBoxData aborts with false; the finally block still copies any
                        // payloads already collected.
                        return false;

                    case PropertyId.End:
                        return result;
                }
                rec.Position = i1 + propertySize;
            }
        }
        finally
        {
            // Payloads go only to an opaque current shape that has no properties yet, so the first
            // Obj applied to a shape sets them.
            if (_opaqueShapeProperties.Count > 0 && _xlshape is XLOpaqueShape && ((XLOpaqueShape)_xlshape).Properties.Count == 0)
            {
                foreach (PropertyId ident in _opaqueShapeProperties.Keys)
                {
                    ((XLOpaqueShape)_xlshape).Properties.Add(ident, _opaqueShapeProperties[ident]);
                }

                _opaqueShapeProperties.Clear();
            }
        }
    }

    /// <summary>
    /// Walks nested records, each with a 16-bit options, 16-bit ident and 32-bit size header;
    /// length counts unread bytes, and propertySize holds the previous header's start. Returns true
    /// when an image is decoded, a property table is applied to a non-opaque shape, or a comment
    /// shape is last on the sheet; only then are collected shapes added.
    /// </summary>
    private bool ReadShape(RecordReader rec, bool isGroup)
    {
        // Fewer than 8 bytes cannot hold one record header.
        if (rec.RemainingLength < 8)
            return false;

        // The image format stays Png until a BlipStoreEntry sets it for the images after it.
        ImageFormat bliptype = ImageFormat.Png;
        List<XLShape> shapeList = new List<XLShape>();
        int length = rec.RemainingLength;
        int propertySize = 0;
        bool imageAdded = false;
        _xlshape = null;
        while (length > 0 && rec.Position < rec.RemainingLength)
        {
            // If the reader sits before the previous header start, length is recomputed from the
            // reader's remaining length minus its position.
            if (propertySize > rec.Position)
            {
                length = (int)(rec.RemainingLength - rec.Position);
            }

            propertySize = (int)rec.Position;
            ushort options = rec.ReadUInt16();
            ushort ident = rec.ReadUInt16();
            int datasize = rec.ReadInt32();
            length -= 8;

            // If it's an image
            if (ident >= BlipFirst
                && ident <= BlipLast)
            {
                // The blip body starts with a 16-byte field; EMF and WMF then add 34 more header
                // bytes and other formats one byte, so a 1000-byte PNG record leaves 983 bytes of
                // image data.
                long blipPos = rec.Position;
                bool isCompressed = false;
                rec.ReadBytes(16);

                int blipDataSize = datasize - 16;
                if (bliptype == ImageFormat.Emf || bliptype == ImageFormat.Wmf)
                {
                    for (int i = 0; i < 8; i++)
                        rec.ReadInt32();
                    byte compression = rec.ReadByte();
                    rec.ReadByte();
                    // Any compression byte other than 254 marks the metafile as compressed, and it
                    // is inflated with C1ZStreamReader before decoding.
                    if (compression != 254)
                        isCompressed = true;
                    blipDataSize -= 34;
                }
                else
                {
                    rec.ReadByte();
                    blipDataSize--;
                }

                // Negative data size, a record longer than the bytes left, or a BMP under 36 bytes
                // (bytes 32..35 are read below) ends the parse with false.
                if (blipDataSize < 0 || datasize > length
                    || (bliptype == ImageFormat.Bmp && blipDataSize < 36))
                    return false;

                MemoryStream imgRec = new MemoryStream();
                byte[] mem = rec.ReadBytes(blipDataSize);
                // A short read means truncated data and ends the parse with false.
                if (mem.Length < blipDataSize)
                    return false;

                // A 14-byte file header is put in front: "BM", total size, four zero bytes, then a
                // data offset from the dwords at 0 and 32, e.g. 40 and 256 give 40 + 1024 + 14 =
                // 1078.
                if (bliptype == ImageFormat.Bmp)
                {
                    // The official Format for BMP file includes a BITMAPFILEHEADER
                    imgRec.WriteByte((byte)'B');
                    imgRec.WriteByte((byte)'M');

                    int bmpFileSize = blipDataSize + 14;

                    imgRec.WriteByte((byte)(bmpFileSize & 0x000000ff));
                    imgRec.WriteByte((byte)((bmpFileSize >> 8) & 0x000000ff));
                    imgRec.WriteByte((byte)((bmpFileSize >> 16) & 0x000000ff));
                    imgRec.WriteByte((byte)((bmpFileSize >> 24) & 0x000000ff));

                    imgRec.WriteByte((byte)0); imgRec.WriteByte((byte)0);
                    imgRec.WriteByte((byte)0); imgRec.WriteByte((byte)0);

                    int acumColor1 = (int)mem[0] + (((int)mem[1]) << 8) + (((int)mem[2]) << 16) + (((int)mem[3]) << 24);
                    int acumColor2 = (int)mem[32] + (((int)mem[33]) << 8) + (((int)mem[34]) << 16) + (((int)mem[35]) << 24);
                    int acumColor3 = acumColor1 + 4 * acumColor2 + 14;

                    imgRec.WriteByte((byte)(acumColor3 & 0x000000ff));
                    imgRec.WriteByte((byte)((acumColor3 >> 8) & 0x000000ff));
                    imgRec.WriteByte((byte)((acumColor3 >> 16) & 0x000000ff));
                    imgRec.WriteByte((byte)((acumColor3 >> 24) & 0x000000ff));
                }

                imgRec.Write(mem, 0, mem.Length);
                imgRec.Position = 0;

                Image image = null;

                if (bliptype == ImageFormat.Emf || bliptype == ImageFormat.Wmf)
                {
                    if (isCompressed)
                    {
                        C1ZStreamReader zipReader = new C1ZStreamReader(imgRec);
                        using (MemoryStream unpacked = new MemoryStream())
                        {
                            zipReader.CopyTo(unpacked);
                            unpacked.Seek(0, SeekOrigin.Begin);
                            image = Image.FromStream(unpacked);
                        }
                    }
                    else
                    {
                        image = Image.FromStream(imgRec);
                    }
                }
                else
                {
                    image = Image.FromStream(imgRec);
                }

                if (image != null)
                {
                    // Add image for the drawing object
                    imageAdded = true;

                    // A group image fills the last BackgroundImages slot when that slot is a null
                    // placeholder, and is appended otherwise.
                    if (isGroup)
                    {
                        int count = this.Book.BackgroundImages.Count;
                        if (count > 0 && (this.Book.BackgroundImages[count - 1] == null))
                            this.Book.BackgroundImages[count - 1] = image;
                        else
                            this.Book.BackgroundImages.Add(image);

                    }
                    else
                    {
                        // Scans Book.Images from the end and puts the image into every trailing
                        // null placeholder, e.g. [img, null, null] gets both nulls filled; it is
                        // appended only if none was filled.
                        int addedEmpty = 0;

                        for (int i = Book.Images.Count; i > 0; i--)
                        {
                            if (Book.Images[i - 1] != null)
                            {
                                break;
                            }

                            Book.Images[i - 1] = image;

                            addedEmpty++;
                        }

                        if (addedEmpty == 0)
                        {
                            Book.Images.Add(image);
                        }

                        // A picture shape that has no image yet takes this one.
                        if (_xlshape is XLPictureShape
                            && ((XLPictureShape)_xlshape).Image == null)
                            ((XLPictureShape)_xlshape).LoadedImage = image;
                    }
                }
                // The body read here is not skipped again below.
                long blipRead = rec.Position - blipPos;
                // Taking the bytes read off both counters leaves datasize covering only the unread
                // tail, which the generic skip at the end passes over.
                length -= (int)blipRead;
                datasize -= (int)blipRead;
            }
            else if (ident == BlipStoreEntry
                && 36 <= length
                && 36 <= datasize)
            {
                // The 36 bytes read here (1+1+16+2+4+4+4+1+1+1+1) give the format code and a null
                // placeholder that the following blip fills; datasize is zeroed so nothing more is
                // skipped.
                long recordIndex = rec.Position;

                byte primaryUID = rec.ReadByte();
                byte secUID = rec.ReadByte();

                bliptype = ImageFormatFromCode(primaryUID);

                rec.ReadBytes(16);

                rec.ReadInt16();

                rec.ReadInt32();

                rec.ReadInt32();

                rec.ReadInt32();

                rec.ReadByte();

                rec.ReadByte();

                rec.ReadByte();

                rec.ReadByte();

                // Add null image
                if (isGroup)
                    Book.BackgroundImages.Add(null);
                else
                    Book.Images.Add(null);

                length -= (int)(rec.Position - recordIndex);

                datasize = 0;
            }
            else if (ident == ClientAnchor
                && datasize <= length
                && 18 <= datasize)
            {
                long recordIndex = rec.Position;

                XLSheet sheet = this._owner as XLSheet;

                // The low 3 bits of the flags give the anchor type, e.g. 0x0012 gives 2.
                short flags = rec.ReadInt16();
                if (_xlshape != null)
                    _xlshape.AnchorId = (AnchorType)(ushort)(flags & 0x0007);

                int c0 = rec.ReadInt16();
                int dx1 = rec.ReadInt16();
                int r0 = rec.ReadInt16();
                int dy1 = rec.ReadInt16();
                int c1 = rec.ReadInt16();
                int dx2 = rec.ReadInt16();
                int r1 = rec.ReadInt16();
                int dy2 = rec.ReadInt16();

                if (_xlshape != null)
                {
                    _xlshape.Column = c0;
                    _xlshape.Row = r0;
                    // TopLeft is the absolute position of the first cell plus its offsets;
                    // BottomRight is the span from c0 to c1 plus PointX or PointY of the end cell
                    // with its offset.
                    int left = sheet.PointX(c0, dx1);
                    int top = sheet.PointY(r0, dy1);
                    _xlshape.TopLeft = new System.Drawing.Point(left, top);
                    left = (sheet.PointX(c1) - sheet.PointX(c0))
                        + sheet.PointX(c1, dx2);
                    top = (sheet.PointY(r1) - sheet.PointY(r0))
                        + sheet.PointY(r1, dy2);
                    _xlshape.BottomRight = new System.Drawing.Point(left, top);
                }

                // The 18 bytes read are taken off both counters so only extra bytes are skipped
                // later.
                long clientAnchorDataLength = rec.Position - recordIndex;
                length -= (int)clientAnchorDataLength;
                datasize -= (int)clientAnchorDataLength;
            }
            else if (ident == ClientAnchor
                && datasize <= length
                && 8 == datasize)
            {
                long recordIndex = rec.Position;

                // An 8-byte anchor holds two 32-bit pixel sizes, converted to twips and stored as
                // BottomRight with TopLeft at the origin.
                int left = rec.ReadInt32();
                int top = rec.ReadInt32();

                if (_xlshape != null)
                {
                    _xlshape.TopLeft = new System.Drawing.Point(0, 0);
                    _xlshape.BottomRight = new System.Drawing.Point(
                        C1XLBook.PixelsToTwips(left), C1XLBook.PixelsToTwips(top));
                }

                long childAnchorDataLength = rec.Position - recordIndex;
                length -= (int)childAnchorDataLength;
                datasize -= (int)childAnchorDataLength;
            }
            else if (ident == ChildAnchor
                && 24 <= length
                && 16 <= datasize)
            {
                // A ChildAnchor with enough data aborts the whole parse; shapes collected so far
                // are not added.
                return false;
            }
            else if (ident == PropertyTable
                || ident == TertiaryPropertyTable)
            {
                // Entries are 6 bytes, a 16-bit id and a 32-bit value; with bit 0x8000 set the
                // value is the length of complex data stored after all entries, summed in
                // opstSize. Ids 0x105, 0x380 and 0x381 add to the string size and 0x382 sets
                // arraySize.
                int propertyPropertyDataSize = 0;
                int opstSize = 0;
                int arraySize = 0;

                Dictionary<ushort, int> propertyDictionary
                    = new Dictionary<ushort, int>();

                // Reads entries while both counters still hold the complex data plus one more
                // entry, e.g. datasize 30 with one complex entry of 12 becomes 24, and 24 >= 18
                // allows another.
                while (datasize >= opstSize + 6 && length >= opstSize + 6)
                {
                    ushort opid = rec.ReadUInt16();
                    datasize -= 6;
                    length -= 6;

                    if ((opid & 0x8000) == 0)
                    {
                        int opValue = rec.ReadInt32();
                        // For a repeated simple id the first value is kept.
                        if (!propertyDictionary.ContainsKey(opid))
                        {
                            propertyDictionary.Add(opid, opValue);
                        }
                    }
                    else
                    {
                        int length1 = rec.ReadInt32();

                        // Complex ids are compared on their low 12 bits.
                        ushort opidTrimmed = (ushort)(opid & 0xFFF);
                        if (opidTrimmed == 0x105
                            || opidTrimmed == 0x380
                            || opidTrimmed == 0x381)
                        {
                            propertyPropertyDataSize += length1;
                        }
                        else if (opidTrimmed == 0x382)
                        {
                            arraySize = length1;
                        }

                        opstSize += length1;
                    }
                }

                if (_xlshape != null
                    && ident == PropertyTable)
                {
                    // Group shapes resolve image references against BackgroundImages by swapping
                    // the list into Book.Images for the ParseProperties call and restoring it
                    // afterwards.
                    if (isGroup)
                    {
                        List<Image> savedImages = this.Book.Images;
                        this.Book.Images = this.Book.BackgroundImages;
                        _xlshape.ParseProperties(propertyDictionary);
                        this.Book.Images = savedImages;
                    }
                    else
                    {
                        _xlshape.ParseProperties(propertyDictionary);
                    }

                    if (_xlshape is XLCommentShape)
                    {
                        XLCommentShape tmpCommentShape = (XLCommentShape)_xlshape;
                        // A visible comment shape leaves the pending comments and the shape list,
                        // and parsing continues on the shape it wraps.
                        if (tmpCommentShape.Visible)
                        {
                            if (_comments.Contains(tmpCommentShape))
                                this._comments.Remove(tmpCommentShape);

                            if (shapeList.Contains(_xlshape))
                                shapeList.Remove(_xlshape);

                            _xlshape = tmpCommentShape.Shape;
                        }
                    }
                    else
                    {
                        // Overwrites imageAdded: a property table counts as success only for
                        // non-opaque shapes.
                        imageAdded = !(_xlshape is XLOpaqueShape);
                    }
                }

                // Complex data is consumed in chunks capped at the bytes left; each chunk ends
                // with a jump to its computed end, whatever was read in it.
                while (opstSize > 0 && length > 0)
                {
                    int opstSizeProxy = Math.Min(opstSize, length);
                    long endRecordIndex = rec.Position + opstSizeProxy;
                    if (opstSizeProxy % 2 == 0)
                    {
                        if (propertyPropertyDataSize > 0)
                        {
                            // Reads half the string byte count as characters and splits on NUL;
                            // e.g. "a.png\0Pic\0Desc" gives a picture shape file name, name and
                            // description, while other shapes use the first two parts as name and
                            // description.
                            string[] parts = rec.ReadString(true, propertyPropertyDataSize / 2).Split('\0');
                            if (_xlshape is XLPictureShape)
                            {
                                ((XLPictureShape)_xlshape).FileName = parts[0];
                                _xlshape.Name = parts.Length >= 2 ? parts[1] : String.Empty;
                                _xlshape.Description = parts.Length >= 3 ? parts[2] : String.Empty;
                            }
                            else if (_xlshape != null)
                            {
                                _xlshape.Description = parts.Length >= 2 ? parts[1] : String.Empty;
                                _xlshape.Name = parts.Length >= 1 ? parts[0] : String.Empty;
                            }
                        }

                        if (_xlshape != null && arraySize > 0)
                        {
                            // With array data present, a hyperlink is read from the bytes that
                            // follow.
                            _xlshape.Hyperlink = HyperlinkEncoder.Read(rec);
                        }
                    }

                    // For a tertiary table on an opaque shape, the chunk is kept as raw bytes.
                    if (_xlshape is XLOpaqueShape && ident == TertiaryPropertyTable)
                    {
                        ((XLOpaqueShape)_xlshape).RawProperties = rec.ReadBytes(opstSizeProxy);
                    }

                    rec.Position = endRecordIndex;
                    opstSize -= opstSizeProxy;
                    datasize -= opstSizeProxy;
                    length -= opstSizeProxy;
                }

                // Group shapes go to the print settings filter; other non-comment shapes are
                // collected once for adding at the end.
                if (_xlshape != null && isGroup)
                {
                    this.Sheet.PrintSettings.FilterCopiedShape(_xlshape as XLPictureShape);
                }
                else if (!(_xlshape is XLCommentShape) && _xlshape != null && !shapeList.Contains(_xlshape))
                {
                    shapeList.Add(_xlshape);
                }
            }
            else if (ident == ShapeRecord)
            {
                // The shape type sits in the upper 12 bits of options, e.g. 0x04B2 gives 0x4B.
                ShapeType shapeType = (ShapeType)(ushort)(options >> 4);
                switch (shapeType)
                {
                    case ShapeType.PictureFrame:
                        _xlshape = new XLPictureShape(Sheet);
                        break;
                    case ShapeType.HostControl:
                        return false;
                    case ShapeType.None:
                        _xlshape = null;
                        break;
                    default:
                        _xlshape = new XLOpaqueShape(Sheet);
                        ((XLOpaqueShape)_xlshape).SetShapeType(shapeType);

                        // Scans the records after the cursor for a TxO; each TxO met becomes the
                        // shape's TextBox.
                        if (_xlshape.NullCustomRecord)
                        {
                            int recordCount = 0;
                            for (int i = _workArea.cursor + 1; i < _workArea.Count; ++i)
                            {
                                if (_workArea[i].RecordType == BiffFormat.TxO)
                                    _xlshape.TextBox = _workArea[i];

                                // Only non-Continue records are counted; the scan stops when an
                                // Obj is not the first of them or a Drawing is not the second.
                                if (_workArea[i].RecordType != BiffFormat.Continue)
                                {
                                    recordCount++;

                                    if (_workArea[i].RecordType == BiffFormat.TxO)
                                    {
                                        // A TxO turns the shape into a wrapped comment shape read
                                        // from the TxO and its Continue records; a read failure
                                        // drops it and stops the scan.
                                        XLCommentShape shape = new XLCommentShape(Sheet, null);
                                        shape.Shape = _xlshape;

                                        using (MemoryStream tmpWorkArea = new MemoryStream(_workArea.ReadContinuedData(i)))
                                        {
                                            RecordReader tmpRecord = new RecordReader(tmpWorkArea, _workArea[i].RecordType);

                                            try
                                            {
                                                shape.ReadCommentShape(tmpRecord);
                                            }
                                            catch (Exception) { shape = null; }
                                        }

                                        if (shape == null)
                                            break;

                                        // Store the shape until we've got its text and position
                                        // info from the worksheet
                                        _comments.Add(shape);

                                        _xlshape = shape;
                                        int indexForCurrRecords = _workArea.cursor;
                                        // Records from the cursor through the TxO and its trailing
                                        // Continue records are saved so a matching Note can remove
                                        // them; the first record after them becomes the comment's
                                        // TextBox.
                                        while (indexForCurrRecords < _workArea.Count && !((indexForCurrRecords > i) && (_workArea[indexForCurrRecords].RecordType != BiffFormat.Continue)))
                                        {
                                            shape.Records.Add(_workArea[indexForCurrRecords]);

                                            indexForCurrRecords++;
                                        }

                                        if (indexForCurrRecords >= _workArea.Count)
                                            break;

                                        shape.TextBox = _workArea[indexForCurrRecords];

                                        break;
                                    }

                                    if (recordCount != 1 && _workArea[i].RecordType == BiffFormat.Obj || recordCount != 2 && _workArea[i].RecordType == BiffFormat.Drawing)
                                        break;
                                }
                            }
                        }
                        break;
                }

                ushort id = rec.ReadUInt16();
                if (_xlshape != null)
                {
                    // The shape id is the low 10 bits of the value read, e.g. 0x0C07 gives 7.
                    int v = id & 0x3FF;
                    if (v == this.Sheet.Shapes.Count + 1)
                        _xlshape.Id = 1 + this.Sheet.Shapes.Count;
                    else
                        _xlshape.Id = v;
                    // A shape joins the current group unless the group already holds its id.
                    if (rec.CurrentGroup != null && !rec.CurrentGroup.Current.Shapes.Contains(_xlshape.Id))
                        rec.CurrentGroup.Current.Shapes.Add(_xlshape);
                }

                // The other 6 bytes of the 8-byte body are skipped, and both counters drop by 8.
                rec.ReadInt32();
                rec.ReadUInt16();

                datasize -= 8;
                length -= 8;
            }
            else if (ident == ClientTextbox)
            {
                int count = this.Sheet.Shapes.Count;
                // A ClientTextbox counts as success when the last sheet shape is a comment shape.
                if (count > 0 && this.Sheet.Shapes[count - 1] is XLCommentShape)
                {
                    imageAdded = true;
                }
            }
            else if (ident == ConnectorRule)
            {
                // Connector rules have a fixed 24-byte body that is stepped over.
                rec.Position += 24;
                datasize -= 24;
                length -= 24;
            }
            else if (ident == DrawingContainer
                && datasize > 0
                && datasize == length)
                continue;

            // Records whose options have all four low bits set are containers and are not skipped,
            // so their children get parsed; other records have their unread remainder skipped,
            // capped at length.
            if ((options & 0x000f) != 0x000f && length >= 0)
            {
                int skipsize = datasize > length ? length : datasize;
                if (skipsize > 0)
                {
                    rec.Position += skipsize;
                    length -= skipsize;
                }
            }
        }

        // Shapes reach the sheet only when something counted as success; otherwise they are
        // dropped.
        if (imageAdded)
            foreach (XLShape collectionShape in shapeList)
                if (!this.Sheet.Shapes.Contains(collectionShape))
                    this.Sheet.Shapes.Add(collectionShape);

        return imageAdded;
    }

    /// <summary>
    /// Maps a blip type code to an image format; any code not listed, e.g. 0 or 4, gives Gif.
    /// </summary>
    static internal ImageFormat ImageFormatFromCode(byte type)
    {
        switch (type)
        {
            case (byte)2:
                return ImageFormat.Emf;
            case (byte)3:
                return ImageFormat.Wmf;
            case (byte)5:
                return ImageFormat.Jpeg;
            case (byte)6:
                return ImageFormat.Png;
            case (byte)7:
                return ImageFormat.Bmp;
            default:
                return ImageFormat.Gif;
        }
    }
    #endregion
}

/// <summary>
/// Ordered records with a cursor; ShapeLoader reads them through Current, Next and Advance and
/// removes the ones it consumes.
/// </summary>
class RecordList : System.Collections.ObjectModel.Collection<DrawingRecord>
{
    /// <summary>
    /// Records found by FindInsertIndex, each added once.
    /// </summary>
    List<DrawingRecord> comments;
    /// <summary>
    /// The cursor may reach Count or fall to -1, where Current returns null.
    /// </summary>
    internal int cursor;
    internal RecordList()
    {
        comments = new List<DrawingRecord>();
    }
    public new DrawingRecord this[int index]
    {
        get { return base[index]; }
        set { base[index] = value; }
    }
    internal void ReadRecord(RecordReader rec)
    {
        this.ReadRecordWithContinuations(rec, int.MaxValue);
    }
    /// <summary>
    /// Adds the current record; if a Term record comes next it removes up to two records from the
    /// end and moves the reader to the next Bof, otherwise it adds up to maxItems Continue records.
    /// </summary>
    internal void ReadRecordWithContinuations(RecordReader rec, int maxItems)
    {
        this.Add(new DrawingRecord(rec));
        if (rec.NextId() == BiffFormat.Term)
        {
            // With one record in the list, last is 0: that record is removed and the second
            // removal is skipped.
            int last = Math.Max(0, this.Count - 2);
            this.RemoveAt(last);
            if (last < this.Count)
                this.RemoveAt(last);
            while (rec.CurrentId != BiffFormat.Bof)
                rec.MoveToNextRecord();
            return;
        }
        int itemsread = 0;
        while (rec.NextId() == BiffFormat.Continue)
        {
            rec.MoveToNextRecord();
            this.Add(new DrawingRecord(rec));
            itemsread++;
            if (itemsread >= maxItems)
                break;
        }
    }
    /// <summary>
    /// Writes every record, then drops those built in code so the list again holds only records
    /// that were read.
    /// </summary>
    internal void SaveRecords(RecordWriter writer)
    {
        foreach (DrawingRecord r in this)
        {
            writer.Write(r.RecordType);
            writer.WriteBlock(r.Data);
            writer.Write();
        }
        for (int i = 0; i < this.Count; )
        {
            if (this[i].IsInserted)
                RemoveAt(i);
            else
                ++i;
        }
    }
    internal DrawingRecord Current
    {
        get
        {
            if ((cursor < 0) || (cursor >= Count)) return null;
            return this[cursor];
        }
    }
    internal DrawingRecord Next
    {
        get
        {
            if (cursor + 1 >= Count) return null;
            return this[cursor + 1];
        }
    }
    /// <summary>
    /// Can move the cursor to Count, which makes Current null.
    /// </summary>
    internal DrawingRecord Advance()
    {
        ++cursor;
        return Current;
    }
    /// <summary>
    /// Removes the record and the Continue records after it; the cursor is clamped to the last
    /// index, or -1 when the list is empty.
    /// </summary>
    internal void RemoveWithContinuations(int index)
    {
        RemoveAt(index);

        while (index < Count)
        {
            if (this[index].RecordType != BiffFormat.Continue) break;
            RemoveAt(index);
        }

        if (cursor >= Count)
            cursor = Count - 1;
    }
    /// <summary>
    /// Walking back from the cursor, removes the current Continue records and the chain behind
    /// them, then the record where the walk stops, such as the Drawing heading the chain. Pairs of
    /// DrawingGroup or DrawingFrt records are removed together, and a non-Continue current record
    /// is removed alone. The record that followed ends up under the cursor.
    /// </summary>
    internal DrawingRecord DiscardPrecedingRecords()
    {
        int startIndex = cursor;
        for (; startIndex > 0; startIndex--)
        {
            DrawingRecord record = this[startIndex];
            bool pairOfGroups = record.RecordType == BiffFormat.DrawingGroup
                && this[startIndex - 1].RecordType == BiffFormat.DrawingGroup;
            bool pairOfFrt = record.RecordType == BiffFormat.DrawingFrt
                && this[startIndex - 1].RecordType == BiffFormat.DrawingFrt;
            if (!pairOfGroups && !pairOfFrt)
            {
                if (record.RecordType != BiffFormat.Continue)
                    break;

                // A Continue whose header and next record type pass the same test as
                // ReadDrawingRecords stops the walk and is itself removed by the RemoveAt after
                // the loop.
                if (startIndex + 1 < Count && record.Data.Length >= 4)
                {
                    byte[] d = record.Data;
                    uint header = ((uint)d[3] << 24) + ((uint)d[2] << 16) + ((uint)d[1] << 8) + (uint)(d[0]);
                    BiffFormat nextType = this[startIndex + 1].RecordType;
                    if ((nextType == BiffFormat.Obj && header == 4026793999)
                        || (nextType == BiffFormat.TxO && header == 4027383808))
                        break;
                }
            }
            RemoveAt(startIndex);
        }
        cursor = startIndex;
        RemoveAt(cursor);
        return Current;
    }
    /// <summary>
    /// Returns the index of the given record by reference, or Count when it is null or absent, so
    /// later inserts land in front of it or at the end.
    /// </summary>
    internal int FindInsertIndex(DrawingRecord searched)
    {
        int result = Count;
        if (searched == null)
        {
            return result;
        }

        for (int i = 0; i < Count; ++i)
        {
            DrawingRecord rec = this[i];
            if (rec != searched)
                continue;

            if (!comments.Contains(rec))
                comments.Add(rec);

            result = i;
            break;
        }

        return result;
    }
    /// <summary>
    /// Looks up the first record of type ipos; with none, the new records are appended.
    /// </summary>
    internal void InsertAfterType(BiffFormat recType, byte[] blockData, BiffFormat ipos)
    {
        DrawingRecord at = null;
        for (int i = 0; i < Count; ++i)
        {
            DrawingRecord rec = this[i];
            if (rec.RecordType == ipos)
            {
                at = rec;
                break;
            }
        }
        InsertSplitRecords(recType, blockData, at);
    }
    /// <summary>
    /// Sets the cursor to the insert point; blocks up to 0x2020 bytes make one record, larger ones
    /// are split, e.g. 0x5000 bytes into 0x2020, 0x2020 and 0xFC0.
    /// </summary>
    internal void InsertSplitRecords(BiffFormat recType, byte[] blockData, DrawingRecord preceptor)
    {
        int index = FindInsertIndex(preceptor);
        cursor = index;
        if (blockData.Length <= 0x2020)
        {
            DrawingRecord rec = new DrawingRecord(recType, blockData);
            Insert(index, rec);
        }
        else
        {
            // Break it into small blocks
            int left = blockData.Length;
            while (left > 0)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter w = new BinaryWriter(ms))
                    {
                        int fragSize = Math.Min(0x2020, left);
                        // DrawingFrt fragments after the first keep their type and gain the
                        // 14-byte header, and their data is capped at 0x2020 - 14 so the record
                        // stays within 0x2020.
                        if (left != blockData.Length && recType == BiffFormat.DrawingFrt)
                        {
                            w.Write((ushort)0x866);
                            w.Write((uint)0);
                            w.Write((uint)0);
                            w.Write((ushort)0);
                            w.Write((ushort)6);
                            fragSize = Math.Min(0x2020 - 14, left);
                        }
                        byte[] data = new byte[fragSize];
                        Array.Copy(blockData, blockData.Length - left, data, 0, data.Length);
                        w.Write(data);
                        DrawingRecord rec = new DrawingRecord(recType, ms.ToArray());
                        this.Insert(index, rec);
                        index++;
                        // The type switch is skipped only after the first DrawingGroup fragment,
                        // so a three-part DrawingGroup becomes DrawingGroup, DrawingGroup,
                        // Continue and a Drawing becomes Drawing, Continue, Continue; the pair
                        // check in DiscardPrecedingRecords follows this.
                        if (!(blockData.Length - left == 0 && recType == BiffFormat.DrawingGroup))
                            recType = recType != BiffFormat.DrawingFrt ? BiffFormat.Continue : recType;
                        left -= fragSize;
                    }
                }
            }
        }
    }
    /// <summary>
    /// The copy holds the same record objects, with the cursor at 0 and an empty comments list.
    /// </summary>
    public object Clone()
    {
        RecordList rc = new RecordList();
        foreach (DrawingRecord r in this)
        {
            rc.Add(r);
        }
        return rc;
    }
    /// <summary>
    /// Joins the data of the record at index with the Continue records that follow it into one
    /// array.
    /// </summary>
    public byte[] ReadContinuedData(int index)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            do
            {
                byte[] entries = this[index].Data;
                ms.Write(entries, 0, entries.Length);
                index++;
            } while (index < Count && this[index].RecordType == BiffFormat.Continue);
            return ms.ToArray();
        }
    }
}

/// <summary>
/// One record: its type, payload and shape collection, with IsInserted true for records built in
/// code, which SaveRecords drops after writing.
/// </summary>
internal class DrawingRecord
{
    public readonly BiffFormat RecordType;
    public readonly byte[] Data;
    public readonly bool IsInserted;
    public readonly ShapeCollection Shapes;
    internal DrawingRecord(BiffFormat recType, byte[] blockData)
    {
        this.IsInserted = true;
        this.RecordType = recType;
        this.Data = blockData;
        this.Shapes = new ShapeCollection(null);
    }
    public DrawingRecord(RecordReader rec)
    {
        this.IsInserted = false;
        this.RecordType = rec.CurrentId;
        this.Data = rec.GetBlock();
        this.Shapes = new ShapeCollection(null);
    }
}
