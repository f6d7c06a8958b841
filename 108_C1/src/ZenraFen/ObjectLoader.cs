/*
 * Walks a list of raw records owned by a workbook or a worksheet and turns the drawing data in
 * them into shapes and decoded images. ProcessRecords moves a shared cursor through the list.
 * Records it consumes are removed, so the cursor then already points at the next one, and records
 * it keeps are stepped over with NextRecord. Drawing records go to ReadDrawingRecords, which
 * builds the current shape, sets its anchor, properties and name, and decodes pictures, pulling in
 * continuation records as needed. Property records go to ReadProperties, which can create a
 * picture shape or park leftover properties on a RecordTable shape. Decoded images collect in the
 * workbook's PendingItems list, where a null placeholder can later be filled by the next decoded
 * image.
 */
namespace C1.ZenraFen
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using C1.C1Zip;

    internal class ObjectLoader
    {
        /// <summary>
        /// Edited in place: removals made while processing change this list itself, not a copy.
        /// </summary>
        private RecordList records;
        /// <summary>
        /// Cursor into records, starting at 0. RemoveCurrent leaves it where it is, so after a
        /// removal it names the record that followed.
        /// </summary>
        private int position;
        /// <summary>
        /// Raw property bodies gathered by one ReadProperties call, keyed by kind. They are cleared
        /// at the start of each call and may be moved onto a RecordTable shape in that call's
        /// finally block.
        /// </summary>
        private Hashtable pendingProperties;
        /// <summary>
        /// Either a Workbook or a Worksheet. The Current... helpers branch on its runtime type and
        /// return null for anything else.
        /// </summary>
        private object owner;
        /// <summary>
        /// Shape started by the latest 0xf00a record or property record. Later anchor, property and
        /// image records attach to it, and ReadDrawingRecords resets it to null on entry.
        /// </summary>
        private GraphicShape currentShape;

        // Methods
        internal ObjectLoader(RecordList records, object owner)
        {
            this.records = records;
            this.pendingProperties = new Hashtable();
            this.owner = owner;
        }

        /// <summary>
        /// Returns null once the cursor is past either end of the list, and that null is what ends
        /// the loop in ProcessRecords.
        /// </summary>
        internal Record CurrentRecord()
        {
            if ((this.position >= 0) && (this.position < this.records.Count))
            {
                return (Record) this.records[this.position];
            }
            return null;
        }

        /// <summary>
        /// Gives the owner itself when it is a Workbook, or asks a Worksheet owner for its workbook
        /// through GetWorkbook. Any other owner gives null.
        /// </summary>
        internal Workbook CurrentWorksheet()
        {
            if (this.owner is Workbook)
            {
                return (Workbook) this.owner;
            }
            if (this.owner is Worksheet)
            {
                return ((Worksheet) this.owner).GetWorkbook();
            }
            return null;
        }

        /// <summary>
        /// Returns the owner only when it is a Worksheet. Shape code that calls GetSheets on the
        /// result therefore needs a worksheet owner.
        /// </summary>
        internal Worksheet CurrentWorkbook()
        {
            if (this.owner is Worksheet)
            {
                return (Worksheet) this.owner;
            }
            return null;
        }

        internal GraphicShape CurrentObject()
        {
            return this.currentShape;
        }

        /// <summary>
        /// The cursor advances even when it runs past the end, and null is returned in that case.
        /// </summary>
        internal Record NextRecord()
        {
            this.position++;
            if (this.position < this.records.Count)
            {
                return (Record) this.records[this.position];
            }
            return null;
        }

        /// <summary>
        /// Drops the record at the cursor and returns the one that slides into its place, or null
        /// past the end. Repeated calls thus walk a payload split across records. The cursor must
        /// be on a valid index, or ArrayList.RemoveAt throws.
        /// </summary>
        internal Record RemoveCurrent()
        {
            this.records.RemoveAt(this.position);
            if (this.position < this.records.Count)
            {
                return (Record) this.records[this.position];
            }
            return null;
        }

        /// <summary>
        /// Each pass either removes the current record or steps past it, so the loop always makes
        /// progress. A null or empty list does nothing.
        /// </summary>
        internal void ProcessRecords()
        {
            if ((this.records != null) && (this.records.Count != 0))
            {
                while (this.CurrentRecord() != null)
                {
                    Record record = this.CurrentRecord();
                    // Each record's Data gets its own stream, so the reader sees one record at a
                    // time.
                    using (MemoryStream stream = new MemoryStream(record.Data))
                    {
                        BiffReader reader = new BiffReader(stream, record.Type);
                        switch (reader.GetRecordType())
                        {
                            case ColorIndex.bd:
                                // A record fully consumed as properties leaves the list. Otherwise
                                // it is kept and the cursor moves past it.
                                if (this.ReadProperties(reader))
                                {
                                    this.RemoveCurrent();
                                }
                                else
                                {
                                    this.NextRecord();
                                }
                                break;

                            case ColorIndex.bb:
                                this.RemoveCurrent();
                                break;

                            case ColorIndex.a9:
                            case ColorIndex.ba:
                                if (this.ReadDrawingRecords(reader))
                                {
                                    this.RemoveCurrent();
                                }
                                else
                                {
                                    this.NextRecord();
                                }
                                break;

                            // Picture data split across records. After two 16-bit fields comes a
                            // 32-bit total length, and the rest of this record is the first piece.
                            // For example, a total of 10000 with 2000 bytes here owes 8000 more
                            // from later records, and only the bytes still owed are copied from
                            // the last of them.
                            case ColorIndex.bc:
                            {
                                reader.ReadInt16();
                                reader.ReadInt16();
                                int remaining = reader.ReadInt32();
                                System.Drawing.Image image = null;
                                MemoryStream imageStream = new MemoryStream();
                                try
                                {
                                    // Length - 8 skips the two 16-bit fields and the 32-bit length
                                    // already read.
                                    byte[] data = reader.ReadBytes(((int) stream.Length) - 8);
                                    imageStream.Write(data, 0, data.Length);
                                    for (remaining -= data.Length; remaining > 0; remaining -= record.Data.Length)
                                    {
                                        // Each call drops the record whose bytes were just copied,
                                        // starting with this picture record itself, and returns
                                        // the next one. The last continuation read therefore stays
                                        // in the list at the cursor.
                                        record = this.RemoveCurrent();
                                        // Running out of records ends the copy, and whatever was
                                        // collected goes to Image.FromStream.
                                        if (record == null)
                                        {
                                            break;
                                        }
                                        imageStream.Write(record.Data, 0, Math.Min(record.Data.Length, remaining));
                                    }
                                    imageStream.Position = 0L;
                                    image = System.Drawing.Image.FromStream(imageStream);
                                }
                                catch
                                {
                                    // The image reads from its stream for its whole life, so the stream is closed only
                                    // when no image was made.
                                    if (imageStream != null)
                                    {
                                        ((IDisposable) imageStream).Dispose();
                                    }
                                    throw;
                                }
                                // The image is always put on the pending list. It becomes the
                                // current shape's picture only when that shape is a PictureShape.
                                if (image != null)
                                {
                                    this.CurrentWorksheet().PendingItems.Add(image);
                                    if (this.currentShape is PictureShape)
                                    {
                                        ((PictureShape) this.currentShape).Picture = image;
                                        if (!this.CurrentWorkbook().GetSheets().b(this.currentShape))
                                        {
                                            this.CurrentWorkbook().GetSheets().a(this.currentShape);
                                        }
                                    }
                                }
                                // Steps past the record at the cursor. That is the picture record
                                // when no continuation was needed, and otherwise the last
                                // continuation read.
                                this.NextRecord();
                                break;
                            }
                            default:
                                this.NextRecord();
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads property entries, each a 16-bit kind and a 16-bit length followed by its body.
        /// Reading stops at Option0, at a negative length, at Option19 (always false) or at a
        /// zero-length Option5 (always true). Returns true when the caller should drop the record:
        /// an Option21 entry sets that result, and it is reported at the stop.
        /// </summary>
        internal bool ReadProperties(BiffReader reader)
        {
            bool flag = false;
            // Starts empty, so entries from an earlier record cannot reach the current shape.
            this.pendingProperties.Clear();
            try
            {
                while (true)
                {
                    FontFamily2 kind = (FontFamily2) reader.ReadInt16();
                    int length = reader.ReadInt16();
                    if (length < 0)
                    {
                        return flag;
                    }
                    // Kept so every entry that does not return is skipped by its declared length,
                    // however many bytes its case read.
                    long start = reader.GetPosition();
                    switch (kind)
                    {
                        case FontFamily2.Option21:
                            reader.ReadInt16();
                            reader.ReadInt16();
                            reader.ReadInt16();
                            flag = true;
                            break;

                        case FontFamily2.Option5:
                        {
                            // A non-zero length is kept as raw bytes, and reading goes on. Only a
                            // zero-length Option5 entry holds the inline fields read below, and it
                            // ends the read.
                            if (length != 0)
                            {
                                // A kind that appears twice in one record makes Hashtable.Add
                                // throw, which the finally block does not stop.
                                this.pendingProperties.Add(kind, reader.ReadBytes(length));
                                break;
                            }
                            ObjectType objectType = (ObjectType) reader.ReadInt16();
                            reader.ReadInt16();
                            reader.ReadInt16();
                            short firstColumn = reader.ReadInt16();
                            short firstColumnOffset = reader.ReadInt16();
                            short firstRow = reader.ReadInt16();
                            short firstRowOffset = reader.ReadInt16();
                            short lastColumn = reader.ReadInt16();
                            short lastColumnOffset = reader.ReadInt16();
                            short lastRow = reader.ReadInt16();
                            short lastRowOffset = reader.ReadInt16();
                            reader.ReadInt16();
                            // Only ObjectType.i creates a picture shape, but any object type ends
                            // the read with true.
                            if (objectType == ObjectType.i)
                            {
                                Worksheet sheet = this.owner as Worksheet;
                                // The new picture takes the most recently pending image, or null
                                // when none is pending.
                                int count = this.CurrentWorksheet().PendingItems.Count;
                                System.Drawing.Image image = null;
                                if (count > 0)
                                {
                                    image = (System.Drawing.Image) this.CurrentWorksheet().PendingItems[count - 1];
                                }
                                this.currentShape = new PictureShape(this.CurrentWorkbook(), image);
                                // Set to the shape count taken just before the shape is added, so
                                // with three shapes present this is 3.
                                this.currentShape.sx = this.CurrentWorkbook().GetSheets().Count;
                                this.CurrentWorkbook().GetSheets().a(this.currentShape);
                                this.currentShape.sz = firstColumn;
                                this.currentShape.sy = firstRow;
                                this.currentShape.a(new System.Drawing.Point(firstColumnOffset, firstRowOffset));
                                // The size runs from the first column or row edge to the last one,
                                // plus the last cell's raw offset, and the first offset is not
                                // subtracted. For example, column edges at 64 and 256 with a last
                                // offset of 10 give a width of 202.
                                int width = sheet.GetColumnLeft(lastColumn) - sheet.GetColumnLeft(firstColumn);
                                int height = sheet.GetRowTop(lastRow) - sheet.GetRowTop(firstRow);
                                width += lastColumnOffset;
                                height += lastRowOffset;
                                this.currentShape.b(new System.Drawing.Point(width, height));
                                PictureShape picture = (PictureShape) this.currentShape;
                                // Six bytes are skipped. The two colour lookups and the bytes
                                // after them are read only to advance the reader; the third lookup
                                // and the next two bytes go to the picture.
                                reader.SetPosition(reader.GetPosition() + 6L);
                                XlStyle.ColorFromIndex(reader.ReadByte());
                                XlStyle.ColorFromIndex(reader.ReadByte());
                                reader.ReadByte();
                                reader.ReadByte();
                                picture.a(XlStyle.ColorFromIndex((int) reader.ReadByte()));
                                picture.a((C1.ZenraFen.s) reader.ReadByte());
                                picture.h(reader.ReadByte());
                                reader.ReadByte();
                                reader.ReadInt16();
                                reader.ReadInt16();
                            }
                            return true;
                        }
                        case FontFamily2.Option4:
                        case FontFamily2.Option6:
                        case FontFamily2.Option10:
                        case FontFamily2.Option11:
                        case FontFamily2.Option12:
                        case FontFamily2.Option13:
                        case FontFamily2.Option14:
                        case FontFamily2.Option15:
                        case FontFamily2.Option16:
                        case FontFamily2.Option17:
                        case FontFamily2.Option18:
                        case FontFamily2.Option20:
                            this.pendingProperties.Add(kind, reader.ReadBytes(length));
                            break;

                        case FontFamily2.Option19:
                            return false;

                        case FontFamily2.Option0:
                            return flag;
                    }
                    reader.SetPosition(start + length);
                }
            }
            finally
            {
                // Runs on every exit, including returns and exceptions. Leftover properties are
                // copied only when the current shape is a RecordTable whose overflow table is
                // still empty, so that shape keeps the first set it receives.
                if ((this.pendingProperties.Count > 0) && ((this.currentShape is RecordTable) && (((RecordTable) this.currentShape).GetOverflowEntries().Count == 0)))
                {
                    IEnumerator enumerator = this.pendingProperties.Keys.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            FontFamily2 key = (FontFamily2) enumerator.Current;
                            ((RecordTable) this.currentShape).GetOverflowEntries().Add(key, this.pendingProperties[key]);
                        }
                    }
                    finally
                    {
                        IDisposable disposable = enumerator as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    this.pendingProperties.Clear();
                }
            }
        }

        /// <summary>
        /// Parses nested entries inside one record. Each starts with an 8-byte header: a 16-bit
        /// word, a 16-bit type and a 32-bit length, and remaining counts the bytes left. The result
        /// is false only when a 0xf00a entry of kind e5 is met, and true otherwise. Image data may
        /// run on into later records, which are removed from the list as they are read.
        /// </summary>
        internal bool ReadDrawingRecords(BiffReader reader)
        {
            int remaining = reader.GetRecordLength();
            bool flag = true;
            // Format of the image data that follows, taken from the latest 0xf007 entry, and Png
            // until one is seen.
            ImageFormat jpeg = ImageFormat.Png;
            this.currentShape = null;
            while ((remaining > 0) && (reader.GetPosition() < reader.GetRecordLength()))
            {
                ushort header = reader.ReadUInt16();
                ushort recordType = reader.ReadUInt16();
                int recordLength = reader.ReadInt32();
                remaining -= 8;
                // Types 0xf018 through 0xf117 carry image bytes: 16 bytes are skipped, then a
                // prefix that depends on the format, then the data.
                if ((recordType >= 0xf018) && (recordType <= 0xf117))
                {
                    bool compressed = false;
                    reader.ReadBytes(0x10);
                    int dataLength = recordLength - 0x10;
                    Record record = this.CurrentRecord();
                    // Emf and Wmf use a 0x22-byte prefix (4 + 0x18 + 4 + 2 bytes). Any compression
                    // byte other than 0xfe marks the payload as compressed.
                    if ((jpeg == ImageFormat.Emf) || (jpeg == ImageFormat.Wmf))
                    {
                        reader.ReadInt32();
                        reader.SetPosition(reader.GetPosition() + 0x18L);
                        reader.ReadInt32();
                        byte compression = reader.ReadByte();
                        reader.ReadByte();
                        if (compression != 0xfe)
                        {
                            compressed = true;
                        }
                        dataLength -= 0x22;
                    }
                    else
                    {
                        reader.ReadByte();
                        dataLength--;
                    }
                    MemoryStream stream = new MemoryStream();
                    int offset = (int) reader.GetPosition();
                    // Takes only what this record still holds past the current offset, at most the
                    // bytes owed.
                    byte[] buffer = reader.ReadBytes(Math.Min(record.Data.Length - offset, dataLength));
                    // Bitmap data carries no file header, so a 14-byte one is built first: the two
                    // signature bytes, the file size (data plus 14) in little-endian order, four
                    // zero bytes, and the offset to the pixels.
                    if (jpeg == ImageFormat.Bmp)
                    {
                        stream.WriteByte(0x42);
                        stream.WriteByte(0x4d);
                        int fileSize = dataLength + 14;
                        stream.WriteByte((byte) (fileSize & 0xff));
                        stream.WriteByte((byte) ((fileSize >> 8) & 0xff));
                        stream.WriteByte((byte) ((fileSize >> 0x10) & 0xff));
                        stream.WriteByte((byte) ((fileSize >> 0x18) & 0xff));
                        stream.WriteByte(0);
                        stream.WriteByte(0);
                        stream.WriteByte(0);
                        stream.WriteByte(0);
                        // The pixel offset is the info header size (first 32-bit value) plus 4
                        // bytes per palette entry (32-bit count at byte 0x20) plus 14. For
                        // example, 40 + 4 × 256 + 14 = 1078. The buffer must hold at least 0x24
                        // bytes for these reads.
                        int headerSize = ((buffer[0] + (buffer[1] << 8)) + (buffer[2] << 0x10)) + (buffer[3] << 0x18);
                        int colorCount = ((buffer[0x20] + (buffer[0x21] << 8)) + (buffer[0x22] << 0x10)) + (buffer[0x23] << 0x18);
                        int dataOffset = (headerSize + (4 * colorCount)) + 14;
                        stream.WriteByte((byte) (dataOffset & 0xff));
                        stream.WriteByte((byte) ((dataOffset >> 8) & 0xff));
                        stream.WriteByte((byte) ((dataOffset >> 0x10) & 0xff));
                        stream.WriteByte((byte) ((dataOffset >> 0x18) & 0xff));
                    }
                    stream.Write(buffer, 0, buffer.Length);
                    dataLength -= buffer.Length;
                    // Owed bytes come from the following records. Type a9 records are copied whole
                    // and type h records only up to what is owed. Records of any other type are
                    // removed without being copied.
                    while (dataLength > 0)
                    {
                        Record continuation = this.RemoveCurrent();
                        if (continuation == null)
                        {
                            break;
                        }
                        record = continuation;
                        if (record.Type == ColorIndex.a9)
                        {
                            stream.Write(record.Data, 0, record.Data.Length);
                            dataLength -= record.Data.Length;
                        }
                        else if (record.Type == ColorIndex.h)
                        {
                            stream.Write(record.Data, 0, Math.Min(record.Data.Length, dataLength));
                            dataLength -= record.Data.Length;
                        }
                    }
                    stream.Position = 0L;
                    System.Drawing.Image image = null;
                    if ((jpeg == ImageFormat.Emf) || (jpeg == ImageFormat.Wmf))
                    {
                        if (compressed)
                        {
                            // Compressed metafile data is inflated through ZipInflateStream before
                            // it is decoded.
                            Stream backingStream = new ZipInflateStream(stream);
                            image = System.Drawing.Image.FromStream(backingStream);
                        }
                        else
                        {
                            image = System.Drawing.Image.FromStream(stream);
                        }
                    }
                    else
                    {
                        image = System.Drawing.Image.FromStream(stream);
                    }
                    flag = true;
                    if (image != null)
                    {
                        int count = this.CurrentWorksheet().PendingItems.Count;
                        // A null placeholder left by a 0xf007 entry is filled in place, keeping
                        // the image in that slot. Otherwise the image is appended.
                        if ((count > 0) && (this.CurrentWorksheet().PendingItems[count - 1] == null))
                        {
                            this.CurrentWorksheet().PendingItems[count - 1] = image;
                        }
                        else
                        {
                            this.CurrentWorksheet().PendingItems.Add(image);
                        }
                        // Only a picture shape that has no picture yet receives this image.
                        if ((this.currentShape is PictureShape) && (((PictureShape) this.currentShape).GetPicture() == null))
                        {
                            ((PictureShape) this.currentShape).Picture = image;
                        }
                    }
                    // A negative count means the last record read held bytes past the image. The
                    // reader is switched to that record at the first byte after the image. For
                    // example, 2800 owed from a 3000-byte record leaves -200 and resumes at 2800.
                    if (dataLength < 0)
                    {
                        reader = new BiffReader(new MemoryStream(record.Data), record.Type);
                        reader.SetPosition((long) (record.Data.Length + dataLength));
                    }
                    continue;
                }
                // A 0xf007 entry sets the format for the image data that follows from its first
                // byte, and adds a null placeholder for that image. The 36 bytes read here match
                // the 0x24 minimum.
                if ((recordType == 0xf007) && ((0x24 <= remaining) && (0x24 <= recordLength)))
                {
                    long start = reader.GetPosition();
                    ImageFormat format = GetImageFormat(reader.ReadByte());
                    GetImageFormat(reader.ReadByte());
                    jpeg = format;
                    reader.ReadBytes(0x10);
                    reader.ReadInt16();
                    reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadByte();
                    reader.ReadByte();
                    reader.ReadByte();
                    reader.ReadByte();
                    this.CurrentWorksheet().PendingItems.Add(null);
                    remaining -= (int) (reader.GetPosition() - start);
                    // Zeroed so the skip below moves nothing, and the next header is read right
                    // after these 36 bytes.
                    recordLength = 0;
                }
                else if ((recordType == 0xf010) && ((0x12 <= remaining) && (0x12 <= recordLength)))
                {
                    long start = reader.GetPosition();
                    Worksheet sheet = this.owner as Worksheet;
                    short anchorFlags = reader.ReadInt16();
                    if (this.currentShape is RecordTable)
                    {
                        ((RecordTable) this.currentShape).SetFormat((CompressionLevel) (ushort) anchorFlags);
                    }
                    short firstColumn = reader.ReadInt16();
                    short firstColumnOffset = reader.ReadInt16();
                    short firstRow = reader.ReadInt16();
                    short firstRowOffset = reader.ReadInt16();
                    short lastColumn = reader.ReadInt16();
                    short lastColumnOffset = reader.ReadInt16();
                    short lastRow = reader.ReadInt16();
                    short lastRowOffset = reader.ReadInt16();
                    if (this.currentShape != null)
                    {
                        this.currentShape.sz = firstColumn;
                        this.currentShape.sy = firstRow;
                        int x = ConvertWidth(sheet, firstColumn, firstColumnOffset);
                        int y = ConvertHeight(sheet, firstRow, firstRowOffset);
                        this.currentShape.a(new System.Drawing.Point(x, y));
                        // The size spans from the first edge to the last edge plus the scaled last
                        // offset, and the first offset is not subtracted.
                        x = sheet.GetColumnLeft(lastColumn) - sheet.GetColumnLeft(firstColumn);
                        y = sheet.GetRowTop(lastRow) - sheet.GetRowTop(firstRow);
                        x += ConvertWidth(sheet, lastColumn, lastColumnOffset);
                        y += ConvertHeight(sheet, lastRow, lastRowOffset);
                        this.currentShape.b(new System.Drawing.Point(x, y));
                    }
                    // Both counters lose the 18 bytes read, so the skip below passes whatever else
                    // the entry holds.
                    long read = reader.GetPosition() - start;
                    remaining -= (int) read;
                    recordLength -= (int) read;
                }
                else if ((recordType == 0xf00b) || (recordType == 0xf122))
                {
                    int nameLength = 0;
                    int complexLength = 0;
                    int hyperlinkLength = 0;
                    Hashtable properties = new Hashtable();
                    while ((recordLength >= (6 + complexLength)) && (remaining >= (6 + complexLength)))
                    {
                        ushort propertyId = reader.ReadUInt16();
                        recordLength -= 6;
                        remaining -= 6;
                        if ((propertyId & 0x8000) == 0)
                        {
                            // A repeated simple id makes Hashtable.Add throw.
                            properties.Add(propertyId, reader.ReadInt32());
                            continue;
                        }
                        int size = reader.ReadInt32();
                        // Sizes for ids 0x105, 0x380 and 0x381 (low 12 bits) add to the name
                        // length, and 0x382 sets the hyperlink length. Every size adds to the
                        // extra-data total.
                        if ((((propertyId & 0xfff) == 0x105) || ((propertyId & 0xfff) == 0x380)) || ((propertyId & 0xfff) == 0x381))
                        {
                            nameLength += size;
                        }
                        else if ((propertyId & 0xfff) == 0x382)
                        {
                            hyperlinkLength = size;
                        }
                        complexLength += size;
                    }
                    // Only 0xf00b tables are passed to the current shape.
                    if ((this.currentShape != null) && (recordType == 0xf00b))
                    {
                        this.currentShape.b((IDictionary) properties);
                        flag = true;
                    }
                    // Extra data is handled in chunks capped by remaining, and the reader jumps to
                    // each chunk's end whatever was read. For an even chunk, the name is read as
                    // nameLength/2 characters and cut at the first NUL, and then a hyperlink
                    // address is read if one was declared. Under 0xf122, a RecordTable shape
                    // receives the chunk's bytes.
                    while ((complexLength > 0) && (remaining > 0))
                    {
                        int chunk = (complexLength > remaining) ? remaining : complexLength;
                        long next = reader.GetPosition() + chunk;
                        if ((chunk % 2) == 0)
                        {
                            if ((nameLength > 0) && (this.currentShape != null))
                            {
                                string text = reader.ReadStringChars(true, nameLength / 2);
                                char[] separator = new char[1];
                                string[] parts = text.Split(separator);
                                this.currentShape.b(parts[0]);
                            }
                            if ((hyperlinkLength > 0) && (this.currentShape != null))
                            {
                                this.currentShape.a(Hyperlink.ReadAddress(reader));
                            }
                        }
                        if ((this.currentShape is RecordTable) && (recordType == 0xf122))
                        {
                            ((RecordTable) this.currentShape).SetData(reader.ReadBytes(chunk));
                        }
                        reader.SetPosition(next);
                        complexLength -= chunk;
                        recordLength -= chunk;
                        remaining -= chunk;
                    }
                    if ((this.currentShape != null) && !this.CurrentWorkbook().GetSheets().b(this.currentShape))
                    {
                        this.CurrentWorkbook().GetSheets().a(this.currentShape);
                    }
                }
                else if (recordType == 0xf00a)
                {
                    ExcelFunction kind = (ExcelFunction) (header >> 4);
                    // Kind bn makes a picture shape, e5 ends the whole read with false and Code0
                    // clears the shape. Any other kind makes a RecordTable of that kind.
                    switch (kind)
                    {
                        case ExcelFunction.bn:
                            this.currentShape = new PictureShape(this.CurrentWorkbook(), null);
                            break;

                        case ExcelFunction.e5:
                            return false;

                        case ExcelFunction.Code0:
                            this.currentShape = null;
                            break;

                        default:
                        {
                            this.currentShape = new RecordTable(this.CurrentWorkbook());
                            ((RecordTable) this.currentShape).SetKind(kind);
                            // When b() is true, the table is given the first record of type be
                            // found after the cursor.
                            if (this.currentShape.b())
                            {
                                for (int i = this.position + 1; i < this.records.Count; i++)
                                {
                                    if (((Record) this.records[i]).Type == ColorIndex.be)
                                    {
                                        this.currentShape.a((Record) this.records[i]);
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                    }
                    // Only the low 10 bits are kept, so 0x0C05 gives 5.
                    ushort shapeId = reader.ReadUInt16();
                    if (this.currentShape != null)
                    {
                        this.currentShape.sx = 0x3ff & shapeId;
                    }
                    // Together with the 16-bit value above, eight bytes are read, matching what is
                    // taken off both counters.
                    reader.ReadInt32();
                    reader.ReadUInt16();
                    recordLength -= 8;
                    remaining -= 8;
                }
                else if (recordType == 0xf012)
                {
                    recordLength -= 0x18;
                    remaining -= 0x18;
                }
                // A header whose low four bits are all set is not skipped, so the entries nested
                // in it are parsed next. A negative remaining also prevents any skip.
                if (((header & 15) == 15) || (remaining < 0))
                {
                    continue;
                }
                // Skips the rest of the entry but never more than remaining, so recordLength 40
                // with remaining 25 skips 25.
                int skip = (recordLength > remaining) ? remaining : recordLength;
                if (skip <= 0)
                {
                    continue;
                }
                reader.SetPosition(reader.GetPosition() + skip);
                remaining -= skip;
            }
            return flag;
        }

        /// <summary>
        /// Scales an offset by the column width over 1200, using the sheet default when the column
        /// reports -1. For example, offset 600 in a 2000-wide column gives 1000. Math.Round rounds
        /// ties to even.
        /// </summary>
        internal static short ConvertWidth(Worksheet sheet, int column, int offset)
        {
            int width = sheet.GetColumns().a(column).e();
            if (width == -1)
            {
                width = sheet.GetDefaultColumnWidth();
            }
            return (short) Math.Round((double) ((((float) offset) * ((float) width)) / 1200f));
        }

        /// <summary>
        /// Same scaling for rows over 255, using the default row height for -1. For example, offset
        /// 128 in a 300-high row gives 150.6, which rounds to 151.
        /// </summary>
        internal static short ConvertHeight(Worksheet sheet, int row, int offset)
        {
            int height = sheet.GetRows().a(row).f();
            if (height == -1)
            {
                height = sheet.GetDefaultRowHeight();
            }
            return (short) Math.Round((double) ((((float) offset) * ((float) height)) / 255f));
        }

        /// <summary>
        /// Any byte other than 2, 3, 5, 6 or 7 falls back to Gif, so the data still goes to
        /// Image.FromStream.
        /// </summary>
        internal static ImageFormat GetImageFormat(byte code)
        {
            switch (code)
            {
                case 2:
                    return ImageFormat.Emf;

                case 3:
                    return ImageFormat.Wmf;

                case 5:
                    return ImageFormat.Jpeg;

                case 6:
                    return ImageFormat.Png;

                case 7:
                    return ImageFormat.Bmp;
            }
            return ImageFormat.Gif;
        }
    }
}
