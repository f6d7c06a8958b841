/*
 * Walks an ordered list of binary records, turns the embedded drawing, picture and comment data
 * into shape objects on a worksheet, and deletes the records it has consumed.
 * DrawingParser.ProcessRecords moves a cursor (the collection's currentIndex) over a
 * BiffRecordCollection and dispatches each record by type: object records go to ReadChunks,
 * drawing streams go to ReadDrawing, and notes and image data are handled inline. Decoded images
 * go into the workbook's LoadedImages or ImageBuffer list; a null placeholder is reserved first
 * and filled in when the image bytes arrive. Finished shapes are added to the sheet's Protection
 * collection. BiffRecordCollection also reads records together with their Continue followers,
 * writes them out, and inserts new data split into parts of at most 0x2020 bytes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using C1.C1Zip;

namespace C1.ZenraFen
{
    /// <summary>
    /// Holds the state shared by ProcessRecords, ReadChunks and ReadDrawing. One record sets
    /// _currentShape and later records fill it in, so records must be processed in stream order.
    /// </summary>
    internal class DrawingParser
    {
        /// <summary>
        /// CommentShapes that ReadDrawing built from TxO records. Each one waits here until a Note
        /// record whose Order equals its Id binds it; ProcessRecords then removes it from this
        /// list.
        /// </summary>
        private List<CommentShape> _pendingComments;
        /// <summary>
        /// The list being parsed. It is changed in place as consumed records are removed, and its
        /// currentIndex is the cursor that all three parsing methods read.
        /// </summary>
        private BiffRecordCollection _records;
        /// <summary>
        /// Raw sub-record payloads that ReadChunks gathers for one object, keyed by sub-record id.
        /// The list is cleared at the start of each call and copied into a GenericShape when the
        /// call exits.
        /// </summary>
        private Dictionary<BlipKey, byte[]> _objectData;
        /// <summary>
        /// The shape most recently created by a shape-type record in ReadDrawing or a picture
        /// Button in ReadChunks. Later anchor, property, ImData and Cmo data is applied to this
        /// shape.
        /// </summary>
        private Shape _currentShape;
        /// <summary>
        /// Either a Workbook or a Worksheet. GetSheetData and GetSheet choose their result from its
        /// runtime type.
        /// </summary>
        private object _parent;

        internal DrawingParser(BiffRecordCollection records, object parent)
        {
            this._pendingComments = new List<CommentShape>();
            this._objectData = new Dictionary<BlipKey, byte[]>();
            this._records = records;
            this._parent = parent;
        }

        /// <summary>
        /// Returns the parent itself when it is a Workbook, or the worksheet's Book when it is a
        /// Worksheet. Any other parent type gives null.
        /// </summary>
        internal Workbook GetSheetData()
        {
            if (this._parent is Workbook)
            {
                return (Workbook)this._parent;
            }

            if (this._parent is Worksheet)
            {
                return ((Worksheet)this._parent).Book;
            }

            return null;
        }

        /// <summary>
        /// Only a Worksheet parent yields a sheet; a Workbook parent gives null.
        /// </summary>
        internal Worksheet GetSheet()
        {
            if (this._parent is Worksheet)
            {
                return (Worksheet)this._parent;
            }
            return null;
        }

        internal Shape GetCurrentShape()
        {
            return this._currentShape;
        }

        /// <summary>
        /// Processes records from the cursor to the end of the list. Each case either removes the
        /// record at the cursor, which brings the following record under the cursor, or calls
        /// MoveNext. The loop ends when GetCurrentRecord returns null. Records that are skipped
        /// stay in the list; records that are removed have been turned into shapes or images.
        /// </summary>
        internal void ProcessRecords()
        {
            // A null or empty list has nothing to parse.
            if (this._records == null || this._records.Count == 0)
            {
                return;
            }
            // inDrawing decides whether drawing-related records are deleted (true) or skipped and
            // kept (false). It starts true when images are already loaded in the workbook.
            bool inDrawing = this.GetSheetData().LoadedImages.Count > 0;
            // Stays true until the first ReadDrawing call that produces a shape. Until then,
            // unrelated records leave inDrawing unchanged.
            bool noShapeRead = true;
            while (this._records.GetCurrentRecord() != null)
            {
                BiffRecord record = this._records.GetCurrentRecord();
                // Each record gets its own reader over its bytes. The reader is also given the
                // collection, which ReadDrawing uses through SourceRecord.
                using (MemoryStream stream = new MemoryStream(record.Data))
                {
                    BiffReader reader = new BiffReader(stream, this._records);
                    switch (reader.Type)
                    {
                        case RecordType.Obj:
                            // An Obj record is removed with its group only inside a drawing, and
                            // only when ReadChunks returns true. ReadChunks returns true when a
                            // Cmo sub-record filled the current shape before End, or when it read
                            // a zero-length Button.
                            if (inDrawing && this.ReadChunks(reader))
                            {
                                this._records.RemoveCurrentGroup();
                            }
                            else
                            {
                                this._records.MoveNext();
                            }
                            break;
                        case RecordType.MsoDrawingSelection:
                            // Selection records are always dropped together with their group.
                            this._records.RemoveCurrentGroup();
                            break;
                        case RecordType.Continue:
                        case RecordType.MsoDrawingGroup:
                        case RecordType.MsoDrawing:
                        case RecordType.HFPicture:
                            // A Continue record outside a drawing is skipped. Inside a drawing, it
                            // is kept for drawing parsing when there is no next record or it holds
                            // fewer than 4 bytes. Otherwise it is kept only when its leading value
                            // and the type of the next record form one of the two pairs tested
                            // below.
                            if (reader.Type == RecordType.Continue)
                            {
                                if (!inDrawing)
                                {
                                    this._records.MoveNext();
                                    break;
                                }
                                BiffRecord next = this._records.GetNextRecord();
                                if (next != null && record.Data.Length >= 4)
                                {
                                    byte[] data = record.Data;
                                    // Builds a little-endian value from the first four bytes; for
                                    // example, bytes 0F 00 04 F0 give 0xF004000F.
                                    uint type = ((uint)data[3] << 24) + ((uint)data[2] << 16) + ((uint)data[1] << 8) + data[0];
                                    // Only these two pairs of leading value and next record type
                                    // keep the Continue in drawing processing; any other Continue
                                    // is skipped. RemoveCurrentGroup uses the same two pairs to
                                    // stop its backward scan.
                                    if ((next.Type != RecordType.Obj || type != 0xF004000F) &&
                                        (next.Type != RecordType.TxO || type != 0xF00D0000))
                                    {
                                        this._records.MoveNext();
                                        break;
                                    }
                                }
                            }
                            // HFPicture data is parsed in continue mode, so its images go to
                            // ImageBuffer rather than LoadedImages.
                            if (this.ReadDrawing(reader, reader.Type == RecordType.HFPicture))
                            {
                                // On success the whole group is removed and drawing mode is
                                // entered, so the Obj and TxO records that follow are consumed
                                // instead of kept.
                                this._records.RemoveCurrentGroup();
                                noShapeRead = false;
                                inDrawing = true;
                                break;
                            }
                            // When the drawing yields no shape, the record is still removed inside
                            // a drawing, and skipped otherwise.
                            if (inDrawing)
                            {
                                this._records.RemoveCurrentGroup();
                            }
                            else
                            {
                                this._records.MoveNext();
                            }
                            // After that removal or skip, the cursor is on the next record. If
                            // that record is an Obj, it is removed or skipped by the same rule,
                            // without going through ReadChunks.
                            record = this._records.GetCurrentRecord();
                            if (record == null || record.Type != RecordType.Obj)
                            {
                                break;
                            }
                            if (inDrawing)
                            {
                                this._records.RemoveCurrentGroup();
                            }
                            else
                            {
                                this._records.MoveNext();
                            }
                            break;
                        case RecordType.TxO:
                            if (inDrawing)
                            {
                                // Inside a drawing, a TxO is deleted together with the Continue
                                // records that follow it; outside a drawing it is kept.
                                this._records.RemoveRecordAt(this._records.currentIndex);
                            }
                            else
                            {
                                this._records.MoveNext();
                            }
                            break;
                        case RecordType.Note:
                            // Binds a Note to the pending comment whose Id matches the note's
                            // Order. The note is added to the sheet's shapes, its record group is
                            // removed, and the comment's stored Runs are deleted from the list.
                            // The foreach exits right after the Remove call, before the enumerator
                            // advances again.
                            bool bound = false;
                            Comment2 comment = new Comment2(reader);
                            foreach (CommentShape shape in this._pendingComments)
                            {
                                if (shape.Id == comment.Order)
                                {
                                    comment.Binding = shape;
                                    this.GetSheet().Shapes.Add(comment);
                                    this._pendingComments.Remove(shape);
                                    this._records.RemoveCurrentGroup();
                                    foreach (BiffRecord run in shape.Runs)
                                    {
                                        // BiffRecord does not override Equals, so IndexOf matches
                                        // records by reference. Runs already removed return -1 and
                                        // are ignored.
                                        int index = this._records.IndexOf(run);
                                        if (index >= 0)
                                        {
                                            this._records.RemoveAt(index);
                                            // Keeps the cursor on the same record. For example,
                                            // with the cursor at 10, removing a run at index 4
                                            // moves the cursor to 9.
                                            if (index < this._records.currentIndex)
                                            {
                                                this._records.currentIndex--;
                                            }
                                        }
                                    }
                                    bound = true;
                                    break;
                                }
                            }
                            // A note with no matching pending comment is kept and skipped.
                            if (!bound)
                            {
                                this._records.MoveNext();
                            }
                            break;
                        case RecordType.ImData:
                            // Skips two 16-bit fields and reads a 32-bit payload length. A
                            // negative length, or one larger than the bytes left, leaves image
                            // null, and the record is simply passed.
                            reader.ReadInt16();
                            reader.ReadInt16();
                            int length = reader.ReadInt32();
                            Image image = null;
                            if (length >= 0 && length <= reader.Length - reader.Position)
                            {
                                byte[] bytes = reader.ReadBytes(length);
                                // The stream is not disposed, because System.Drawing requires the
                                // stream passed to Image.FromStream to stay open for the image's
                                // lifetime.
                                MemoryStream imageStream = new MemoryStream(bytes);
                                image = Image.FromStream(imageStream);
                            }
                            if (image != null)
                            {
                                // The decoded image is appended to LoadedImages. If the current
                                // shape is a PictureShape, the image also becomes its picture, and
                                // the shape is added to the sheet's Protection collection once.
                                this.GetSheetData().LoadedImages.Add(image);
                                if (this._currentShape is PictureShape)
                                {
                                    ((PictureShape)this._currentShape).Picture = image;
                                    if (!this.GetSheet().Protection.Contains(this._currentShape))
                                    {
                                        this.GetSheet().Protection.Add(this._currentShape);
                                    }
                                }
                            }
                            this._records.MoveNext();
                            break;
                        default:
                            // Any other record is skipped. Once a drawing has produced a shape,
                            // such a record also ends drawing mode, so later Obj and TxO records
                            // are kept.
                            if (inDrawing && reader.Type == RecordType.TxO)
                            {
                                this._records.RemoveRecordAt(this._records.currentIndex);
                            }
                            else
                            {
                                this._records.MoveNext();
                                if (!noShapeRead)
                                {
                                    inDrawing = false;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Parses an Obj record as a series of sub-records, each a 16-bit id and a 16-bit length
        /// followed by the payload. After each case the reader is set to the payload start plus the
        /// length, whatever the case read, so the cases cannot shift alignment. The return value
        /// says whether the object was applied to a shape. The finally block runs on every exit,
        /// including the early returns.
        /// </summary>
        internal bool ReadChunks(BiffReader reader)
        {
            bool result = false;
            // Clears payloads from a previous object so they cannot be attached to this one.
            this._objectData.Clear();
            try
            {
                while (true)
                {
                    BlipKey key = (BlipKey)reader.ReadInt16();
                    int length = reader.ReadInt16();
                    // The payload start, used to skip exactly the declared length after the
                    // switch.
                    long position = reader.Position;
                    switch (key)
                    {
                        case BlipKey.Cmo:
                            // Skips a 16-bit field, then reads the object id, the flags, and a
                            // 64-bit id whose first 32-bit read is the high half; for example, 1
                            // and 2 give 0x100000002. With no current shape, only the skip by
                            // length happens.
                            reader.ReadInt16();
                            if (this._currentShape != null)
                            {
                                this._currentShape.ObjectId = reader.ReadInt16();
                                this._currentShape.SetFlags((ShapeFlags)reader.ReadInt16());
                                this._currentShape.SetCachedObjectTypeId(((long)reader.ReadInt32() << 32) + reader.ReadInt32());
                                result = true;
                            }
                            break;
                        case BlipKey.Button:
                            // A Button sub-record of length zero is read as a fixed anchor block.
                            // The kind is the low byte of the first 16-bit value. Only the Picture
                            // kind builds a shape; every kind returns true right after the block.
                            if (length == 0)
                            {
                                ShapeKind kind = (ShapeKind)(byte)reader.ReadInt16();
                                reader.ReadInt16();
                                reader.ReadInt16();
                                short colFirst = reader.ReadInt16();
                                short dxFirst = reader.ReadInt16();
                                short rowFirst = reader.ReadInt16();
                                short dyFirst = reader.ReadInt16();
                                short colLast = reader.ReadInt16();
                                short dxLast = reader.ReadInt16();
                                short rowLast = reader.ReadInt16();
                                short dyLast = reader.ReadInt16();
                                reader.ReadInt16();
                                if (kind == ShapeKind.Picture)
                                {
                                    // sheet is null when the parent is a Workbook. The size
                                    // calculation below dereferences it.
                                    Worksheet sheet = this._parent as Worksheet;
                                    // The new picture takes the last entry in LoadedImages, which
                                    // may be a null placeholder. It gets null when the list is
                                    // empty.
                                    int count = this.GetSheetData().LoadedImages.Count;
                                    Image image = null;
                                    if (count > 0)
                                    {
                                        image = this.GetSheetData().LoadedImages[count - 1];
                                    }
                                    PictureShape picture;
                                    this._currentShape = picture = new PictureShape(this.GetSheet(), image);
                                    // The ObjectId is the next sequential number, one more than
                                    // the Protection count before the shape is added.
                                    this._currentShape.ObjectId = 1 + this.GetSheet().Protection.Count;
                                    this.GetSheet().Protection.Add(this._currentShape);
                                    // GroupIndex and StackPosition store the first column and the
                                    // first row of the anchor.
                                    this._currentShape.GroupIndex = colFirst;
                                    this._currentShape.StackPosition = rowFirst;
                                    // The top-left corner keeps the raw offsets. ReadDrawing
                                    // instead converts its offsets with ColumnWidthFor and
                                    // RowHeightFor.
                                    this._currentShape.SetTopLeft(new Point(dxFirst, dyFirst));
                                    // The extent is the distance between the first and last column
                                    // or row offsets plus the raw last offset. For example,
                                    // ColumnOffset(5)=500, ColumnOffset(2)=200 and dxLast=30 give
                                    // a width of 330.
                                    int width = sheet.ColumnOffset(colLast) - sheet.ColumnOffset(colFirst);
                                    int height = sheet.RowOffset(rowLast) - sheet.RowOffset(rowFirst);
                                    width += dxLast;
                                    height += dyLast;
                                    this._currentShape.SetBottomRight(new Point(width, height));
                                    // Skips 6 bytes and reads two color indexes and two bytes,
                                    // whose values are discarded. Only the line color, dash style
                                    // and line width are applied to the picture.
                                    reader.Position = reader.Position + 6;
                                    SellaRex2.IndexToColor(reader.ReadByte());
                                    SellaRex2.IndexToColor(reader.ReadByte());
                                    reader.ReadByte();
                                    reader.ReadByte();
                                    picture.SetLineColor(SellaRex2.IndexToColor(reader.ReadByte()));
                                    picture.SetLineDash((DashStyle2)reader.ReadByte());
                                    picture.SetLineWidth(reader.ReadByte());
                                    reader.ReadByte();
                                    reader.ReadInt16();
                                    reader.ReadInt16();
                                }
                                return true;
                            }
                            // A Button with a non-zero length is stored like the other payload
                            // kinds. If the same id appears twice in one object, Dictionary.Add
                            // throws ArgumentException.
                            this._objectData.Add(key, reader.ReadBytes(length));
                            break;
                        case BlipKey.Macro:
                        case BlipKey.Gmo:
                        case BlipKey.Cbls:
                        case BlipKey.Rbo:
                        case BlipKey.Sbs:
                        case BlipKey.Nts:
                        case BlipKey.SbsFmla:
                        case BlipKey.GboData:
                        case BlipKey.EdoData:
                        case BlipKey.RboData:
                        case BlipKey.CblsData:
                        case BlipKey.CblsFmla:
                            this._objectData.Add(key, reader.ReadBytes(length));
                            break;
                        case BlipKey.LbsData:
                            // LbsData stops parsing and returns false, even if a Cmo sub-record
                            // has already set result.
                            return false;
                        case BlipKey.End:
                            // End returns whether a Cmo sub-record filled the current shape.
                            return result;
                    }
                    // Unknown ids fall through the switch and are skipped by their length.
                    reader.Position = position + length;
                }
            }
            finally
            {
                // Copies the gathered payloads into the current shape only when it is a
                // GenericShape that has no blips yet, so the first object to reach a shape
                // supplies them. Otherwise the payloads stay until the next call clears them.
                GenericShape generic = this._currentShape as GenericShape;
                if (this._objectData.Count > 0 && generic != null && generic.Blips.Count == 0)
                {
                    foreach (BlipKey key in this._objectData.Keys)
                    {
                        generic.Blips.Add(key, this._objectData[key]);
                    }
                    this._objectData.Clear();
                }
            }
        }

        /// <summary>
        /// Parses a stream of drawing records. Each record has an 8-byte header: a 16-bit
        /// version/instance, a 16-bit type and a 32-bit length (cb). remaining counts the unread
        /// bytes. Records whose low version nibble is 0xF are containers: their body is not
        /// skipped, so their children are read as the next records. isContinue sends images to
        /// ImageBuffer. Returns whether a shape was produced; only in that case are the collected
        /// shapes committed to the sheet.
        /// </summary>
        private bool ReadDrawing(BiffReader reader, bool isContinue)
        {
            // Fewer than 8 bytes cannot hold even one record header.
            if (reader.Length < 8)
            {
                return false;
            }

            // The format is Png until a 0xF007 record sets it. It then decides how the image
            // records that follow are decoded.
            ImageFormat theFormat = ImageFormat.Png;
            List<Shape> shapes = new List<Shape>();
            int remaining = reader.Length;
            bool existShape = false;
            // Resets the current shape so that anchors and properties in this stream are not
            // applied to a shape from an earlier record.
            this._currentShape = null;
            while (remaining > 0 && reader.Position < reader.Length)
            {
                ushort verInstance = reader.ReadUInt16();
                ushort recordType = reader.ReadUInt16();
                int cb = reader.ReadInt32();
                remaining -= 8;
                // Records in this type range carry image bytes. After a 16-byte skip, the payload
                // length is cb minus 16 minus a format-specific header: 34 bytes for Emf and Wmf,
                // 1 byte for other formats.
                if (recordType >= 0xF018 && recordType <= 0xF117)
                {
                    bool compressed = false;
                    reader.ReadBytes(16);
                    int offsetRecord = cb - 16;
                    if (theFormat == ImageFormat.Emf || theFormat == ImageFormat.Wmf)
                    {
                        reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt32();
                        // In the Emf/Wmf header, any flag byte other than 0xFE marks the image as
                        // compressed.
                        byte compressFlag = reader.ReadByte();
                        reader.ReadByte();
                        if (compressFlag != 0xFE)
                        {
                            compressed = true;
                        }
                        // Eight 32-bit fields plus two flag bytes make 34 header bytes.
                        offsetRecord -= 34;
                    }
                    else
                    {
                        reader.ReadByte();
                        offsetRecord -= 1;
                    }
                    // A negative length, or one that runs past the end, ends the whole drawing
                    // with false.
                    if (offsetRecord < 0 || offsetRecord > reader.Length - reader.Position)
                    {
                        return false;
                    }
                    byte[] tmpRecordBytes = reader.ReadBytes(offsetRecord);
                    // A BMP payload needs at least 36 bytes, because the header built below reads
                    // bytes 0 to 3 and 32 to 35.
                    if (theFormat == ImageFormat.Bmp && (tmpRecordBytes == null || tmpRecordBytes.Length < 36))
                    {
                        return false;
                    }
                    MemoryStream stream = new MemoryStream();

                    // Builds a 14-byte file header in front of the payload: "BM", the total size
                    // (payload plus 14), four zero bytes, and a data offset of num1 + 4*num2 + 14.
                    // For example, num1=40 and num2=256 give an offset of 1078.
                    if (theFormat == ImageFormat.Bmp)
                    {
                        stream.WriteByte(Convert.ToByte('B'));
                        stream.WriteByte(Convert.ToByte('M'));

                        int imageLen = offsetRecord + 14;
                        stream.WriteByte(Convert.ToByte(imageLen & 0xFF));
                        stream.WriteByte(Convert.ToByte((imageLen >> 8) & 0xFF));
                        stream.WriteByte(Convert.ToByte((imageLen >> 16) & 0xFF));
                        stream.WriteByte(Convert.ToByte((imageLen >> 24) & 0xFF));
                        stream.WriteByte(Convert.ToByte(0));
                        stream.WriteByte(Convert.ToByte(0));
                        stream.WriteByte(Convert.ToByte(0));
                        stream.WriteByte(Convert.ToByte(0));

                        int num1 = tmpRecordBytes[0] + (tmpRecordBytes[1] << 8) + (tmpRecordBytes[2] << 16) + (tmpRecordBytes[3] << 24);
                        int num2 = tmpRecordBytes[32] + (tmpRecordBytes[33] << 8) + (tmpRecordBytes[34] << 16) + (tmpRecordBytes[35] << 24);
                        int num3 = num1 + 4 * num2 + 14;
                        stream.WriteByte(Convert.ToByte(num3 & 0xFF));
                        stream.WriteByte(Convert.ToByte((num3 >> 8) & 0xFF));
                        stream.WriteByte(Convert.ToByte((num3 >> 16) & 0xFF));
                        stream.WriteByte(Convert.ToByte((num3 >> 24) & 0xFF));
                    }

                    stream.Write(tmpRecordBytes, 0, tmpRecordBytes.Length);

                    // Rewinds the stream so decoding starts at the first byte written.
                    stream.Position = 0;

                    Image image = null;
                    if (theFormat == ImageFormat.Emf || theFormat == ImageFormat.Wmf)
                    {
                        // Compressed Emf/Wmf bytes are decoded through an InflaterStream over the
                        // buffer.
                        if (compressed)
                        {
                            InflaterStream cs = new InflaterStream(stream);
                            image = Image.FromStream(cs);
                        }
                        else
                        {
                            image = Image.FromStream(stream);
                        }
                    }
                    else
                    {
                        image = Image.FromStream(stream);
                    }

                    if (image != null)
                    {
                        existShape = true;

                        // In continue mode, the image fills the last ImageBuffer slot when that
                        // slot is a null placeholder; otherwise it is appended.
                        if (isContinue)
                        {
                            int count = this.GetSheetData().ImageBuffer.Count;
                            if (count > 0 && this.GetSheetData().ImageBuffer[count - 1] == null)
                            {
                                this.GetSheetData().ImageBuffer[count - 1] = image;
                            }
                            else
                            {
                                this.GetSheetData().ImageBuffer.Add(image);
                            }
                        }
                        else
                        {
                            // Fills the trailing null placeholders of LoadedImages from the end
                            // backwards, stopping at the first non-null entry. For example, [A,
                            // null, null] becomes [A, img, img] with i=2. When there are no
                            // trailing nulls, the image is appended.
                            int i = 0;
                            for (int j = this.GetSheetData().LoadedImages.Count; j > 0; j--)
                            {
                                if (this.GetSheetData().LoadedImages[j - 1] != null)
                                {
                                    break;
                                }
                                this.GetSheetData().LoadedImages[j - 1] = image;
                                i++;
                            }

                            if (i == 0)
                            {
                                this.GetSheetData().LoadedImages.Add(image);
                            }

                            // A current PictureShape with no picture yet takes this image.
                            if (this._currentShape is PictureShape && ((PictureShape)this._currentShape).GetPicture() == null)
                            {
                                ((PictureShape)this._currentShape).Picture = image;
                            }
                        }
                    }
                }
                else
                {
                    // A 0xF007 record with at least 36 bytes both declared and remaining. The
                    // first byte sets the format, the second is ignored, and the remaining fields
                    // are skipped, for 36 bytes read in total. A null placeholder is reserved for
                    // the image that follows.
                    if (recordType == 0xF007 && 36 <= remaining && 36 <= cb)
                    {
                        long start = reader.Position;
                        ImageFormat format = ToImageFormat(reader.ReadByte());
                        ToImageFormat(reader.ReadByte());
                        theFormat = format;
                        reader.ReadBytes(16);
                        reader.ReadInt16();
                        reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadByte();
                        reader.ReadByte();
                        reader.ReadByte();
                        reader.ReadByte();
                        if (isContinue)
                        {
                            this.GetSheetData().ImageBuffer.Add(null);
                        }
                        else
                        {
                            this.GetSheetData().LoadedImages.Add(null);
                        }
                        remaining -= (int)(reader.Position - start);
                        // Setting cb to zero stops the final skip, so the image record after this
                        // one is read as the next header.
                        cb = 0;
                    }
                    else if (recordType == 0xF010 && remaining >= cb && 18 <= cb)
                    {
                        long start = reader.Position;
                        // sheet is null when the parent is a Workbook. It is used only when there
                        // is a current shape.
                        Worksheet sheet = this._parent as Worksheet;
                        short flags = reader.ReadInt16();
                        if (this._currentShape != null)
                        {
                            this._currentShape.SetAnchor((AnchorType)(flags & 7));
                        }
                        int colFirst = reader.ReadInt16();
                        int dxFirst = reader.ReadInt16();
                        int rowFirst = reader.ReadInt16();
                        int dyFirst = reader.ReadInt16();
                        int colLast = reader.ReadInt16();
                        int dxLast = reader.ReadInt16();
                        int rowLast = reader.ReadInt16();
                        int dyLast = reader.ReadInt16();
                        if (this._currentShape != null)
                        {
                            this._currentShape.GroupIndex = colFirst;
                            this._currentShape.StackPosition = rowFirst;
                            int x = sheet.ColumnWidthFor(colFirst, dxFirst);
                            int y = sheet.RowHeightFor(rowFirst, dyFirst);
                            this._currentShape.SetTopLeft(new Point(x, y));
                            x = sheet.ColumnOffset(colLast) - sheet.ColumnOffset(colFirst);
                            y = sheet.RowOffset(rowLast) - sheet.RowOffset(rowFirst);
                            x += sheet.ColumnWidthFor(colLast, dxLast);
                            y += sheet.RowHeightFor(rowLast, dyLast);
                            this._currentShape.SetBottomRight(new Point(x, y));
                        }
                        // Only the bytes actually read are subtracted, so the final step skips
                        // whatever is left of the record.
                        long consumed = reader.Position - start;
                        remaining -= (int)consumed;
                        cb -= (int)consumed;
                    }
                    else if (recordType == 0xF010 && remaining >= cb && 8 == cb)
                    {
                        long start = reader.Position;
                        int width = reader.ReadInt32();
                        int height = reader.ReadInt32();
                        if (this._currentShape != null)
                        {
                            this._currentShape.SetTopLeft(new Point(0, 0));
                            this._currentShape.SetBottomRight(new Point(Workbook.PixelsToTwips(width), Workbook.PixelsToTwips(height)));
                        }
                        long consumed = reader.Position - start;
                        remaining -= (int)consumed;
                        cb -= (int)consumed;
                    }
                    else
                    {
                        // A 0xF00F record with enough bytes ends the whole drawing with false.
                        if (recordType == 0xF00F && 24 <= remaining && 16 <= cb)
                        {
                            return false;
                        }
                        // 0xF00B and 0xF122 hold a property table of 6-byte entries: a 16-bit id
                        // and a 32-bit value. Ids without bit 0x8000 are simple values; only the
                        // first value for an id is stored. Ids with that bit give the size of
                        // extra data placed after the table. The sizes for 0x105, 0x380 and 0x381
                        // add to nameBytes; 0x382 sets hyperlinkBytes.
                        if (recordType == 0xF00B || recordType == 0xF122)
                        {
                            int nameBytes = 0;
                            int complexBytes = 0;
                            int hyperlinkBytes = 0;
                            Dictionary<ushort, int> properties = new Dictionary<ushort, int>();
                            // The table ends when cb can no longer hold another entry plus the
                            // extra data counted so far. For example, with cb=24, a simple entry
                            // and a complex entry of size 12 leave cb=12, which is less than 18,
                            // so the loop stops.
                            while (cb >= 6 + complexBytes && remaining >= 6 + complexBytes)
                            {
                                ushort id = reader.ReadUInt16();
                                cb -= 6;
                                remaining -= 6;
                                if ((id & 0x8000) == 0)
                                {
                                    if (!properties.ContainsKey(id))
                                    {
                                        properties.Add(id, reader.ReadInt32());
                                    }
                                }
                                else
                                {
                                    int size = reader.ReadInt32();
                                    if ((id & 0x0FFF) == 0x105 || (id & 0x0FFF) == 0x380 || (id & 0x0FFF) == 0x381)
                                    {
                                        nameBytes += size;
                                    }
                                    else if ((id & 0x0FFF) == 0x382)
                                    {
                                        hyperlinkBytes = size;
                                    }
                                    complexBytes += size;
                                }
                            }
                            // Properties are applied only for 0xF00B. In continue mode,
                            // LoadedImages is swapped with ImageBuffer during ParseProperties and
                            // then restored, so any use of LoadedImages inside it sees the
                            // header/footer images.
                            if (this._currentShape != null && recordType == 0xF00B)
                            {
                                if (isContinue)
                                {
                                    Workbook book = this.GetSheetData();
                                    List<Image> images = book.LoadedImages;
                                    book.LoadedImages = book.ImageBuffer;
                                    this._currentShape.ParseProperties(properties);
                                    book.LoadedImages = images;
                                }
                                else
                                {
                                    this._currentShape.ParseProperties(properties);
                                }
                                // A bordered CommentShape is taken out of the pending list and the
                                // local shape list, and the cursor shape goes back to its
                                // ParentShape. For other shapes, existShape is set only for
                                // non-GenericShape kinds.
                                if (this._currentShape is CommentShape)
                                {
                                    CommentShape comment = (CommentShape)this._currentShape;
                                    if (comment.HasBorder)
                                    {
                                        if (this._pendingComments.Contains(comment))
                                        {
                                            this._pendingComments.Remove(comment);
                                        }
                                        if (shapes.Contains(this._currentShape))
                                        {
                                            shapes.Remove(this._currentShape);
                                        }
                                        this._currentShape = comment.ParentShape;
                                    }
                                }
                                else
                                {
                                    existShape = !(this._currentShape is GenericShape);
                                }
                            }
                            // Consumes the extra data in parts capped by remaining, and sets the
                            // reader to next after each part, so each pass advances exactly size
                            // bytes. Names are decoded only when the size is even.
                            while (complexBytes > 0 && remaining > 0)
                            {
                                int size = complexBytes > remaining ? remaining : complexBytes;
                                long next = reader.Position + size;
                                if (size % 2 == 0)
                                {
                                    if (nameBytes > 0)
                                    {
                                        // Decodes nameBytes/2 characters and splits them on '\0'.
                                        // A picture takes its image name, title and description
                                        // from parts 0 to 2; any other shape takes its title from
                                        // part 0 and its description from part 1. Missing parts
                                        // become empty strings.
                                        string text = reader.DecodeString(true, nameBytes / 2);
                                        string[] parts = text.Split('\0');
                                        if (this._currentShape is PictureShape)
                                        {
                                            ((PictureShape)this._currentShape).SetImageName(parts[0]);
                                            this._currentShape.SetTitle(parts.Length >= 2 ? parts[1] : string.Empty);
                                            this._currentShape.SetDescription(parts.Length >= 3 ? parts[2] : string.Empty);
                                        }
                                        else if (this._currentShape != null)
                                        {
                                            this._currentShape.SetDescription(parts.Length >= 2 ? parts[1] : string.Empty);
                                            this._currentShape.SetTitle(parts.Length >= 1 ? parts[0] : string.Empty);
                                        }
                                    }
                                    if (this._currentShape != null && hyperlinkBytes > 0)
                                    {
                                        // When a 0x382 size was seen, the address read by
                                        // HyperlinkRecord.ReadAddress becomes the shape name.
                                        this._currentShape.SetName(HyperlinkRecord.ReadAddress(reader));
                                    }
                                }
                                // For 0xF122, the raw part bytes go to a GenericShape through
                                // SetData2.
                                if (this._currentShape is GenericShape && recordType == 0xF122)
                                {
                                    ((GenericShape)this._currentShape).SetData2(reader.ReadBytes(size));
                                }
                                reader.Position = next;
                                complexBytes -= size;
                                cb -= size;
                                remaining -= size;
                            }
                            // In continue mode the shape is handed to FormatSettings as a picture;
                            // the 'as' cast gives null for non-pictures. Otherwise non-comment
                            // shapes are collected once, for the commit at the end.
                            if (this._currentShape != null && isContinue)
                            {
                                this.GetSheet().FormatSettings.AddPicture(this._currentShape as PictureShape);
                            }
                            else if (!(this._currentShape is CommentShape) && this._currentShape != null && !shapes.Contains(this._currentShape))
                            {
                                shapes.Add(this._currentShape);
                            }
                        }
                        else if (recordType == 0xF00A)
                        {
                            // The shape type is verInstance shifted right by 4; for example,
                            // 0x04B2 gives 0x4B. PictureFrame and None set the current shape
                            // directly, HostControl ends the drawing with false, and any other
                            // type builds a GenericShape.
                            ShapeType shapeType = (ShapeType)(verInstance >> 4);
                            switch (shapeType)
                            {
                                case ShapeType.PictureFrame:
                                    this._currentShape = new PictureShape(this.GetSheet(), null);
                                    break;
                                case ShapeType.HostControl:
                                    return false;
                                case ShapeType.None:
                                    this._currentShape = null;
                                    break;
                                default:
                                    GenericShape generic = new GenericShape(this.GetSheet());
                                    this._currentShape = generic;
                                    generic.SetKind(shapeType);
                                    // For shapes with a text body, scans ahead from the record
                                    // after the cursor. Every TxO found styles the shape. At the
                                    // first TxO, a CommentShape parented to this shape is read
                                    // from the TxO and its Continue data. The scan stops at an Obj
                                    // that is not the first non-Continue record, or at an
                                    // MsoDrawing that is not the second.
                                    if (this._currentShape.HasTextBody)
                                    {
                                        int count = 0;
                                        for (int i = this._records.currentIndex + 1; i < this._records.Count; i++)
                                        {
                                            if (this._records.GetRecord(i).Type == RecordType.TxO)
                                            {
                                                this._currentShape.SetStyle(this._records.GetRecord(i));
                                            }
                                            if (this._records.GetRecord(i).Type != RecordType.Continue)
                                            {
                                                count++;
                                                if (this._records.GetRecord(i).Type == RecordType.TxO)
                                                {
                                                    CommentShape comment = new CommentShape(this.GetSheet(), null);
                                                    comment.ParentShape = this._currentShape;
                                                    using (MemoryStream textStream = new MemoryStream(this._records.GetContinuedData(i)))
                                                    {
                                                        BiffReader textReader = new BiffReader(textStream, this._records.GetRecord(i).Type);
                                                        try
                                                        {
                                                            // If reading the text throws, the scan stops and the
                                                            // GenericShape stays the current shape.
                                                            comment.ReadFrom(textReader);
                                                        }
                                                        catch (Exception)
                                                        {
                                                            comment = null;
                                                        }
                                                    }
                                                    if (comment == null)
                                                    {
                                                        break;
                                                    }
                                                    this._pendingComments.Add(comment);
                                                    this._currentShape = comment;
                                                    // Runs collect every record from the cursor through
                                                    // the TxO, plus the Continue records right after it.
                                                    // A matching Note later deletes them. The first
                                                    // record after these styles the comment.
                                                    int j = this._records.currentIndex;
                                                    while (j < this._records.Count && (j <= i || this._records.GetRecord(j).Type == RecordType.Continue))
                                                    {
                                                        comment.Runs.Add(this._records.GetRecord(j));
                                                        j++;
                                                    }
                                                    if (j >= this._records.Count)
                                                    {
                                                        break;
                                                    }
                                                    comment.SetStyle(this._records.GetRecord(j));
                                                    break;
                                                }
                                                if (count != 1 && this._records.GetRecord(i).Type == RecordType.Obj ||
                                                    count != 2 && this._records.GetRecord(i).Type == RecordType.MsoDrawing)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                            // The low 10 bits of the shape id become the ObjectId; for example,
                            // 0x0402 gives 2. The shape is then added to the current record's
                            // Properties, unless a shape with that ObjectId is already there.
                            ushort shapeId = reader.ReadUInt16();
                            if (this._currentShape != null)
                            {
                                int id = 0x3FF & shapeId;
                                if (id == this.GetSheet().Protection.Count + 1)
                                {
                                    this._currentShape.ObjectId = 1 + this.GetSheet().Protection.Count;
                                }
                                else
                                {
                                    this._currentShape.ObjectId = id;
                                }
                                if (reader.SourceRecord != null && !reader.SourceRecord.GetCurrentRecord().Properties.ContainsId(this._currentShape.ObjectId))
                                {
                                    reader.SourceRecord.GetCurrentRecord().Properties.Add(this._currentShape);
                                }
                            }
                            // Reads the remaining 6 bytes of the 8-byte body, so 8 is taken off
                            // both counters.
                            reader.ReadInt32();
                            reader.ReadUInt16();
                            cb -= 8;
                            remaining -= 8;
                        }
                        else if (recordType == 0xF00D)
                        {
                            // 0xF00D counts as producing a shape when the sheet's latest
                            // Protection entry is a CommentShape.
                            int count = this.GetSheet().Protection.Count;
                            if (count > 0 && this.GetSheet().Protection.GetShape(count - 1) is CommentShape)
                            {
                                existShape = true;
                            }
                        }
                        else if (recordType == 0xF012)
                        {
                            // Lowers both counters by 24 without moving the reader, so the final
                            // step skips 24 bytes fewer than the record declares.
                            cb -= 24;
                            remaining -= 24;
                        }
                        else if (recordType == 0xF002 && cb > 0 && remaining == cb)
                        {
                            // A 0xF002 record whose length equals all remaining bytes is entered
                            // without the final skip, so its body is read as child records.
                            continue;
                        }
                    }

                    // Non-container records (low nibble not 0xF) have their unread bytes skipped,
                    // capped at remaining. Containers keep the reader at their first child.
                    if ((verInstance & 0x0F) != 0x0F && remaining >= 0)
                    {
                        int key = cb > remaining ? remaining : cb;
                        if (key > 0)
                        {
                            reader.Position = reader.Position + key;
                            remaining -= key;
                        }
                    }
                }
            }

            // Shapes are added to the sheet's Protection collection, each only once, and only when
            // the stream produced a shape.
            if (existShape)
            {
                foreach (Shape shape in shapes)
                {
                    if (!this.GetSheet().Protection.Contains(shape))
                    {
                        this.GetSheet().Protection.Add(shape);
                    }
                }
            }

            return existShape;
        }

        /// <summary>
        /// Maps a format byte to an image format. Any value not listed, such as 0x04 or 0, gives
        /// Gif.
        /// </summary>
        internal static ImageFormat ToImageFormat(byte format)
        {
            switch (format)
            {
                case 0x02:
                    return ImageFormat.Emf;
                case 0x03:
                    return ImageFormat.Wmf;
                case 0x05:
                    return ImageFormat.Jpeg;
                case 0x06:
                    return ImageFormat.Png;
                case 0x07:
                    return ImageFormat.Bmp;
            }
            return ImageFormat.Gif;
        }
    }

    /// <summary>
    /// An ordered record list with a cursor (currentIndex) that DrawingParser moves forward and
    /// that removals adjust.
    /// </summary>
    internal class BiffRecordCollection : Collection<BiffRecord>
    {
        /// <summary>
        /// Records found by IndexOfRecord are remembered here, each once.
        /// </summary>
        private List<BiffRecord> _usedRecords;
        /// <summary>
        /// The cursor starts at 0. MoveNext can push it to Count or beyond, and GetCurrentRecord
        /// then returns null.
        /// </summary>
        internal int currentIndex;

        internal BiffRecordCollection()
        {
            this._usedRecords = new List<BiffRecord>();
        }

        public BiffRecord GetRecord(int index)
        {
            return base[index];
        }

        public void SetRecord(int index, BiffRecord value)
        {
            base[index] = value;
        }

        /// <summary>
        /// Reads a record and all of its Continue followers, with no limit.
        /// </summary>
        internal void ReadRecords(BiffReader reader)
        {
            this.ReadRecordsUpTo(reader, int.MaxValue);
        }

        /// <summary>
        /// Appends the reader's current record. If EOF comes next, the last two entries are
        /// removed; for example, with Count 3 after the add, index 1 removes entries 1 and 2. The
        /// reader then advances block by block until it is on a BOF record. Otherwise, the
        /// following Continue records are appended.
        /// </summary>
        internal void ReadRecordsUpTo(BiffReader reader, int max)
        {
            this.Add(new BiffRecord(reader));
            int index;
            if (reader.PeekRecordType() == RecordType.EOF)
            {
                index = Math.Max(0, this.Count - 2);
                this.RemoveAt(index);
                this.RemoveAt(index);
                while (reader.Type != RecordType.BOF)
                {
                    reader.LoadNextBlock();
                }
                return;
            }

            int count = 0;
            while (reader.PeekRecordType() == RecordType.Continue)
            {
                reader.LoadNextBlock();
                this.Add(new BiffRecord(reader));
                count++;
                // max counts only the Continue records, not the first record.
                if (count >= max)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Writes every record with its type and data, then removes records flagged IsInserted, so
        /// inserted records are written once and the list goes back to the records that were read.
        /// After a RemoveAt, i is not advanced, so adjacent inserted records are all removed.
        /// </summary>
        internal void WriteRecords(BiffWriter writer)
        {
            foreach (BiffRecord record in this)
            {
                writer.BeginRecord(record.Type);
                writer.WriteBytes(record.Data);
                writer.EndRecord();
            }

            int i = 0;
            BiffRecord theRecord;
            while (i < this.Count)
            {
                theRecord = this.GetRecord(i);
                if (theRecord.IsInserted)
                {
                    this.RemoveAt(i);
                    continue;
                }
                i++;
            }
        }

        /// <summary>
        /// Returns null when the cursor is outside the list.
        /// </summary>
        internal BiffRecord GetCurrentRecord()
        {
            return (this.currentIndex < 0 || this.currentIndex >= this.Count) ? null : this.GetRecord(this.currentIndex);
        }

        /// <summary>
        /// Returns null when the cursor is on the last record or past it.
        /// </summary>
        internal BiffRecord GetNextRecord()
        {
            return (this.currentIndex + 1 >= this.Count) ? null : this.GetRecord(this.currentIndex + 1);
        }

        /// <summary>
        /// Advances the cursor even past the end; the result is then null.
        /// </summary>
        internal BiffRecord MoveNext()
        {
            this.currentIndex++;
            return this.GetCurrentRecord();
        }

        /// <summary>
        /// Removes the record at the index and the Continue records right after it. For example,
        /// [TxO, Continue, Continue, Label] at index 0 becomes [Label]. The cursor is unchanged
        /// unless it falls past the end, in which case it is clamped to the last index.
        /// </summary>
        internal void RemoveRecordAt(int index)
        {
            this.RemoveAt(index);
            while (index < this.Count)
            {
                if (this.GetRecord(index).Type != RecordType.Continue)
                {
                    break;
                }
                this.RemoveAt(index);
            }
            if (this.currentIndex >= this.Count)
            {
                this.currentIndex = this.Count - 1;
            }
        }

        /// <summary>
        /// Scans backwards from the cursor, deleting each record that belongs to the group: the
        /// later record of an adjacent MsoDrawingGroup or HFPicture pair, and any Continue record
        /// except one that matches the two pairs tested in ProcessRecords. The first other record,
        /// or index 0, becomes the cursor and is removed too. The record that followed the group is
        /// returned.
        /// </summary>
        internal BiffRecord RemoveCurrentGroup()
        {
            int startIndex = this.currentIndex;
            for (; startIndex > 0; startIndex--)
            {
                BiffRecord record = this.GetRecord(startIndex);
                // Only the later record of a pair is deleted here; the scan then moves on to the
                // earlier one.
                bool groupPair = record.Type == RecordType.MsoDrawingGroup &&
                    this.GetRecord(startIndex - 1).Type == RecordType.MsoDrawingGroup;
                bool picturePair = record.Type == RecordType.HFPicture &&
                    this.GetRecord(startIndex - 1).Type == RecordType.HFPicture;
                if (!groupPair && !picturePair)
                {
                    if (record.Type == RecordType.Continue && startIndex + 1 < this.Count)
                    {
                        byte[] data = record.Data;
                        uint type = ((uint)data[3] << 24) + ((uint)data[2] << 16) + ((uint)data[1] << 8) + data[0];
                        BiffRecord next = this.GetRecord(startIndex + 1);
                        if (next.Type == RecordType.Obj && type == 0xF004000F)
                        {
                            break;
                        }

                        if (next.Type == RecordType.TxO && type == 0xF00D0000)
                        {
                            break;
                        }
                    }
                    else if (record.Type != RecordType.Continue)
                    {
                        break;
                    }
                }
                // For example, with [A, MsoDrawing, Continue, Continue] and the cursor at 3, both
                // Continue records are deleted, MsoDrawing stops the scan and is removed, leaving
                // [A] with the cursor past its end.
                this.RemoveAt(startIndex);
            }
            this.currentIndex = startIndex;
            this.RemoveAt(this.currentIndex);
            return this.GetCurrentRecord();
        }

        /// <summary>
        /// Searches by reference. It returns Count when the record is null or not found, so
        /// InsertRecord then appends at the end.
        /// </summary>
        internal int IndexOfRecord(BiffRecord record)
        {
            int result = this.Count;
            if (record == null)
            {
                return result;
            }

            for (int i = 0; i < result; i++)
            {
                BiffRecord tmpRecord = this.GetRecord(i);
                if (!ReferenceEquals(tmpRecord, record))
                {
                    continue;
                }

                if (!this._usedRecords.Contains(tmpRecord))
                {
                    this._usedRecords.Add(tmpRecord);
                }
                result = i;
                break;
            }
            return result;
        }

        /// <summary>
        /// Inserts before the first record of dirRecType. When there is none, dirRec is null and
        /// the data is appended.
        /// </summary>
        internal void InsertRecordOfType(RecordType type, byte[] data, RecordType dirRecType)
        {
            BiffRecord dirRec = null;
            for (int n = 0; n < this.Count; n++)
            {
                BiffRecord rec = this.GetRecord(n);
                if (rec.Type == dirRecType)
                {
                    dirRec = rec;
                    break;
                }
            }
            this.InsertRecord(type, data, dirRec);
        }

        /// <summary>
        /// Moves the cursor to the insertion point. Data of at most 0x2020 bytes becomes one
        /// record. Larger data is split into parts inserted one after another. Later parts become
        /// Continue records, except for HFPicture, which keeps its type. Every part is built
        /// through the two-argument constructor, so it is flagged IsInserted.
        /// </summary>
        internal void InsertRecord(RecordType type, byte[] data, BiffRecord dirRec)
        {
            int index = this.IndexOfRecord(dirRec);
            this.currentIndex = index;

            //record length < maxbytes, just one
            if (data.Length <= 0x2020)
            {
                BiffRecord dirRecord = new BiffRecord(type, data);
                this.Insert(index, dirRecord);
                return;
            }

            int count = data.Length;
            while (count > 0)
            {
                using (MemoryStream mstream = new MemoryStream())
                {
                    using (BinaryWriter writer = new BinaryWriter(mstream))
                    {
                        int readBytes = Math.Min(0x2020, count);
                        // Every HFPicture part after the first starts with a 14-byte prefix
                        // (2+4+4+2+2) and carries at most 0x2012 data bytes, so prefix plus data
                        // is at most 0x2020. For example, 0x3000 bytes split into 0x2020 and 0xFE0
                        // plus the prefix.
                        if (count != data.Length && type == RecordType.HFPicture)
                        {
                            writer.Write((ushort)0x866);
                            writer.Write((int)0);
                            writer.Write((int)0);
                            writer.Write((ushort)0);
                            writer.Write((ushort)0x0006);
                            readBytes = Math.Min(0x2012, count);
                        }
                        byte[] array = new byte[readBytes];
                        Array.Copy(data, data.Length - count, array, 0, array.Length);
                        writer.Write(array);
                        BiffRecord record = new BiffRecord(type, mstream.ToArray());
                        this.Insert(index, record);
                        index++;

                        // On the first part this test fails for MsoDrawingGroup, so its first two
                        // parts keep that type. For example, 0x5000 bytes become MsoDrawingGroup
                        // 0x2020, MsoDrawingGroup 0x2020 and Continue 0xFC0.
                        if (data.Length - count > 0 || type != RecordType.MsoDrawingGroup)
                        {
                            type = type != RecordType.HFPicture ? RecordType.Continue : type;
                        }
                        count -= readBytes;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new collection holding the same record references. The cursor starts at 0, and
        /// _usedRecords is not copied.
        /// </summary>
        public object Clone()
        {
            BiffRecordCollection collection = new BiffRecordCollection();
            foreach (BiffRecord record in this)
            {
                collection.Add(record);
            }
            return collection;
        }

        /// <summary>
        /// Concatenates the data of the record at index and of every Continue record that follows
        /// it.
        /// </summary>
        public byte[] GetContinuedData(int index)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                do
                {
                    byte[] tmpData = this.GetRecord(index).Data;
                    stream.Write(tmpData, 0, tmpData.Length);
                    index++;
                } while (index < this.Count && this.GetRecord(index).Type == RecordType.Continue);
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// One record: its type, its raw bytes, whether it was inserted by code, and the shapes
    /// ReadDrawing registers against it in Properties.
    /// </summary>
    internal class BiffRecord
    {
        public readonly RecordType Type;
        public readonly byte[] Data;
        public readonly bool IsInserted;
        public readonly ShapeCollection Properties;

        /// <summary>
        /// Records built by code are flagged as inserted, so WriteRecords drops them after writing
        /// them once.
        /// </summary>
        internal BiffRecord(RecordType recordType, byte[] data)
        {
            this.IsInserted = true;
            this.Type = recordType;
            this.Data = data;
            this.Properties = new ShapeCollection(null);
        }

        /// <summary>
        /// Records read from a reader are not flagged as inserted, so they stay in the list after
        /// WriteRecords.
        /// </summary>
        public BiffRecord(BiffReader reader)
        {
            this.IsInserted = false;
            this.Type = reader.Type;
            this.Data = reader.GetRecordBytes();
            this.Properties = new ShapeCollection(null);
        }
    }
}
