/*
 * Builds the binary OfficeArt drawing records of a BIFF workbook and inserts them into a shared
 * RecordList. With a workbook owner, WriteRecords counts shapes, comments and kept legacy drawings
 * over all sheets, then rebuilds the drawing-group record with WriteDggContainer; that method also
 * stores picture data and sets Book.Images or Book.BackgroundImages. With a sheet owner, it writes
 * comment text boxes and then shapes: one MsoDrawing record from WriteMsoSpContainer and one Obj
 * record from WriteObjectRecord each, plus TXO, Continue and Note records for comment text.
 * Lengths are first written as placeholders, and their positions are patched afterwards by
 * UpdateStreamPositions or by the final loop of WriteDggContainer. _currentShape holds the shape
 * being written and must be set before either writer method runs.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using C1.Zip;
using C1.ZenraFen;

// writes the OfficeArt drawing records of a workbook (drawing group) or of a worksheet (shapes,
// objects and comment text).
internal class DrawingRecordWriter
{
    //---------------------------------------------------------------------------------------------
    #region ** fields

    private RecordList _records;
    /// <summary>
    /// Either a C1XLBook or an XLSheet, and it selects the branch WriteRecords takes. With any
    /// other object, WriteRecords does nothing and Book is null.
    /// </summary>
    private object _owner;

    /// <summary>
    /// Set by WriteRecords before each call to WriteMsoSpContainer and WriteObjectRecord, which
    /// read the shape from here instead of taking a parameter.
    /// </summary>
    private XLShape _currentShape;
    /// <summary>
    /// Highest shape id seen so far, starting at 0 and kept for the life of this writer.
    /// WriteDggContainer raises it while scanning sheets, and the sheet branch of WriteRecords uses
    /// it to number shapes whose Id is -1.
    /// </summary>
    private int _lastUsedId;
    #endregion

    //---------------------------------------------------------------------------------------------
    #region ** ctors
    // creates a writer for a drawing record list
    internal DrawingRecordWriter(RecordList records, object owner)
    {
        // The list that receives every inserted record. If it is null, WriteRecords returns at
        // once.
        _records = records;
        _owner = owner;
    }
    #endregion

    //---------------------------------------------------------------------------------------------
    #region ** object model

    internal C1XLBook Book
    {
        // Resolves the workbook either directly from the owner or through the owning sheet.
        // WriteDggContainer, WriteObjectRecord and WriteMsoSpContainer dereference the result
        // without a null check.
        get
        {
            if (_owner is C1XLBook)
                return (C1XLBook)_owner;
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
            // Null when the owner is the workbook.
            if (_owner is XLSheet)
                return (XLSheet)_owner;
            else
                return null;
        }
    }

    // returns null unless serializing individual shapes
    internal XLShape CurrentShape
    {
        get
        {
            return _currentShape;
        }
    }
    #endregion

    //---------------------------------------------------------------------------------------------
    #region ** OfficeArt record serializing support

    // serializes collection of records to output stream
    internal void WriteRecords()
    {
        // With no target list there is nowhere to insert records, so neither branch runs.
        if (_records == null) return;

        // serialize pictures attached to the workbook
        if (_owner is C1XLBook)
        {
            // calculate the total number of shapes in all sheets
            int n = 0;  // number of shapes in sheets
            // MsoDrawing records kept from a loaded file still need a drawing group, even when no
            // new shapes or comments exist.
            int ns = 0; // number of legacy drawing records in all sheets
            bool hasShapes = false;
            foreach (XLSheet sheet in ((C1XLBook)_owner).Sheets)
            {
                if (sheet.LegacyDrawings != null)
                {
                    foreach (DrawingRecord rr in sheet.LegacyDrawings)
                    {
                        if (rr.RecordType == BiffFormat.MsoDrawing)
                            ns++;
                    }
                }
                // If any sheet has this flag, a second, header/footer picture drawing group is
                // written below.
                if (sheet.IsAutoFilterSpMem)
                    hasShapes = true;
                // Counts comments as well as shapes, because each comment is serialized as a
                // text-box shape.
                n += sheet.Comments.Count;
                n += sheet.Shapes.Count;
            }

            // With no new shapes or comments and a drawing-group record already in the list, ns is
            // cleared so the loaded group stays as it is. Example: one sheet with two legacy
            // MsoDrawing records, no comments, and an existing group gives n = 0 and ns = 0, so
            // nothing is rebuilt.
            if (n == 0 && ns > 0)
            {
                foreach (DrawingRecord rr in _records)
                {
                    if (rr.RecordType == BiffFormat.MsoDrawingGroup)
                        ns = 0;
                }
            }
            if (n > 0 || ns > 0)
            {
                // remove the dgg container before serializing for re-serialization of shape counters
                foreach (DrawingRecord rr in _records)
                {
                    // Only the first drawing-group record found is removed, and the loop stops at
                    // once instead of continuing over the changed list.
                    if (rr.RecordType == BiffFormat.MsoDrawingGroup)
                    {
                        _records.Remove(rr);
                        break;
                    }
                }

                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter bw = new BinaryWriter(ms))
                    {
                        // Non-search-box mode counts every sheet's shapes, comments and legacy
                        // shapes, builds the blip store from sheet pictures, and assigns
                        // Book.Images.
                        WriteDggContainer(bw, false);

                        // The finished group bytes are inserted as MsoDrawingGroup data, replacing
                        // the record removed above.
                        _records.InsertSplitRecords(BiffFormat.MsoDrawingGroup, ms.ToArray(), null);
                    }
                }
            }

            if (hasShapes)
            {
                using (MemoryStream ms4 = new MemoryStream())
                {
                    using (BinaryWriter bw4 = new BinaryWriter(ms4))
                    {
                        // Fixed 14-byte prefix: the 0x0866 value, two zero ints, a zero word and
                        // 0x02. The sheet branch writes the same prefix ending in 0x0001 instead.
                        bw4.Write((ushort)0x0866);
                        bw4.Write(0);
                        bw4.Write(0);
                        bw4.Write((ushort)0x00);
                        bw4.Write((ushort)0x02);

                        // Search-box mode counts only header/footer pictures and assigns
                        // Book.BackgroundImages instead of Book.Images.
                        WriteDggContainer(bw4, true);

                        // The placement is chosen by InsertAfterType from the two record types
                        // HeaderFooterPicture and MsoDrawingGroup.
                        _records.InsertAfterType(BiffFormat.HeaderFooterPicture, ms4.ToArray(), BiffFormat.MsoDrawingGroup);
                    }
                }
            }

            // The workbook branch ends here, so the sheet branch below is never reached for a
            // workbook owner.
            return;
        }


        // serialize pictures attached to a worksheet
        if (_owner is XLSheet)
        {
            // NOTE: the "id" means the ID of the individual OfficeArt object (MsoSpContainer).
            int id = 1;         // MsoSpContainer's OfficeArtSpContainerFDG shape ID

            // The sheet branch writes, in order: header/footer pictures when IsAutoFilterSpMem is
            // set, then one MsoDrawing and one Obj record per shape, then TXO and Continue records
            // for comments, and last the Note records.
            XLSheet sheet = (XLSheet)_owner;
            List<XLShape> shapes = new List<XLShape>();

            // length of the drawing data kept from the loaded sheet
            int legacyDrawingSheetDataLength = 0;
            // Sums only the MsoDrawing data found after the last Txo record, because each Txo
            // resets the sum. Example: MsoDrawing of 100 bytes, then Txo, then MsoDrawing of 40
            // bytes gives 40. The sum is added to the offset base passed to UpdateStreamPositions.
            if (sheet.LegacyDrawings != null)
            {
                foreach (DrawingRecord rr in sheet.LegacyDrawings)
                {
                    if (rr.RecordType == BiffFormat.Txo)
                        legacyDrawingSheetDataLength = 0;
                    if (rr.RecordType == BiffFormat.MsoDrawing)
                        legacyDrawingSheetDataLength += rr.Data.Length;
                }
            }

            // collect shapes to be serialized - comments and objects (note: the comments should go first)
            if (sheet.Comments.Count > 0)
            {
                // Gives comment text boxes increasing, distinct ids starting at 1. Example: stored
                // ShapeIds 0, 5, 0 become 1, 5 and 6, and id ends at 7. _spidCntr is kept equal to
                // the chosen ShapeId.
                for (int i = 0; i < sheet.Comments.Count; i++)
                {
                    XLComment comment = sheet.Comments[i];
                    if (comment.TextBox.ShapeId <= 0)
                        comment.TextBox.ShapeId = id;

                    id = Math.Max(id, comment.TextBox.ShapeId);
                    comment.TextBox.ShapeId = comment._spidCntr = id;
                    id++;

                    // Comments go first so that shape index i matches comment i in the text-box
                    // check further down.
                    shapes.Add(comment.TextBox);
                }
            }

            // Sheet shapes follow the comments and take ids from the Id == -1 rule below.
            for (int i = 0; i < sheet.Shapes.Count; i++)
                shapes.Add(sheet.Shapes[i]);

            if (sheet.IsAutoFilterSpMem)
            {
                int sheetDataLength = 0;
                var opmListToSerialize = new List<object>();

                var pictureIdxDic = new Dictionary<DrawingRecord, List<int>>();

                // header and footer pictures
                XLPrintSettings printSettings = sheet.PrintSettings;
                if (printSettings != null)
                {
                    // Only picture shapes that have an Image are serialized. Their order is header
                    // left, center, right, then footer left, center, right.
                    if (printSettings.HeaderPictureLeft is XLPictureShape &&
                        ((XLPictureShape)(printSettings.HeaderPictureLeft)).Image != null)
                        opmListToSerialize.Add((XLPictureShape)printSettings.HeaderPictureLeft);
                    if (printSettings.HeaderPictureCenter is XLPictureShape &&
                        ((XLPictureShape)(printSettings.HeaderPictureCenter)).Image != null)
                        opmListToSerialize.Add((XLPictureShape)(printSettings.HeaderPictureCenter));
                    if (printSettings.HeaderPictureRight is XLPictureShape &&
                        ((XLPictureShape)(printSettings.HeaderPictureRight)).Image != null)
                        opmListToSerialize.Add((XLPictureShape)(printSettings.HeaderPictureRight));

                    if (printSettings.FooterPictureLeft is XLPictureShape &&
                        ((XLPictureShape)(printSettings.FooterPictureLeft)).Image != null)
                        opmListToSerialize.Add((XLPictureShape)(printSettings.FooterPictureLeft));
                    if (printSettings.FooterPictureCenter is XLPictureShape &&
                        ((XLPictureShape)(printSettings.FooterPictureCenter)).Image != null)
                        opmListToSerialize.Add((XLPictureShape)(printSettings.FooterPictureCenter));
                    if (printSettings.FooterPictureRight is XLPictureShape &&
                        ((XLPictureShape)(printSettings.FooterPictureRight)).Image != null)
                        opmListToSerialize.Add((XLPictureShape)(printSettings.FooterPictureRight));
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter bw = new BinaryWriter(ms))
                    {
                        // These 14 bytes count toward sheetDataLength, because ms.Length includes
                        // them.
                        bw.Write((ushort)0x0866); //block header
                        bw.Write(0);
                        bw.Write(0);
                        bw.Write((ushort)0x0);
                        bw.Write((ushort)0x0001);
                        var picturesIdxList = new List<int>();
                        for (int i = 0; i < opmListToSerialize.Count; i++)
                        {
                            // Each header picture gets the id after the comment ids. Only the
                            // first one (i == 0) also writes the drawing and group headers.
                            _currentShape = (XLShape)opmListToSerialize[i];
                            _currentShape.ShapeId = id + i;
                            WriteMsoSpContainer(bw, picturesIdxList, i == 0, true);
                        }

                        // Accumulated before insertion so UpdateStreamPositions can compute
                        // lengths that run to the end of this picture data.
                        sheetDataLength += (int)ms.Length;
                        _records.InsertSplitRecords(BiffFormat.HeaderFooterPicture, ms.ToArray(), null);
                        // Maps the record just inserted to the placeholder positions collected
                        // while writing it.
                        pictureIdxDic.Add(_records.Current, picturesIdxList);
                    }
                }

                // Patches the placeholders recorded for the header picture data.
                UpdateStreamPositions(pictureIdxDic, sheetDataLength);
            }
            if (shapes.Count > 0)
            {
                int sheetDataLength = 0;
                Dictionary<DrawingRecord, List<int>> idxDic = new Dictionary<DrawingRecord, List<int>>();
                List<XLComment> commentsWithRtraToSerialize = new List<XLComment>();

                for (int i = 0; i < shapes.Count; i++)
                {
                    _currentShape = shapes[i];
                    // An Id of -1 marks a shape that needs a new number; it gets one past both
                    // _lastUsedId and the last comment id. Example: with _lastUsedId 3 and id 7,
                    // the new ShapeId is 7.
                    if (_currentShape.Id == -1)
                    {
                        _lastUsedId = Math.Max(_lastUsedId, id - 1) + 1;
                        _currentShape.ShapeId = _lastUsedId;
                    }

                    //write msoSpContainer 
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (BinaryWriter bw = new BinaryWriter(ms))
                        {
                            List<int> idxListOfSpContainer = new List<int>();
                            // The first shape (i == 0) also carries the drawing and group
                            // container headers. Positions of the length placeholders in this
                            // buffer are collected in idxListOfSpContainer.
                            WriteMsoSpContainer(bw, idxListOfSpContainer, i == 0, false);

                            // Totals every MsoDrawing byte of the sheet in write order, so later
                            // patching knows how much data follows each record.
                            sheetDataLength += (int)ms.Length;
                            // The MsoDrawing record is tied to the shape's _DrawingId, and Current
                            // then refers to it for the dictionary entry below.
                            _records.InsertSplitRecords(BiffFormat.MsoDrawing, ms.ToArray(), _currentShape._DrawingId);

                            idxDic.Add(_records.Current, idxListOfSpContainer);
                        }
                    }

                    // write obj record
                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (BinaryWriter bw = new BinaryWriter(ms))
                        {
                            // Each shape's Obj record directly follows its MsoDrawing record.
                            WriteObjectRecord(bw);
                            _records.InsertSplitRecords(BiffFormat.Obj, ms.ToArray(), _currentShape._DrawingId);
                        }
                    }

                    // client text box and comment text
                    if (_currentShape.HasTextBox)
                    {
                        using (MemoryStream ms2 = new MemoryStream())
                        {
                            using (BinaryWriter bw2 = new BinaryWriter(ms2))
                            {
                                // An 8-byte client-textbox record header (type 0xF00D, zero
                                // length) is written as its own MsoDrawing record. It counts
                                // toward sheetDataLength but has no placeholders. The -2
                                // placeholder of the preceding container makes room for these 8
                                // bytes.
                                bw2.Write((ushort)0);
                                bw2.Write((ushort)0xF00D);
                                bw2.Write(0);
                                sheetDataLength += (int)ms2.Length;
                                _records.InsertSplitRecords(BiffFormat.MsoDrawing, ms2.ToArray(), _currentShape._DrawingId);
                            }
                        }

                        // need serialize comment txo and Note
                        if (i < sheet.Comments.Count)
                        {
                            XLComment comment = sheet.Comments[i];
                            commentsWithRtraToSerialize.Add(comment);
                            WriteTxoRecord(comment);
                        }

                    }
                }

                // serialize the note records of the comments
                foreach (XLComment item in commentsWithRtraToSerialize)
                {
                    using (MemoryStream msrtraDataOrigin = new MemoryStream())
                    {
                        // The RecordWriter writes a complete record into the memory stream. Its
                        // first 4 bytes are then dropped, and only the rest goes in as Note data.
                        RecordWriter picwriter = new RecordWriter(msrtraDataOrigin, -1L);
                        item.WriteTextRuns(picwriter);
                        byte[] rtraDataOrigin = msrtraDataOrigin.ToArray();
                        byte[] rtrDataResult = new byte[rtraDataOrigin.Length - 4];

                        // remove the first 4 bytes
                        System.Array.Copy(rtraDataOrigin, 4,
                            rtrDataResult, 0, rtrDataResult.Length);
                        _records.InsertSplitRecords(BiffFormat.Note, rtrDataResult, null);
                    }
                }

                // Legacy drawing bytes are added to the base, so lengths that extend past the new
                // records cover the kept data too.
                UpdateStreamPositions(idxDic, sheetDataLength + legacyDrawingSheetDataLength);
            }
        }
    }

    // writes the TXO and continue records for XLComment
    private void WriteTxoRecord(XLComment comment)
    {
        // Emits three records tied to the text box's drawing record: the TXO header, a Continue
        // record with the text, and a Continue record with the formatting runs.
        var textBox = comment.TextBox;
        DrawingRecord drawingRecord = textBox._DrawingId;
        C1XLBook book = Book;
        RichTextParser writer = new RichTextParser(book);
        string baseString = textBox.Text;
        // Text that starts with an RTF header is parsed into runs. Anything else is taken as plain
        // text. Either way, TextString and RunsByTextStartIndex (run start index to font index)
        // are filled.
        if (baseString.StartsWith("{\\rtf1")) //it means a formated run, we need to save it
        {
            writer.RtfString = baseString;
        }
        else
        {
            writer.TextString = baseString;
        }

        // Ensures at least one run, starting at 0 with font 0, so the runs block is never empty.
        if (writer.RunsByTextStartIndex.Count == 0)
        {
            writer.RunsByTextStartIndex.Add(0, 0);
        }

        // Horizontal alignment is shifted into bit 1 and up, vertical alignment into bit 4 and up,
        // and locking sets 0x200. Example: alignment values 2 and 1 with Locked gives 0x04 | 0x10
        // | 0x200 = 0x214.
        int flags = 0;
        flags |= ((short)(comment.TextBox.HorizAlign)) << 1;
        flags |= ((short)(comment.TextBox.VertAlign)) << 4;
        flags |= comment.TextBox.Locked ? 0x200 : 0x00;

        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                bw.Write((ushort)flags);
                bw.Write((ushort)(short)comment.TextBox.Orientation);
                bw.Write((ushort)0);
                bw.Write((ushort)0);
                bw.Write((ushort)0);
                // Text length in characters.
                bw.Write((ushort)writer.TextString.Length);
                // Byte size of the runs block: 8 bytes per run plus one closing entry. Example: 2
                // runs give 24.
                bw.Write((ushort)((writer.RunsByTextStartIndex.Count + 1) * 8));
                bw.Write((int)0);

                _records.InsertSplitRecords(BiffFormat.Txo, ms.ToArray(), drawingRecord);
            }
        }
        // output the comment text
        using (MemoryStream ms = new MemoryStream())
        {
            // Writes the text through a Continue record. The first 6 bytes of the result are
            // dropped, and the remainder is inserted as Continue data.
            RecordWriter wr =
                new RecordWriter(ms, -1L);

            // write out a continuation record for this
            wr.BeginRecord(BiffFormat.Continue);
            wr.WriteString(book, writer.TextString);
            wr.EndRecord();

            byte[] argRawData = ms.ToArray();
            byte[] newargRawData = new byte[argRawData.Length - 6];

            // remove the first 6 bytes
            System.Array.Copy(argRawData, 6,
                newargRawData, 0, newargRawData.Length);

            _records.InsertSplitRecords(BiffFormat.Continue, newargRawData, drawingRecord);
        }

        using (MemoryStream rtrmsautoFlushMemortStream = new MemoryStream())
        {
            using (BinaryWriter bw3 = new BinaryWriter(rtrmsautoFlushMemortStream))
            {

                // Each run entry is 8 bytes: start index, font index and 4 zero bytes. If the
                // first key is not 0, an extra all-zero entry comes first so the runs start at
                // index 0.
                foreach (var item in writer.RunsByTextStartIndex.Keys)
                {
                    if (rtrmsautoFlushMemortStream.Length == 0 && item != 0)
                    {
                        bw3.Write(0u);
                        bw3.Write(0u);
                    }
                    bw3.Write((ushort)item);
                    //the font settings
                    bw3.Write((ushort)writer.RunsByTextStartIndex[item]);
                    bw3.Write((int)0);
                }

                // Closing entry: the text length with font value 32767.
                bw3.Write((ushort)writer.TextString.Length);
                bw3.Write((ushort)32767);
                bw3.Write((int)0);
                _records.InsertSplitRecords(BiffFormat.Continue, rtrmsautoFlushMemortStream.ToArray(), drawingRecord);
            }
        }
    }

    // fixes up the length placeholders in the written records
    private void UpdateStreamPositions(Dictionary<DrawingRecord, List<int>> idxDic, int sheetDataLength)
    {
        // Patches int placeholders in place inside each record's Data, at the offsets listed for
        // that record. After each record, sheetDataLength drops by the record's size, so it always
        // holds the bytes from the current record's start to the end of the sheet drawing data.
        // This matches only when records are enumerated in the order they were written.
        foreach (DrawingRecord record in idxDic.Keys)
        {
            List<int> ls = idxDic[record];
            using (MemoryStream ms = new MemoryStream(record.Data))
            {
                using (BinaryReader br = new BinaryReader(ms))
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    foreach (int i in ls)
                    {
                        br.BaseStream.Position = i;
                        // The stored value selects the formula: -1 or -2 mark a length inside this
                        // record, and any other value is an extra amount added to a length that
                        // runs past this record.
                        int pt = br.ReadInt32();
                        bw.BaseStream.Position = i;
                        // look for internal fixups first.
                        if (pt == -1)
                        {
                            // Length from after the 4-byte field to the end of this record.
                            // Example: a field at offset 10 in a 100-byte record gets 86.
                            bw.Write((int)ms.Length - i - 4);
                        }
                        else if (pt == -2)
                        {
                            // Same as the -1 case plus 8, which covers the 8-byte client-textbox
                            // record written right after this one. For the same field at offset 10
                            // in a 100-byte record the result is 94.
                            bw.Write((int)ms.Length - i + 4);
                        }
                        else
                        {
                            // Length that reaches through the following records of the sheet.
                            // Example: with 300 bytes remaining and a 0 placeholder at offset 4,
                            // the result is 292. The next record then sees 300 minus this record's
                            // size.
                            bw.Write(sheetDataLength - i - 4 + pt);
                        }
                    }
                    sheetDataLength -= (int)ms.Length;
                }
            }
        }
    }

    // writes the OBJ record of the current shape
    internal void WriteObjectRecord(BinaryWriter bw)
    {
        // ftCmo subrecord of 18 bytes: object type, id, flags, then 12 more bytes.
        bw.Write((ushort)0x15); // ftCmo
        bw.Write((ushort)18);
        // Rectangles, rounded rectangles and text boxes get 0x19 when anchored as a comment and
        // 0x06 otherwise. Picture frames get 0x08, and every other type gets 0x1E.
        switch (_currentShape.Type)
        {
            case ShapeType.Rectangle:
            case ShapeType.RoundRectangle:
            case ShapeType.TextBox:
                if (_currentShape.AnchorType == AnchorType.Comment)
                    bw.Write((ushort)0x19);
                else
                    bw.Write((ushort)0x06);
                break;
            case ShapeType.PictureFrame:
                bw.Write((ushort)0x08);
                break;
            default:
                bw.Write((ushort)0x1E);
                break;
        }
        bw.Write((ushort)_currentShape.Id);
        bw.Write((ushort)(short)_currentShape.ObjectFlags);
        // The 64-bit reserved value is written high 32 bits first, then low 32 bits, followed by 4
        // zero bytes.
        long reserved = _currentShape.ObjectReserved;
        bw.Write((int)(reserved >> 32));
        bw.Write((int)(reserved & 0xFFFFFFFFL));
        bw.Write(0);

        if (_currentShape is XLPictureShape)
        {
            bw.Write((ushort)0x07); // ftCf
            bw.Write((ushort)2);
            bw.Write((ushort)0xFFFF);
            // Looks the image up in Book.Images, the list WriteDggContainer last assigned. The
            // flag written below is 1 only for the image at index 0. A missing image (-1) or any
            // other index gives 0.
            int imageIndex = Book.Images.IndexOf(((XLPictureShape)_currentShape).Image);
            bw.Write((ushort)0x08); // ftPioGrbit
            bw.Write((ushort)2);
            bw.Write((ushort)(imageIndex == 0 ? 1 : 0));
        }
        else if (_currentShape is XLCommentShape)
        {
            // Comment shapes get an ftNts subrecord of fixed constant values.
            bw.Write((ushort)0x0D); // ftNts
            bw.Write((ushort)22);
            bw.Write(3994718396u);
            bw.Write(1143117574);
            bw.Write(1399022503);
            bw.Write(2401036528u);
            bw.Write((ushort)0);
            bw.Write(16);
        }
        else if (_currentShape is XLOpaqueShape)
        {
            // Opaque shapes replay their stored subrecords as they are: key, data length, then
            // data.
            Dictionary<PropertyId, byte[]> subRecords = ((XLOpaqueShape)_currentShape).ObjectSubRecords;
            foreach (PropertyId key in subRecords.Keys)
            {
                byte[] data = subRecords[key];
                bw.Write((ushort)(short)key);
                bw.Write((ushort)data.Length);
                bw.Write(data);
            }
        }
        // A zero int ends the subrecord list.
        bw.Write(0); // ftEnd
    }

    // msofbtDggContainer
    private void WriteDggContainer(BinaryWriter bw, bool isSearchBox)
    {
        // In search-box mode, shapeCount starts at 1 and only header/footer pictures are counted
        // per sheet. Otherwise shapes, comments and legacy shapes are counted, and each adds one
        // to shapeCount.
        int shapeCount = isSearchBox ? 1 : 0;
        int drawingCount = 0;
        List<int> collectPt = new List<int>();
        Dictionary<int, int> shapesPerDrawing = new Dictionary<int, int>();
        Dictionary<Image, int> imageRefs = new Dictionary<Image, int>();
        List<Image> newImages = new List<Image>();

        // count shapes and collect pictures of all sheets
        foreach (XLSheet sheet in Book.Sheets)
        {
            // The slot index moves on only after a sheet that has shapes, so sheets without shapes
            // reuse the slot and drawing numbers stay dense. Example: sheets with 2, 0 and 3
            // shapes give slots {0: 2, 1: 3} and drawingCount 2.
            shapesPerDrawing[drawingCount] = 0;
            if (!isSearchBox)
            {
                foreach (XLShape shape in sheet.Shapes)
                {
                    _lastUsedId = Math.Max(shape.Id, _lastUsedId);
                    XLPictureShape picture = shape as XLPictureShape;
                    if (picture != null && picture.Image != null)
                    {
                        // Counts references per Image object. newImages keeps first-seen order,
                        // and that order is both the blip store order and the list assigned to the
                        // book at the end.
                        if (imageRefs.ContainsKey(picture.Image))
                        {
                            imageRefs[picture.Image] = imageRefs[picture.Image] + 1;
                        }
                        else
                        {
                            newImages.Add(picture.Image);
                            imageRefs.Add(picture.Image, 1);
                        }
                    }
                    shapesPerDrawing[drawingCount] = shapesPerDrawing[drawingCount] + 1;
                    shapeCount++;
                }
                foreach (XLComment comment in sheet.Comments)
                {
                    _lastUsedId = Math.Max(comment.TextBox.Id, _lastUsedId);
                    shapesPerDrawing[drawingCount] = shapesPerDrawing[drawingCount] + 1;
                    shapeCount++;
                }
                if (sheet.LegacyDrawings != null)
                {
                    foreach (DrawingRecord rr in sheet.LegacyDrawings)
                    {
                        if (rr.RecordType == BiffFormat.MsoDrawing)
                        {
                            foreach (XLShape shape in rr.Shapes)
                            {
                                _lastUsedId = Math.Max(shape.Id, _lastUsedId);
                                shapesPerDrawing[drawingCount] = shapesPerDrawing[drawingCount] + 1;
                                shapeCount++;
                            }
                        }
                    }
                }
            }
            else
            {
                XLPrintSettings printSettings = sheet.PrintSettings;
                if (printSettings != null)
                {
                    object[] headerFooterPictures =
                    {
                        printSettings.HeaderPictureLeft, printSettings.HeaderPictureCenter, printSettings.HeaderPictureRight,
                        printSettings.FooterPictureLeft, printSettings.FooterPictureCenter, printSettings.FooterPictureRight
                    };
                    List<Image> headerImages = new List<Image>();
                    foreach (object item in headerFooterPictures)
                    {
                        XLPictureShape picture = item as XLPictureShape;
                        if (picture != null && picture.Image != null)
                        {
                            headerImages.Add(picture.Image);
                            // Raises _lastUsedId to at least the picture id and the number of
                            // header images seen so far on this sheet.
                            _lastUsedId = Math.Max(Math.Max(picture.Id, headerImages.Count), _lastUsedId);
                        }
                    }
                    foreach (Image image in headerImages)
                    {
                        if (imageRefs.ContainsKey(image))
                        {
                            imageRefs[image] = imageRefs[image] + 1;
                        }
                        else
                        {
                            newImages.Add(image);
                            imageRefs.Add(image, 1);
                        }
                        shapesPerDrawing[drawingCount] = shapesPerDrawing[drawingCount] + 1;
                    }
                }
            }
            if (shapesPerDrawing[drawingCount] > 0)
                drawingCount++;
        }

        // Drawing-group container header, whose length placeholder position is recorded for the
        // final patch loop.
        bw.Write((ushort)0x000F);
        bw.Write((ushort)0xF000);
        collectPt.Add((int)bw.BaseStream.Position);
        // A non-negative placeholder pt is patched to total - item - 54 + pt. With 0x32 (50) this
        // is total - item - 4, the bytes after the field to the end of the stream. Example: 500
        // bytes in total with the field at 4 gives 492.
        bw.Write(0x32); //  block system size
        bw.Write((ushort)0x00);
        bw.Write((ushort)0xF006);

        // OfficeArtFDGGBlock
        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter bw2 = new BinaryWriter(ms))
            {
                // spidMax is the larger of the highest id and the shape count, cidcl is drawings +
                // 1, and cspSaved counts one extra group shape per drawing. Example: drawings with
                // 2 and 3 shapes give cidcl 3, cspSaved 7, cdgSaved 2, and id pairs (1, 3) and (2,
                // 4).
                bw2.Write(Math.Max(_lastUsedId, shapeCount)); // spidMax
                bw2.Write(1 + drawingCount); // cidcl
                bw2.Write(shapeCount + drawingCount); // cspSaved
                bw2.Write(drawingCount); // cdgSaved
                for (int i = 0; i < drawingCount; i++)
                {
                    // dgid
                    bw2.Write(i + 1);
                    // cspidCur
                    bw2.Write(1 + shapesPerDrawing[i]);
                }
                // The block length is known only after the memory stream is filled, so the block
                // is built separately and then copied.
                bw.Write((int)ms.Length);
                bw.Write(ms.ToArray());
            }
        }

        // write out blip store
        if (newImages.Count > 0)
        {
            // Blip store header: the instance is the image count and the version is 15. The
            // placeholder of 0 or 26 lets the final loop end the store before the records that
            // follow it.
            bw.Write((ushort)((newImages.Count << 4) | 15));
            bw.Write((ushort)0xF001);
            collectPt.Add((int)bw.BaseStream.Position);
            // Patched to total - item - 54 + pt. In normal mode, the 26-byte default properties
            // record and the 24-byte split menu colors record follow the store, so pt = 0 excludes
            // those 50 bytes. In search-box mode only the 24 colour bytes follow, so pt = 26 gives
            // total - item - 28.
            bw.Write(isSearchBox ? 26 : 0);

            foreach (Image img in newImages)
            {
                int blippt = (int)bw.BaseStream.Position;
                // The format is chosen by mapping RawFormat to a type code and back, so formats
                // other than Jpeg and the metafiles map through code 6.
                ImageFormat imgFormat = ShapeLoader.ImageFormatFromCode(GetImageTypeCode(img.RawFormat));
                byte[] imgData = OpenXmlWriter.ImageToBytes(img, imgFormat);
                int blipSize = imgData.Length;
                int blipStoreSize = imgData.Length;
                // Metafile blips carry a 50-byte header instead of 17, so blipSize grows by 33 to
                // keep the patched sizes right.
                if (imgFormat == ImageFormat.Emf || imgFormat == ImageFormat.Wmf)
                {
                    using (MemoryStream mscompressData = new MemoryStream())
                    {
                        using (C1ZStreamWriter zstreamwriter = new C1ZStreamWriter(mscompressData))
                        {
                            blipSize = imgData.Length + 33; // shpsbBlipHeaderSize
                        }
                    }
                }
                // FBSE record header: the instance is the type code and the version is 2.
                bw.Write((ushort)((GetImageTypeCode(imgFormat) << 4) | 2));
                bw.Write((ushort)0xF007);
                collectPt.Add((int)bw.BaseStream.Position);
                // A negative placeholder records the blip start. The patch gives blipSize + blippt
                // - item + 65, and with item = blippt + 4 this is blipSize + 61. That is 36 bytes
                // of FBSE fields, 8 of blip header and 17 + data. Example: a 1000-byte PNG gives
                // 1061.
                bw.Write(-blipSize - blippt); // here is length
                bw.Write(GetImageTypeCode(imgFormat));
                bw.Write(GetImageTypeCode(imgFormat));
                // A new random GUID is written both here and as the blip's rgbUid, so the two
                // always match.
                Guid imgGuid = Guid.NewGuid();
                bw.Write(imgGuid.ToByteArray());
                bw.Write((ushort)0x00FF);
                collectPt.Add((int)bw.BaseStream.Position);
                // This field sits at blippt + 28, so the patch gives blipSize + 25, the size of
                // the blip record alone. For the 1000-byte PNG that is 1025 (8 + 17 + 1000).
                bw.Write(-blipSize - blippt + 12);

                // The reference count comes from imageRefs. The flag byte gets 0x02 for
                // non-metafiles and 0x04 when the image is shared.
                bw.Write(imageRefs[img]); // cRef
                bw.Write((int)0);
                bw.Write((byte)0);
                bw.Write((byte)0);

                byte fBlipFlags = 0x00;
                if (imgFormat != ImageFormat.Emf && imgFormat != ImageFormat.Wmf)
                {
                    fBlipFlags |= 0x02;
                }
                if (imageRefs[img] > 1)
                {
                    fBlipFlags |= 0x04;
                }

                bw.Write(fBlipFlags);
                bw.Write((byte)0x0); //unused1

                // OfficeArtBlip
                bw.Write(GetPictureTypeFlags(GetImageTypeCode(imgFormat)));
                bw.Write((ushort)(0xF018 | GetImageTypeCode(imgFormat)));

                if (imgFormat == ImageFormat.Emf || imgFormat == ImageFormat.Wmf)
                {
                    // Metafile blip header of 50 bytes: uid, size, bounds, point size, saved size,
                    // then two one-byte fields. The bounds and size are constants, not values from
                    // the image.
                    bw.Write(imgData.Length + 50);// size of remaining data
                    bw.Write(imgGuid.ToByteArray());//rgbuid
                    bw.Write(blipStoreSize);
                    bw.Write((int)0);
                    bw.Write((int)0);
                    bw.Write(240);
                    bw.Write(180);
                    bw.Write(2784240);
                    bw.Write(2109240);
                    bw.Write(imgData.Length);
                    if (blipStoreSize == imgData.Length)
                        bw.Write((byte)0xFE);
                    else
                        bw.Write((byte)0x00);

                    bw.Write((byte)0xFE);
                }
                else
                {

                    // 17 remaining bytes before the data: the 16-byte uid plus one tag byte.
                    bw.Write(imgData.Length + 17);//size of remaining data
                    bw.Write(imgGuid.ToByteArray());//rgbuid
                    bw.Write((byte)0xFF);
                }
                bw.Write(imgData);
            }
        }

        // The default drawing properties record (8 + 18 bytes) is written only in normal mode.
        if (!isSearchBox)
        {
            // default drawing properties
            bw.Write((ushort)0x0033);
            bw.Write((ushort)0xF00B);
            bw.Write(18);
            bw.Write((ushort)0x00BF);
            bw.Write(0x00080008);
            bw.Write((ushort)0x0181);
            bw.Write(0x08000041);
            bw.Write((ushort)0x01C0);
            bw.Write(0x08000040);
        }

        // split menu colors
        bw.Write((ushort)0x0040);
        bw.Write((ushort)0xF11E);
        bw.Write(16);
        if (isSearchBox)
        {
            bw.Write(0xFFFF);
            bw.Write(0);
            bw.Write(0x808080);
        }
        else
        {
            bw.Write(0x0800000D);
            bw.Write(0x0800000C);
            bw.Write(0x08000017);
        }
        bw.Write(0x100000F7);

        // The assigned list has the same order as the blip store. WriteObjectRecord and
        // WriteMsoSpContainer read these lists later.
        if (isSearchBox)
            Book.BackgroundImages = newImages;
        else
            Book.Images = newImages;

        //data filled
        int dggptfinl = (int)(bw.BaseStream.Length);

        //update offset like len of each blip.
        foreach (int item in collectPt)
        {
            // Final patch: negative placeholders become blip sizes and non-negative ones become
            // lengths to the end of the stream, as worked out at each placeholder above.
            var reader = new BinaryReader(bw.BaseStream);
            reader.BaseStream.Position = item;
            var pt = reader.ReadInt32();
            bw.BaseStream.Position = item;
            bw.Write(pt < 0 ? (-pt - item) + 65 : dggptfinl - item - 54 + pt);
        }
    }
    #endregion

    // writes MsoSpContainer for the current shape 
    private void WriteMsoSpContainer(BinaryWriter bw, List<int> listForPt, bool firstCollect, bool isHeaderPicture)
    {
        // The owner must be a sheet, because thisSheet is dereferenced without a check.
        var thisSheet = _owner as XLSheet;
        // Number of shapes for the drawing header: the header-picture count in header mode,
        // otherwise shapes plus comments, plus any legacy shapes below.
        int dataLength = isHeaderPicture ? (thisSheet.MsoSpContainerRecordCount) : (thisSheet.Shapes.Count + thisSheet.Comments.Count);
        int bookSheetCount = Book.Sheets.Count;

        if (thisSheet.LegacyDrawings != null)
        {
            foreach (DrawingRecord rr in thisSheet.LegacyDrawings)
            {
                if (rr.RecordType == BiffFormat.MsoDrawing)
                    dataLength += rr.Shapes.Count;
            }
        }

        // Fixed value written as the drawing's spidCur. Example: 3 sheets give 1027.
        int shapeIdxForDrawingGroup = 1024 + bookSheetCount;
        int pictureDataLength = 0;// complex property data
        byte[] hyperlinkData = null;
        SortedList opm = new SortedList();
        if (_currentShape != null)
        {
            if (isHeaderPicture)
            {
                // Book.Images is temporarily swapped for the background images while
                // CreateProperties runs, then restored. If property 0x7F is not set, it is added
                // with a fixed value.
                List<Image> imagescollecton = Book.Images;
                Book.Images = Book.BackgroundImages;

                _currentShape.CreateProperties(opm);
                Book.Images = imagescollecton;
                if (!opm.ContainsKey((ushort)0x7F))
                {
                    opm.Add((ushort)0x7F, 0x01 << 24 | 1 << 8);
                }

            }
            else
            {
                _currentShape.CreateProperties(opm);
            }

            if (_currentShape.LineWidth > 0 && !(_currentShape is XLOpaqueShape))
            {
                int lineWidth = _currentShape.LineWidth > 0 ? 0x180018 : 0x180010;
                if (opm.ContainsKey((ushort)0x1FF))
                {
                    opm[(ushort)0x1FF] = lineWidth;
                }
                else
                {
                    opm.Add((ushort)0x1FF, lineWidth);
                }
            }
            if (_currentShape is XLPictureShape)
            {
                // Each complex property (file name, macro, fill effect, hyperlink) gets a table
                // entry holding its byte length and adds to pictureDataLength. The data is
                // appended after the table in the same order. Example: the file name "a.png" takes
                // (5 + 1) * 2 = 12 bytes.
                int size = (1 + ((XLPictureShape)(_currentShape)).FileName.Length) * 2;
                opm.Add((ushort)0x105, ((XLPictureShape)(_currentShape)).FileName.Length * 2 + 2); // byte[]fileName length
                pictureDataLength += size;
            }

            if (_currentShape.MacroName != string.Empty)
            {
                int size = (1 + _currentShape.MacroName.Length) * 2;
                opm.Add((ushort)0x380, _currentShape.MacroName.Length * 2 + 2); // byte[]macroName length
                pictureDataLength += size;
            }
            if (!isHeaderPicture && _currentShape.FillEffectName != string.Empty)
            {
                int size = (1 + _currentShape.FillEffectName.Length) * 2;
                opm.Add((ushort)0x381, _currentShape.FillEffectName.Length * 2 + 2); // byte[]fillEffect length
                pictureDataLength += size;
            }
            if (_currentShape.Hyperlink != string.Empty)
            {
                hyperlinkData = HyperlinkEncoder.GetHyperlinkData(_currentShape.Hyperlink);
                pictureDataLength += hyperlinkData.Length;
                ushort hyperlinkPtr = 0x382;
                opm.Add(hyperlinkPtr, hyperlinkData.Length);

                if (!opm.ContainsKey((ushort)0x3BF))
                    opm.Add((ushort)0x3BF, 1 << 19 | 1 << 3); // fFillUseRect fNoFillHitTest
            }
        }

        // The first container also opens the drawing (0xF002) and the group container (0xF003).
        // Their zero placeholders are later patched to lengths reaching the end of the sheet
        // drawing data.
        if (firstCollect)
        {
            bw.Write((ushort)0x000F);
            bw.Write((ushort)0xF002);

            listForPt.Add((int)bw.BaseStream.Position);
            bw.Write(0);
            bw.Write((ushort)0x10);
            bw.Write((ushort)0xF008);

            bw.Write(8);
            // The FDG shape count includes the group shape, hence the 1 +.
            bw.Write(1 + dataLength);
            bw.Write(shapeIdxForDrawingGroup);

            bw.Write((ushort)0x000F);
            bw.Write((ushort)0xF003);
            listForPt.Add((int)bw.BaseStream.Position);
            bw.Write(0); // for returnning data length
        }


        bw.Write((ushort)0x000F);
        bw.Write((ushort)0xF004); // msofbtSpContainer
        // The first container belongs to the group shape and has a fixed 40 bytes: 24 of FSPGR and
        // 16 of FSP. Without the prefix the field is at position 36, and 36 + 4 gives 40. With the
        // 14-byte header-picture prefix it is at 50, and 50 - 10 gives 40.
        if (firstCollect)
        {
            if (isHeaderPicture)
                bw.Write((int)bw.BaseStream.Position - 10);
            else
                bw.Write((int)bw.BaseStream.Position + 4);
        }
        else if (isHeaderPicture)
        {
            // An exact header-picture container size: 16 of FSP, 8 of OPT header, 6 per property,
            // the complex data, and 16 of anchor.
            bw.Write(40 + pictureDataLength + opm.Count * 6);
        }
        else
        {
            // The -2 placeholder is used for text boxes so the patched length also covers the
            // separate client-textbox record.
            listForPt.Add((int)bw.BaseStream.Position);
            bw.Write((_currentShape != null && _currentShape.HasTextBox) ? -2 : -1);
        }

        if (firstCollect)
        {
            // The group shape records use fixed values: a zeroed FSPGR and an FSP with its own
            // constants.
            bw.Write((ushort)0x0001);
            bw.Write((ushort)0xF009);
            bw.Write(16);

            for (int i = 0; i < 16; i++)
            {
                bw.Write((byte)0x0);
            }

            bw.Write((ushort)0x0002);
            bw.Write((ushort)0xF00A);
            bw.Write(8);
            bw.Write((ushort)0x400);
            bw.Write(0x05 << 16);
            bw.Write((ushort)0);

            // The shape's own container is opened inside the first record, after the group shape.
            if (_currentShape != null)
            {
                bw.Write((ushort)0x000F);
                bw.Write((ushort)0xF004);

                if (isHeaderPicture)
                {
                    bw.Write(40 + pictureDataLength + opm.Count * 6);
                }
                else
                {
                    listForPt.Add((int)bw.BaseStream.Position);
                    bw.Write(_currentShape.HasTextBox ? -2 : -1);
                }
            }
        }

        // Without a current shape only the headers are written.
        if (_currentShape == null) return;

        //msofbtSP
        bw.Write((ushort)((ushort)_currentShape.Type << 4 | 0x2));
        bw.Write((ushort)0xF00A);
        bw.Write(8);


        bw.Write((ushort)(0x400 | _currentShape.Id));
        bw.Write((0x0A << 24));

        bw.Write((ushort)0);

        //msofbtOPT
        using (MemoryStream ms = new MemoryStream())
        {
            using (BinaryWriter bwopm = new BinaryWriter(ms))
            {
                // Blip and complex property ids are written with extra high bits set. Every value
                // is written as an int.
                foreach (ushort key in opm.Keys)
                {
                    if (key == 0x104)
                        bwopm.Write((ushort)(key | 0x4000));
                    else if (key == 0x105 || key == 0x380 || key == 0x381 || key == 0x382)
                        bwopm.Write((ushort)(key | 0x8000 | 0x4000));
                    else
                        bwopm.Write(key);
                    bwopm.Write((int)opm[key]);
                }
                if (_currentShape is XLPictureShape)
                {
                    bwopm.Write(Encoding.Unicode.GetBytes(((XLPictureShape)(_currentShape)).FileName));
                    bwopm.Write((ushort)0x0);
                }
                if (_currentShape.MacroName != string.Empty)
                {
                    bwopm.Write(Encoding.Unicode.GetBytes(_currentShape.MacroName));
                    bwopm.Write((ushort)0x0);
                }
                if (!isHeaderPicture && _currentShape.FillEffectName != string.Empty)
                {
                    bwopm.Write(Encoding.Unicode.GetBytes(_currentShape.FillEffectName));
                    bwopm.Write((ushort)0x0);
                }
                if (hyperlinkData != null && hyperlinkData.Length != 0)
                    bwopm.Write(hyperlinkData);

                int cbUDefPropSimpleAlt = (int)ms.Length;
                // The OPT instance is the number of properties: the table size without the complex
                // data, divided by 6. Example: 4 properties plus a 12-byte file name make 36
                // bytes, giving instance 4.
                bw.Write((ushort)((cbUDefPropSimpleAlt - pictureDataLength) / 0x6 << 4 | 3)); // lenght /6 
                bw.Write((ushort)0xF00B);
                bw.Write(cbUDefPropSimpleAlt);
                bw.Write(ms.ToArray());
            }

        }
        bw.Write((ushort)0x00);
        bw.Write((ushort)0xF010);

        if (isHeaderPicture)
        {
            // Header pictures get an 8-byte anchor holding the width and height converted from
            // twips to pixels.
            RectangleF rc = _currentShape.Rectangle;
            bw.Write(8);
            bw.Write(C1XLBook.TwipsToPixels(rc.Width));
            bw.Write(C1XLBook.TwipsToPixels(rc.Height));
        }
        else
        {
            // Without a book, both limits are 0x7FFF.
            int maxRow = (thisSheet.Book != null ? thisSheet.Book.MaxRowCount - 1 : 0x7FFF);
            int maxCol = (thisSheet.Book != null ? thisSheet.Book.MaxColumnCount - 1 : 0x7FFF);

            // Adds the ColumnWidths and RowHeights values to the shape's offsets. GetColIndex and
            // GetRowIndex turn the sums back into a cell index plus a remainder, which is
            // converted into an in-cell offset.
            int columnOffset = thisSheet.ColumnWidths(_currentShape.Column);
            int rowOffset = thisSheet.RowHeights(_currentShape.Row);

            int twipsRight = (int)(_currentShape.EndOffset.X + columnOffset);
            int twipsBottom = (int)(_currentShape.EndOffset.Y + rowOffset);

            //top left
            ushort Col1 = (ushort)Math.Min(thisSheet.GetColIndex(0, (int)(_currentShape.StartOffset.X + columnOffset), out columnOffset), maxCol);
            ushort Row1 = (ushort)Math.Min(thisSheet.GetRowIndex(0, (int)(_currentShape.StartOffset.Y + rowOffset), out rowOffset), maxRow);
            ushort DragX1 = thisSheet.GetColumnOffset(Col1, columnOffset);
            ushort DragY1 = thisSheet.GetRowOffset(Row1, rowOffset);

            //bottom right
            twipsRight = twipsRight - thisSheet.ColumnWidths(Col1);
            twipsBottom = twipsBottom - thisSheet.RowHeights(Row1);

            ushort Col2 = (ushort)Math.Min(thisSheet.GetColIndex(Col1, twipsRight, out columnOffset), maxCol);
            ushort Row2 = (ushort)Math.Min(thisSheet.GetRowIndex(Row1, twipsBottom, out rowOffset), maxRow);
            ushort DragX2 = thisSheet.GetColumnOffset(Col2, columnOffset);
            ushort DragY2 = thisSheet.GetRowOffset(Row2, rowOffset);

            // 18-byte client anchor: the anchor type, then column, offset, row and offset for the
            // start cell and for the end cell.
            bw.Write(18);
            bw.Write((short)(ushort)_currentShape.AnchorType);

            bw.Write(Col1);
            bw.Write(DragX1);
            bw.Write(Row1);
            bw.Write(DragY1);

            bw.Write(Col2);
            bw.Write(DragX2);
            bw.Write(Row2);
            bw.Write(DragY2);
        }
        if (!isHeaderPicture)
        {
            // Empty client data record. Header pictures omit it, matching the fixed container size
            // written for them.
            bw.Write((ushort)0x00);// client data
            bw.Write((ushort)0xF011);
            bw.Write(0);
        }
    }

    // returns the blip record instance for an image type code
    internal static ushort GetPictureTypeFlags(byte iType)
    {
        switch (iType)
        {
            case 0x00: // unknown
                return 0x0000;

            case 0x02:
                return 0x3D40; // EMF
            case 0x03:
                return 0x2160; // WMF
            case 0x04:
                return 0x5420; // PICT
            case 0x05:
                return 0x46A0; // JPEG
            case 0x06:
                return 0x6E00; // PNG
            case 0x07:
                return 0x7A80; // DIB
        }

        // Any code not listed, such as 1, throws.
        throw new ArgumentException();
    }

    // returns the OfficeArt blip type for an image format
    internal static byte GetImageTypeCode(ImageFormat imgFormat)
    {
        // == compares ImageFormat references, so a format read back from a loaded image is matched
        // by the Guid tests below. Emf and Wmf both give 2, and any other format gives 6.
        if (imgFormat == ImageFormat.Jpeg)
            return 5;
        if (imgFormat == ImageFormat.Png)
            return 6;
        if (imgFormat == ImageFormat.Emf)
            return 2;
        if (imgFormat == ImageFormat.Wmf)
            return 2;

        if (imgFormat.Guid.Equals(ImageFormat.Emf.Guid))
            return 2;
        if (imgFormat.Guid.Equals(ImageFormat.Wmf.Guid))
            return 2;
        if (imgFormat.Guid.Equals(ImageFormat.Jpeg.Guid))
            return 5;

        else return 6;
    }


    //---------------------------------------------------------------------------------------------
    #region ** EMF/WMF serialization

    // reads a Emf/Wmf as an Emf stream.  This is required for MSO drawings as Emf is the only
    // suppored Metafile format (Wmf is not).
    internal static byte[] EncodeMetafile(Metafile a)
    {
        byte[] result;

        using (MemoryStream ms = new MemoryStream())
        using (Bitmap bmp = new Bitmap(1, 1))
        using (Graphics g = Graphics.FromImage(bmp))
        {
            // The metafile is replayed into a new EMF-only metafile recorded against a 1x1
            // bitmap's device context. The frame is Width x Height pixels, and the drawing uses
            // the header bounds unless they are empty.
            IntPtr ptr = g.GetHdc();

            Rectangle q = a.GetMetafileHeader() == null || a.GetMetafileHeader().Bounds.IsEmpty ?
                new Rectangle(0, 0, a.Width, a.Height) : a.GetMetafileHeader().Bounds;

            RectangleF r = new RectangleF(0, 0, a.Width, a.Height);
            Metafile mf = new Metafile(ms, ptr, r, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
            using (Graphics gr = Graphics.FromImage(mf))
                gr.DrawImage(a, q.X, q.Y, q.Width, q.Height);

            // The device context is released before the bytes are read.
            g.ReleaseHdc(ptr);
            ms.Flush();
            result = ms.ToArray();
        }

        return result;
    }

    // extracts raw image data (skipping headers) and return the byte array.
    internal static byte[] GetImageBytes(Image a)
    {
        // The format is chosen by mapping RawFormat to a type code and back, as WriteDggContainer
        // does.
        return EncodeImage(a, ShapeLoader.ImageFormatFromCode(GetImageTypeCode(a.RawFormat)));
    }

    // extracts raw image data (skipping headers) and return the byte array.
    internal static byte[] EncodeImage(Image a, ImageFormat b)
    {
        // Metafile formats are routed to EncodeMetafile. Other formats are saved directly.
        if ((b == ImageFormat.Emf) || (b == ImageFormat.Wmf))
            return EncodeMetafile(a as Metafile);
        byte[] result;
        using (MemoryStream ms = new MemoryStream())
        {
            try
            {
                // If saving fails, the image is copied into a new Bitmap and saved again. A second
                // failure propagates.
                a.Save(ms, b);
            }
            catch
            {
                a = new Bitmap(a);
                a.Save(ms, b);
            }
            result = ms.ToArray();

            // A BMP file starts with a 14-byte file header, and removing it leaves the
            // device-independent bitmap data.
            if (b == ImageFormat.Bmp)
            {
                byte[] def = new byte[result.Length - 14];
                System.Array.Copy(result, 14, def, 0, def.Length);
                result = def;
            }
        }
        return result;
    }
    #endregion
}
