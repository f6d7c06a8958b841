/*
 * Turns the drawing objects and pictures of a workbook or worksheet into binary records and
 * splices them into an existing record list. FinalizeRecords is the entry point. For a workbook
 * owner with shapes or notes, it replaces the first DrawingGroup record with a block built by
 * WriteDrawingContainer, which also embeds the bytes of each picture. For a worksheet owner with
 * shapes, it writes, for each shape, a record from WriteSheetObjectRecords, one from
 * WriteShapeFlags and sometimes an 8-byte trailer, all inserted ahead of the shape's own record.
 * Lengths unknown while writing are stored as placeholder integers whose offsets are collected and
 * rewritten once sizes are known, and FindInsertIndex and AddRecord decide where records go.
 */
namespace C1.ZenraFen
{
    using C1.C1Zip;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text;

    /// <summary>
    /// One instance serves one owner and one record list; the list object passed in is edited in
    /// place, so the inserted records are visible through it after FinalizeRecords returns.
    /// </summary>
    internal class BiffSerializer
    {
        /// <summary>
        /// Expected to be a Workbook or a Worksheet; for any other object GetWorkbook returns null
        /// and FinalizeRecords inserts nothing.
        /// </summary>
        private object owner;
        /// <summary>
        /// Shape being written; FinalizeRecords sets it before calling WriteSheetObjectRecords and
        /// WriteShapeFlags, which read it instead of taking a parameter.
        /// </summary>
        private GraphicShape currentShape;
        /// <summary>
        /// Records already used as insertion anchors; a Window2 record in here no longer stops the
        /// anchor-less search in FindInsertIndex.
        /// </summary>
        private ArrayList placedRecords;
        private RecordList records;

        internal BiffSerializer(RecordList records, object owner)
        {
            this.records = records;
            this.placedRecords = new ArrayList();
            this.owner = owner;
        }

        internal Record GetLastRecord()
        {
            int count = this.records.Count;
            if (count > 0)
            {
                return (Record) this.records[count - 1];
            }
            return null;
        }

        /// <summary>
        /// Resolves the workbook through a worksheet owner too, so callers get it for either kind
        /// of owner.
        /// </summary>
        internal Workbook GetWorkbook()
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

        internal Worksheet GetWorksheet()
        {
            if (this.owner is Worksheet)
            {
                return (Worksheet) this.owner;
            }
            return null;
        }

        internal GraphicShape GetCurrentShape()
        {
            return this.currentShape;
        }

        /// <summary>
        /// With an anchor, returns its index, or the list count if it is absent, and marks it
        /// placed; no other test runs in that case. Without one, returns the index of whichever
        /// comes first: the first SharedStrings record (workbook owners only), the first Window2
        /// record not yet placed, or the first Eof record, else the list count, so new records land
        /// just before it.
        /// </summary>
        internal int FindInsertIndex(Record before)
        {
            int count = this.records.Count;
            for (int index = 0; index < count; index++)
            {
                Record record = (Record) this.records[index];
                if (before != null)
                {
                    if (record != before)
                    {
                        continue;
                    }
                    if (!this.placedRecords.Contains(record))
                    {
                        this.placedRecords.Add(record);
                    }
                    count = index;
                    break;
                }
                if ((this.owner is Workbook) && (record.Type == ColorIndex.SharedStrings))
                {
                    count = index;
                    break;
                }
                if ((record.Type == ColorIndex.Window2) && !this.placedRecords.Contains(record))
                {
                    count = index;
                    break;
                }
                if (record.Type == ColorIndex.Eof)
                {
                    count = index;
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Inserts at the position from FindInsertIndex; payloads over 0x2020 bytes are split into
        /// consecutive chunks of at most that size. Example: 20000 bytes become chunks of 8224,
        /// 8224 and 3552 bytes. An empty array still yields one empty record.
        /// </summary>
        internal void AddRecord(ColorIndex type, byte[] data, Record before)
        {
            int index = this.FindInsertIndex(before);
            if (data.Length <= 0x2020)
            {
                this.records.Insert(index, new Record(type, data));
            }
            else
            {
                int remaining = data.Length;
                while (remaining > 0)
                {
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            int size = Math.Min(0x2020, remaining);
                            byte[] destinationArray = new byte[size];
                            // The source offset is the number of bytes already consumed, so chunks
                            // are taken front to back.
                            Array.Copy(data, data.Length - remaining, destinationArray, 0, size);
                            writer.Write(destinationArray);
                            Record record = new Record(type, stream.ToArray());
                            this.records.Insert(index, record);
                            // Advancing the index keeps each later chunk after the earlier ones
                            // instead of in front of them.
                            index++;
                            // The first two chunks of a DrawingGroup keep its own type (as the
                            // workbook library writes and reads it); every later chunk, and every
                            // chunk after the first of any other type, becomes a Continue record.
                            if (((data.Length - remaining) > 0) || (type != ColorIndex.DrawingGroup))
                            {
                                type = ColorIndex.Continue;
                            }
                            remaining -= size;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the list is null. Placement and length fields are computed from the
        /// list's contents at the time of the call.
        /// </summary>
        internal void FinalizeRecords()
        {
            if (this.records != null)
            {
                int shapeCount;
                int noteCount;
                int index;
                MemoryStream stream;
                BinaryWriter writer;
                if (this.owner is Workbook)
                {
                    shapeCount = 0;
                    noteCount = 0;
                    // Counts note records and shapes over every sheet; only these two totals
                    // decide whether a new drawing block is written.
                    foreach (Worksheet sheet in ((Workbook) this.owner).Sheets())
                    {
                        if (sheet.DrawingObjects != null)
                        {
                            foreach (Record record in sheet.DrawingObjects)
                            {
                                if (record.Type == ColorIndex.Note)
                                {
                                    noteCount++;
                                }
                            }
                        }
                        shapeCount += sheet.GetSheets().Count;
                    }
                    // Notes alone do not force a rebuild when a DrawingGroup record is already
                    // present; zeroing the note count skips the block below.
                    if ((shapeCount == 0) && (noteCount > 0))
                    {
                        foreach (Record record2 in this.records)
                        {
                            if (record2.Type == ColorIndex.DrawingGroup)
                            {
                                noteCount = 0;
                            }
                        }
                    }
                    if ((shapeCount > 0) || (noteCount > 0))
                    {
                        // Only the first DrawingGroup record is removed; breaking right after
                        // Remove also ends the enumeration at once.
                        foreach (Record record3 in this.records)
                        {
                            if (record3.Type == ColorIndex.DrawingGroup)
                            {
                                this.records.Remove(record3);
                                break;
                            }
                        }
                        using (stream = new MemoryStream())
                        {
                            using (writer = new BinaryWriter(stream))
                            {
                                this.WriteDrawingContainer(writer);
                                // With no anchor, the new record goes where FindInsertIndex
                                // decides (before SharedStrings, an unplaced Window2 or Eof) and
                                // is split if it exceeds 0x2020 bytes.
                                this.AddRecord((ColorIndex) 235, stream.ToArray(), null);
                            }
                        }
                    }
                }
                else if (this.owner is Worksheet)
                {
                    // A sheet without shapes gets no drawing records.
                    if (((Worksheet) this.owner).GetSheets().Count != 0)
                    {
                        Worksheet sheet2 = (Worksheet) this.owner;
                        // Sum of the payload lengths of every record of type 236 written for this
                        // sheet, including the 8-byte trailers; used to turn placeholders into
                        // lengths that reach to the end of the sheet's drawing data.
                        int totalLength = 0;
                        // Maps each shape's record index to the placeholder offsets inside that
                        // record; SortedList keeps the patch pass in index order, and its Add
                        // throws if two shapes produce the same index.
                        SortedList list = new SortedList();
                        bool first = true;
                        for (index = 0; index < sheet2.GetSheets().Count; index++)
                        {
                            this.currentShape = sheet2.GetSheets().Get(index);
                            this.currentShape.ShapeIndex = index + 1;
                            using (stream = new MemoryStream())
                            {
                                using (writer = new BinaryWriter(stream))
                                {
                                    ArrayList list2 = new ArrayList();
                                    // Only the first shape writes the outer container headers, so
                                    // its record carries the lengths that must span the whole
                                    // sheet's drawing data.
                                    this.WriteSheetObjectRecords(writer, list2, first);
                                    // Taken before the insert, this is the index the record of
                                    // type 236 added just below will occupy, since AddRecord asks
                                    // FindInsertIndex with the same anchor.
                                    list.Add(this.FindInsertIndex(this.currentShape.GetRecord()), list2);
                                    totalLength += (int) stream.Length;
                                    this.AddRecord((ColorIndex) 236, stream.ToArray(), this.currentShape.GetRecord());
                                }
                            }
                            using (stream = new MemoryStream())
                            {
                                using (writer = new BinaryWriter(stream))
                                {
                                    this.WriteShapeFlags(writer);
                                    this.AddRecord((ColorIndex) 93, stream.ToArray(), this.currentShape.GetRecord());
                                }
                            }
                            // Shapes with a special kind get an extra 8-byte record;
                            // WriteSheetObjectRecords allows for it by writing -2 instead of -1 as
                            // the container placeholder.
                            if (this.currentShape.HasSpecialKind())
                            {
                                using (MemoryStream stream2 = new MemoryStream())
                                {
                                    using (BinaryWriter writer2 = new BinaryWriter(stream2))
                                    {
                                        writer2.Write((ushort) 0);
                                        writer2.Write((ushort) 0xf00d);
                                        writer2.Write(0);
                                        totalLength += (int) stream2.Length;
                                        this.AddRecord((ColorIndex) 236, stream2.ToArray(), this.currentShape.GetRecord());
                                    }
                                }
                            }
                            first = false;
                        }
                        // A MemoryStream over an existing array writes straight into that array,
                        // so each placeholder is rewritten inside the stored record's Data.
                        foreach (int recordIndex in list.Keys)
                        {
                            ArrayList list3 = (ArrayList) list[recordIndex];
                            using (MemoryStream stream3 = new MemoryStream(((Record) this.records[recordIndex]).Data))
                            {
                                using (BinaryReader reader = new BinaryReader(stream3))
                                {
                                    using (BinaryWriter writer3 = new BinaryWriter(stream3))
                                    {
                                        foreach (int offset in list3)
                                        {
                                            reader.BaseStream.Position = offset;
                                            int value = reader.ReadInt32();
                                            writer3.BaseStream.Position = offset;
                                            // -1 becomes the number of bytes after this 4-byte
                                            // field to the end of the record, and -2 becomes 8
                                            // more, covering the trailer record. Example: a
                                            // 120-byte record with the field at offset 20 gets 96,
                                            // or 104 for -2.
                                            if (value == -1)
                                            {
                                                writer3.Write((int) (stream3.Length - offset) - 4);
                                            }
                                            else if (value == -2)
                                            {
                                                writer3.Write((int) (stream3.Length - offset) + 4);
                                            }
                                            else
                                            {
                                                writer3.Write(((totalLength - offset) - 4) + value);
                                            }
                                        }
                                        // Shrinks the remaining total so the next record's
                                        // placeholders are measured from that record's own start.
                                        totalLength -= (int) stream3.Length;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a fixed header and a body whose numbers depend on the shape's kind and format,
        /// then kind-specific extra entries and a closing zero int; FinalizeRecords stores the
        /// result as the record of type 93 after each shape.
        /// </summary>
        internal void WriteShapeFlags(BinaryWriter writer)
        {
            writer.Write((ushort) 0x15);
            writer.Write((ushort) 0x12);
            ExcelFunction kind = this.currentShape.GetKind();
            // The same three-way choice appears twice, once for this 16-bit code and once for the
            // pair of 32-bit values below, so a change to one branch needs the matching change to
            // its twin.
            if ((kind == ExcelFunction.Brisaren) || (kind == ExcelFunction.Code2) || (kind == ExcelFunction.TextBox))
            {
                if (this.currentShape.GetFormat() == CompressionLevel.Option3)
                {
                    writer.Write((ushort) 25);
                }
                else
                {
                    writer.Write((ushort) 6);
                }
            }
            else if (kind == ExcelFunction.PictureFrame)
            {
                writer.Write((ushort) 8);
            }
            else
            {
                writer.Write((ushort) 30);
            }
            writer.Write((ushort) this.currentShape.GetId());
            writer.Write((ushort) 0x6011);
            kind = this.currentShape.GetKind();
            if ((kind == ExcelFunction.Brisaren) || (kind == ExcelFunction.Code2) || (kind == ExcelFunction.TextBox))
            {
                if (this.currentShape.GetFormat() == CompressionLevel.Option3)
                {
                    writer.Write(89923920);
                    writer.Write(87033568);
                }
                else
                {
                    writer.Write(22562896);
                    writer.Write(19864388);
                }
            }
            else if (kind == ExcelFunction.PictureFrame)
            {
                writer.Write(0);
                writer.Write(19860828);
            }
            else
            {
                writer.Write(0);
                writer.Write(19859168);
            }
            writer.Write(0);
            // Pictures get a constant 12-byte addition. RecordTable shapes write each overflow
            // entry as a key, a 16-bit length and the bytes, in the hashtable's enumeration order,
            // which is not sorted.
            if (this.currentShape is PictureShape)
            {
                writer.Write((ushort) 7);
                writer.Write((ushort) 2);
                writer.Write((ushort) 0xffff);
                writer.Write((ushort) 8);
                writer.Write((ushort) 2);
                writer.Write((ushort) 0);
            }
            else if (this.currentShape is RecordTable)
            {
                Hashtable entries = ((RecordTable) this.currentShape).GetOverflowEntries();
                foreach (FontFamily2 key in entries.Keys)
                {
                    byte[] data = (byte[]) entries[key];
                    writer.Write((ushort) (short) key);
                    writer.Write((ushort) data.Length);
                    writer.Write(data);
                }
            }
            writer.Write(0);
        }

        /// <summary>
        /// Builds the workbook-level drawing data: a container header, a per-sheet group table, an
        /// optional block holding every picture, and a constant trailing block. Lengths unknown
        /// while writing are stored as placeholders whose positions go into list and are patched at
        /// the end. The method also replaces the workbook's PendingItems with the pictures found,
        /// in sheet and shape order.
        /// </summary>
        internal void WriteDrawingContainer(BinaryWriter writer)
        {
            int shapeCount = 0;
            int groupCount = 0;
            ArrayList list = new ArrayList();
            this.GetWorkbook().PendingItems = new ArrayList();
            Hashtable hashtable = new Hashtable();
            // For each sheet, counts shapes plus note records under key groupCount. A sheet with
            // none leaves the key unchanged, so the next sheet overwrites its zero, and only
            // sheets with content get a group number.
            foreach (Worksheet sheet in this.GetWorkbook().Sheets())
            {
                hashtable[groupCount] = 0;
                foreach (GraphicShape shape in sheet.GetSheets())
                {
                    PictureShape picture = shape as PictureShape;
                    // Pictures are collected in the order found; the same Image object used by two
                    // shapes is added twice.
                    if ((picture != null) && (picture.GetPicture() != null))
                    {
                        this.GetWorkbook().PendingItems.Add(picture.GetPicture());
                    }
                    int count = (int) hashtable[groupCount];
                    hashtable[groupCount] = count + 1;
                    shapeCount++;
                }
                if (sheet.DrawingObjects != null)
                {
                    foreach (Record record in sheet.DrawingObjects)
                    {
                        if (record.Type == ColorIndex.Note)
                        {
                            int noteCount = (int) hashtable[groupCount];
                            hashtable[groupCount] = noteCount + 1;
                            shapeCount++;
                        }
                    }
                }
                if (((int) hashtable[groupCount]) > 0)
                {
                    groupCount++;
                }
            }
            // Placeholder 50 is patched to length - 8 at the end, since 50 - 0x36 leaves -4,
            // giving the bytes after this 8-byte header to the end of the stream.
            writer.Write((ushort) 15);
            writer.Write((ushort) 0xf000);
            list.Add((int) writer.BaseStream.Position);
            writer.Write(50);
            writer.Write((ushort) 0);
            writer.Write((ushort) 0xf006);
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter groupWriter = new BinaryWriter(stream))
                {
                    // Group table: four ints, then a pair per group. Example: sheets with 3
                    // shapes, 1 shape and none give groupCount 2 and shapeCount 4, so it writes
                    // 0x802, 3, 6, 2, then (1, 4) and (2, 2), a 32-byte block.
                    groupWriter.Write(0x800 + groupCount);
                    groupWriter.Write(1 + groupCount);
                    groupWriter.Write(shapeCount + groupCount);
                    groupWriter.Write(groupCount);
                    for (int i = 0; i < groupCount; i++)
                    {
                        groupWriter.Write(1 + i);
                        groupWriter.Write(1 + ((int) hashtable[i]));
                    }
                    writer.Write((int) stream.Length);
                    writer.Write(stream.ToArray());
                }
            }
            if (this.GetWorkbook().PendingItems.Count > 0)
            {
                // The picture count goes in the upper 12 bits of a 16-bit word; the cast drops any
                // higher bits.
                writer.Write((ushort) ((((ushort) (this.GetWorkbook().PendingItems.Count << 4)) | 15)));
                writer.Write((ushort) 0xf001);
                list.Add((int) writer.BaseStream.Position);
                // This zero placeholder becomes the bytes after the field up to the start of the
                // 50-byte trailing block; those 50 bytes plus the field's own 4 make up the 0x36
                // in the patch rule.
                writer.Write(0);
                foreach (Image image in this.GetWorkbook().PendingItems)
                {
                    // position is where this picture's entry starts. The placeholders below are
                    // stored negative and relative to it, so the patch loop can tell them from
                    // non-negative ones.
                    int position = (int) writer.BaseStream.Position;
                    System.Drawing.Imaging.ImageFormat imageFormat = ObjectLoader.GetImageFormat(GetImageFormatCode(image.RawFormat));
                    byte[] buffer = ImageToBytesInFormat(image, imageFormat);
                    int count = buffer.Length;
                    int rawLength = buffer.Length;
                    // For metafiles, count gets 0x21 extra, the difference between the 50 and 0x11
                    // bytes that the two layouts below write ahead of the data.
                    if ((imageFormat == System.Drawing.Imaging.ImageFormat.Emf) || (imageFormat == System.Drawing.Imaging.ImageFormat.Wmf))
                    {
                        using (MemoryStream stream2 = new MemoryStream())
                        {
                            using (ZipDeflateStream zip = new ZipDeflateStream(stream2))
                            {
                                count = buffer.Length + 0x21;
                            }
                        }
                    }
                    writer.Write((ushort) ((((ushort) (GetImageFormatCode(imageFormat) << 4)) | 2)));
                    writer.Write((ushort) 0xf007);
                    list.Add((int) writer.BaseStream.Position);
                    // Patched to count + 61. For a 100-byte PNG that is 161, the bytes after this
                    // field through the end of the picture's entry; for metafiles the 0x21 in
                    // count makes the same hold.
                    writer.Write(-count - position);
                    // GetImageFormatCode returns a byte, so each of these two writes is one byte.
                    writer.Write(GetImageFormatCode(imageFormat));
                    writer.Write(GetImageFormatCode(imageFormat));
                    Guid guid = Guid.NewGuid();
                    writer.Write(guid.ToByteArray());
                    writer.Write((ushort) 0xff);
                    list.Add((int) writer.BaseStream.Position);
                    // Patched to count + 25, the size of the inner block including its 8-byte
                    // header. For the same 100-byte PNG that is 125, the length 0x11 + 100 written
                    // below plus that header.
                    writer.Write(((-count - position) + 12));
                    writer.Write(1);
                    writer.Write(0);
                    writer.Write((byte) 0);
                    writer.Write((byte) 0);
                    if ((imageFormat == System.Drawing.Imaging.ImageFormat.Emf) || (imageFormat == System.Drawing.Imaging.ImageFormat.Wmf))
                    {
                        writer.Write((byte) 0);
                    }
                    else
                    {
                        writer.Write((byte) 2);
                    }
                    writer.Write((byte) 0);
                    // GetPictureCode throws ArgumentException for a code it has no entry for.
                    writer.Write(GetPictureCode(GetImageFormatCode(imageFormat)));
                    writer.Write((ushort) (0xf018 | GetImageFormatCode(imageFormat)));
                    if ((imageFormat == System.Drawing.Imaging.ImageFormat.Emf) || (imageFormat == System.Drawing.Imaging.ImageFormat.Wmf))
                    {
                        // Metafile layout: the length counts 50 bytes of fields (a Guid, eight
                        // ints and two bytes) ahead of the image data.
                        writer.Write(buffer.Length + 50);
                        writer.Write(guid.ToByteArray());
                        writer.Write(rawLength);
                        writer.Write(0);
                        writer.Write(0);
                        writer.Write(240);
                        writer.Write(180);
                        writer.Write(2784240);
                        writer.Write(2109240);
                        writer.Write(buffer.Length);
                        if (rawLength == buffer.Length)
                        {
                            writer.Write((byte) 0xfe);
                        }
                        else
                        {
                            writer.Write((byte) 0);
                        }
                        writer.Write((byte) 0xfe);
                        writer.Write(buffer);
                    }
                    else
                    {
                        // Other formats: 0x11 is the 16-byte Guid plus one byte ahead of the image
                        // data.
                        writer.Write(buffer.Length + 0x11);
                        writer.Write(guid.ToByteArray());
                        writer.Write((byte) 0xff);
                        writer.Write(buffer);
                    }
                }
            }
            // Constant trailing block of 50 bytes in all, 26 here and 24 from the second header
            // on.
            writer.Write((ushort) 0x33);
            writer.Write((ushort) 0xf00b);
            writer.Write(0x12);
            writer.Write((ushort) 0xbf);
            writer.Write(0x80008);
            writer.Write((ushort) 0x181);
            writer.Write(0x8000041);
            writer.Write((ushort) 0x1c0);
            writer.Write(0x8000040);
            writer.Write((ushort) 0x40);
            writer.Write((ushort) 0xf11e);
            writer.Write(0x10);
            writer.Write(0x800000d);
            writer.Write(0x800000c);
            writer.Write(0x8000017);
            writer.Write(0x100000f7);
            // Patch rule: a negative value v at offset o becomes -v - o + 0x41, and a non-negative
            // one becomes the stream length minus o minus 0x36 plus v. Both depend on the exact
            // byte counts written above, so adding or removing a field there shifts every result.
            int length = (int) writer.BaseStream.Length;
            foreach (int offset in list)
            {
                // The reader shares the writer's stream, so reading the value and seeking back
                // overwrites the placeholder in place.
                BinaryReader reader = new BinaryReader(writer.BaseStream);
                reader.BaseStream.Position = offset;
                int value = reader.ReadInt32();
                writer.BaseStream.Position = offset;
                writer.Write((value < 0) ? ((-value - offset) + 0x41) : (((length - offset) - 0x36) + value));
            }
        }

        /// <summary>
        /// Writes one shape's drawing payload. When first is true, it also opens the sheet-level
        /// containers, whose zero placeholders FinalizeRecords patches against the sheet's total.
        /// Every shape then gets its own container with a -1 or -2 placeholder, an id block, a
        /// property table, a data block, an anchor and an empty closing block. Each placeholder
        /// offset is relative to the stream start and is added to offsets.
        /// </summary>
        internal void WriteSheetObjectRecords(BinaryWriter writer, ArrayList offsets, bool first)
        {
            Worksheet sheet = this.owner as Worksheet;
            int count = sheet.GetSheets().Count;
            // count + 1 and lastId go into the first shape's header block below.
            int lastId = 0x400 + count;
            if (first)
            {
                writer.Write((ushort) 15);
                writer.Write((ushort) 0xf002);
                offsets.Add((int) writer.BaseStream.Position);
                writer.Write(0);
                writer.Write((ushort) 0x10);
                writer.Write((ushort) 0xf008);
                writer.Write(8);
                writer.Write((int) (1 + count));
                writer.Write(lastId);
                writer.Write((ushort) 15);
                writer.Write((ushort) 0xf003);
                offsets.Add((int) writer.BaseStream.Position);
                writer.Write(0);
            }
            writer.Write((ushort) 15);
            writer.Write((ushort) 0xf004);
            if (first)
            {
                // At this point the position is 36, so the length written is 40: the 24-byte and
                // 16-byte blocks that follow.
                writer.Write((int) (writer.BaseStream.Position + 4L));
            }
            else
            {
                offsets.Add((int) writer.BaseStream.Position);
                // -2 makes the patched length also cover the 8-byte trailer record that
                // FinalizeRecords adds for special kinds.
                writer.Write(this.currentShape.HasSpecialKind() ? -2 : -1);
            }
            if (first)
            {
                writer.Write((ushort) 1);
                writer.Write((ushort) 0xf009);
                writer.Write(0x10);
                for (int i = 0; i < 0x10; i++)
                {
                    writer.Write((byte) 0);
                }
                writer.Write((ushort) 2);
                writer.Write((ushort) 0xf00a);
                writer.Write(8);
                writer.Write((ushort) 0x400);
                writer.Write(0x50000);
                writer.Write((ushort) 0);
                writer.Write((ushort) 15);
                writer.Write((ushort) 0xf004);
                offsets.Add((int) writer.BaseStream.Position);
                writer.Write(this.currentShape.HasSpecialKind() ? -2 : -1);
            }
            // The shape kind goes in the upper 12 bits of the header word.
            writer.Write((ushort) (((ushort) (((ushort) this.currentShape.GetKind()) << 4)) | 2));
            writer.Write((ushort) 0xf00a);
            writer.Write(8);
            // The id is OR-ed with 0x400, the same base used for lastId above.
            writer.Write((ushort) (0x400 | this.currentShape.GetId()));
            writer.Write(0xa000000);
            writer.Write((ushort) 0);
            using (MemoryStream stream = new MemoryStream())
            {
                byte[] buffer;
                ushort key;
                using (BinaryWriter propertyWriter = new BinaryWriter(stream))
                {
                    buffer = null;
                    // Properties are kept sorted by 16-bit id; SortedList.Add throws if SaveTo
                    // already added an id that is also added below.
                    SortedList list = new SortedList();
                    this.currentShape.SaveTo(list);
                    if ((this.currentShape.GetLineWidth() > 0f) && !(this.currentShape is RecordTable))
                    {
                        // The inner condition repeats the outer one, so 0x180018 is the value
                        // written.
                        list.Add((ushort) 0x1ff, (this.currentShape.GetLineWidth() > 0f) ? 0x180018 : 0x180010);
                    }
                    int extraLength = 0;
                    if (this.currentShape.GetName() != string.Empty)
                    {
                        // Name size in UTF-16 bytes plus a 2-byte terminator. It is the property's
                        // value and also counts toward extraLength, which is left out of the
                        // property count in the header. Example: "Pic" gives 8.
                        extraLength = 2 * (1 + this.currentShape.GetName().Length);
                        key = 0x380;
                        // A picture whose raw format maps to code 7 (Bmp) stores its name under
                        // 0x105 instead of 0x380.
                        if ((this.currentShape is PictureShape) && (GetImageFormatCode(((PictureShape) this.currentShape).GetPicture().RawFormat) == 7))
                        {
                            key = 0x105;
                        }
                        list.Add(key, extraLength);
                    }
                    if (this.currentShape.GetHyperlink() != string.Empty)
                    {
                        buffer = Hyperlink.Encode(this.currentShape.GetHyperlink());
                        extraLength += buffer.Length;
                        key = 0x382;
                        list.Add(key, buffer.Length);
                        list.Add((ushort) 0x3bf, 0x80008);
                    }
                    // Each table entry is 6 bytes: a 16-bit id, with 0x4000 or 0xC000 OR-ed in for
                    // the listed ids, and a 32-bit value.
                    foreach (ushort propertyId in list.Keys)
                    {
                        switch (propertyId)
                        {
                            case 260:
                                propertyWriter.Write((ushort) (propertyId | 0x4000));
                                break;

                            case 0x105:
                            case 0x380:
                            case 0x381:
                            case 0x382:
                                propertyWriter.Write((ushort) (propertyId | 0xc000));
                                break;

                            default:
                                propertyWriter.Write(propertyId);
                                break;
                        }
                        propertyWriter.Write((int) list[propertyId]);
                    }
                    // Variable data follows the table, name first and then hyperlink, matching the
                    // sorted order of their keys.
                    if (this.currentShape.GetName().Length > 0)
                    {
                        byte[] bytes = Encoding.Unicode.GetBytes(this.currentShape.GetName());
                        propertyWriter.Write(bytes);
                        propertyWriter.Write((ushort) 0);
                    }
                    if ((buffer != null) && (buffer.Length > 0))
                    {
                        propertyWriter.Write(buffer);
                    }
                    int length = (int) stream.Length;
                    // The property count is (length - extraLength) / 6. Example: three properties
                    // and the name "Pic" give length 26 and extraLength 8, so the count is 3 and
                    // the header word is 0x33.
                    writer.Write((ushort) ((((length - extraLength) / 6) << 4) | 3));
                    writer.Write((ushort) 0xf00b);
                    writer.Write(length);
                    writer.Write(stream.ToArray());
                }
            }
            // Shapes carrying data write it with a 12-byte prefix included in the length; all
            // others get a constant 6-byte block.
            if ((this.currentShape is RecordTable) && (((RecordTable) this.currentShape).GetData() != null))
            {
                writer.Write((ushort) 0x23);
                writer.Write((ushort) 0xf122);
                writer.Write(((RecordTable) this.currentShape).GetData().Length + 12);
                writer.Write((short) 0x1ff);
                writer.Write(0x400000);
                writer.Write((ushort) ((this.currentShape.GetKind() == ExcelFunction.Code20) ? 0x83a9 : 0xc3a9));
                writer.Write(((RecordTable) this.currentShape).GetData().Length);
                writer.Write(((RecordTable) this.currentShape).GetData());
            }
            else
            {
                writer.Write((ushort) 0x13);
                writer.Write((ushort) 0xf122);
                writer.Write(6);
                writer.Write((ushort) 0x1bf);
                writer.Write(0x600000);
            }
            int columnRemainder;
            int rowRemainder;
            short column = (short) this.currentShape.GetColumn();
            short row = (short) this.currentShape.GetRow();
            short columnOffset = ConvertXToColumnUnits(sheet, column, this.currentShape.GetOffset().X);
            short rowOffset = ConvertYToRowUnits(sheet, row, this.currentShape.GetOffset().Y);
            int right = this.currentShape.GetExtent().X;
            int bottom = this.currentShape.GetExtent().Y;
            // A shape at cell (0, 0), or with an offset above 0x7fff that a short cannot hold, is
            // placed again from its offset. The cell containing that offset is searched from the
            // sheet origin, the remainder becomes the in-cell offset, and the found cell's left
            // and top are subtracted from the extent.
            if (((this.currentShape.GetRow() == 0) && (this.currentShape.GetColumn() == 0)) || ((this.currentShape.GetOffset().X > 0x7fff) || (this.currentShape.GetOffset().Y > 0x7fff)))
            {
                column = (short) sheet.FindColumnAtOffsetFrom(0, this.currentShape.GetOffset().X, out columnRemainder);
                row = (short) sheet.FindRowAtOffsetFrom(0, this.currentShape.GetOffset().Y, out rowRemainder);
                columnOffset = ConvertXToColumnUnits(sheet, column, columnRemainder);
                rowOffset = ConvertYToRowUnits(sheet, row, rowRemainder);
                right -= sheet.GetColumnLeft(column);
                bottom -= sheet.GetRowTop(row);
            }
            // The end cell is found by searching from the start cell by the extent, and its
            // remainder is converted like the start offsets.
            short lastColumn = (short) sheet.FindColumnAtOffsetFrom(column, right, out columnRemainder);
            short lastRow = (short) sheet.FindRowAtOffsetFrom(row, bottom, out rowRemainder);
            short lastColumnOffset = ConvertXToColumnUnits(sheet, lastColumn, columnRemainder);
            short lastRowOffset = ConvertYToRowUnits(sheet, lastRow, rowRemainder);
            // Anchor block of 0x12 bytes: a 16-bit flag (2 for pictures, else 0), then eight
            // 16-bit cell and offset values.
            writer.Write((ushort) 0);
            writer.Write((ushort) 0xf010);
            writer.Write(0x12);
            writer.Write((short) ((this.currentShape is PictureShape) ? 2 : 0));
            writer.Write(column);
            writer.Write(columnOffset);
            writer.Write(row);
            writer.Write(rowOffset);
            writer.Write(lastColumn);
            writer.Write(lastColumnOffset);
            writer.Write(lastRow);
            writer.Write(lastRowOffset);
            // Empty closing block with zero length.
            writer.Write((ushort) 0);
            writer.Write((ushort) 0xf011);
            writer.Write(0);
        }

        /// <summary>
        /// Scales x to 1/1200 of the column's width, with -1 meaning the sheet default. Example:
        /// width 64 and x 32 give 600. Math.Round rounds halves to even.
        /// </summary>
        internal static short ConvertXToColumnUnits(Worksheet sheet, int column, int x)
        {
            int width = sheet.GetColumns().Get(column).GetWidth();
            if (width == -1)
            {
                width = sheet.GetDefaultColumnWidth();
            }
            return (short) Math.Round((double) ((x * 1200f) / ((float) width)));
        }

        /// <summary>
        /// Same as the column version, with a scale of 255 on row height. Example: height 20 and y
        /// 10 give 127.5, which rounds to even as 128.
        /// </summary>
        internal static short ConvertYToRowUnits(Worksheet sheet, int row, int y)
        {
            int height = sheet.GetRows().Get(row).GetHeight();
            if (height == -1)
            {
                height = sheet.GetDefaultRowHeight();
            }
            return (short) Math.Round((double) ((y * 255f) / ((float) height)));
        }

        /// <summary>
        /// Maps a code from GetImageFormatCode to a 16-bit value; 0 maps to 0, while code 1 and any
        /// code above 7 throw ArgumentException.
        /// </summary>
        internal static ushort GetPictureCode(byte formatCode)
        {
            byte code = formatCode;
            switch (code)
            {
                case 0:
                    return 0;

                case 2:
                    return 0x3d40;

                case 3:
                    return 0x2160;

                case 4:
                    return 0x5420;

                case 5:
                    return 0x46a0;

                case 6:
                    return 0x6e00;

                case 7:
                    return 0x7a80;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Tries reference equality with the static ImageFormat instances first, then Guid
        /// equality, so a separate ImageFormat object with the same Guid still matches. Any other
        /// format, such as Gif, falls back to 6, the Png code.
        /// </summary>
        internal static byte GetImageFormatCode(System.Drawing.Imaging.ImageFormat format)
        {
            if (format == System.Drawing.Imaging.ImageFormat.Emf)
            {
                return 2;
            }
            if (format == System.Drawing.Imaging.ImageFormat.Wmf)
            {
                return 3;
            }
            if (format == System.Drawing.Imaging.ImageFormat.Jpeg)
            {
                return 5;
            }
            if (format == System.Drawing.Imaging.ImageFormat.Png)
            {
                return 6;
            }
            if (format == System.Drawing.Imaging.ImageFormat.Bmp)
            {
                return 7;
            }
            if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Emf.Guid))
            {
                return 2;
            }
            if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Wmf.Guid))
            {
                return 3;
            }
            if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Jpeg.Guid))
            {
                return 5;
            }
            if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Png.Guid))
            {
                return 6;
            }
            if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Bmp.Guid))
            {
                return 7;
            }
            return 6;
        }

        internal static byte[] ImageToBytes(System.Drawing.Image image)
        {
            return ImageToBytesInFormat(image, ObjectLoader.GetImageFormat(GetImageFormatCode(image.RawFormat)));
        }

        /// <summary>
        /// Metafile formats are recorded again by MetafileToBytes, and everything else is saved
        /// with Image.Save. For Bmp, the first 14 bytes (the bitmap file header) are dropped.
        /// </summary>
        internal static byte[] ImageToBytesInFormat(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            if ((format == System.Drawing.Imaging.ImageFormat.Emf) || (format == System.Drawing.Imaging.ImageFormat.Wmf))
            {
                return MetafileToBytes(image as Metafile);
            }
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, format);
                byte[] array = stream.ToArray();
                if (format == System.Drawing.Imaging.ImageFormat.Bmp)
                {
                    byte[] destinationArray = new byte[array.Length - 14];
                    Array.Copy(array, 14, destinationArray, 0, destinationArray.Length);
                    array = destinationArray;
                }
                return array;
            }
        }

        /// <summary>
        /// Replays the metafile into a new EMF-only recording backed by a memory stream, using the
        /// device context from Graphics.FromHwnd(IntPtr.Zero) as reference. The frame uses the
        /// source's width and height in pixels.
        /// </summary>
        internal static byte[] MetafileToBytes(Metafile metafile)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    IntPtr hdc = graphics.GetHdc();
                    try
                    {
                        RectangleF destRect = new RectangleF(0f, 0f, (float) metafile.Width, (float) metafile.Height);
                        // The recording Metafile is disposed before stream.ToArray, so everything
                        // recorded is in the stream when it is read.
                        using (Metafile image = new Metafile(stream, hdc, destRect, MetafileFrameUnit.Pixel, EmfType.EmfOnly))
                        {
                            using (Graphics graphics2 = Graphics.FromImage(image))
                            {
                                graphics2.DrawImage(metafile, 0f, 0f);
                            }
                        }
                    }
                    finally
                    {
                        // GetHdc must be paired with ReleaseHdc even on failure; while the handle
                        // is held, the outer Graphics cannot be drawn on.
                        graphics.ReleaseHdc(hdc);
                    }
                    stream.Flush();
                }
                return stream.ToArray();
            }
        }
    }
}
