/*
 * Builds the binary drawing, object, text and note records that describe shapes, comments and
 * pictures, and appends them to an opaque record list owned by either a workbook or a sheet.
 * Create branches on the owner's type. For a workbook it rebuilds the drawing group record from
 * every sheet's shapes and images, and adds a second prefixed group for header and footer pictures
 * when needed. For a sheet it writes one drawing record per shape, followed by its object record
 * and, for comments, text records, then NOTE records. Length fields that depend on bytes written
 * later are first written as placeholders, with their offsets collected in position lists, and are
 * patched by SetPositions or by the final loop of CreateDrawingGroup. The _shape field passes the
 * current shape into XLSheetEscher and ObjectWrite. CreateDrawingGroup fills Book._images, which
 * ObjectWrite reads for picture indices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Windows.Foundation;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// Opaque record creator
    /// </summary>
	internal class OpaqueCreator
	{
		#region fields

		/// <summary>
		/// List that receives every new record. For a workbook owner it is also scanned for an
		/// existing MSODRAWINGGROUP record to replace.
		/// </summary>
		OpaqueRecordList _opaqueTable;
		/// <summary>
		/// Either a C1XLBook or an XLSheet. Book, Sheet and Create all branch on its runtime type,
		/// and for any other type Create writes nothing.
		/// </summary>
		object _owner;
		/// <summary>
		/// Shape currently being encoded. Create sets it before each XLSheetEscher and ObjectWrite
		/// call, because those methods read it instead of taking a parameter. After Create returns
		/// it still refers to the last shape processed.
		/// </summary>
		XLShape _shape;
		/// <summary>
		/// Largest shape id seen so far. It starts at 0 and is only ever raised. Create uses it to
		/// number shapes whose id is -1, and CreateDrawingGroup writes it as the first value of the
		/// group's id block.
		/// </summary>
		int _maxShapeId;

		#endregion

		#region object model

		/// <summary>
		/// Stores the target list and owner only. Nothing is written until Create is called.
		/// </summary>
		internal OpaqueCreator(OpaqueRecordList opaqueTable, object owner)
		{
			_opaqueTable = opaqueTable;
			_owner = owner;
		}

        /// <summary>
        /// A sheet owner resolves to its book and any other owner gives null. CreateDrawingGroup,
        /// XLSheetEscher, ObjectWrite and Create(XLComment) all dereference this property.
        /// </summary>
        internal C1XLBook Book
		{
			get
			{
				if (_owner is C1XLBook)
				{
					return (C1XLBook)_owner;
				}
				if (_owner is XLSheet)
				{
					return ((XLSheet)_owner).Book;
				}
				return null;
			}
		}

		/// <summary>
		/// Null when the owner is a workbook rather than a sheet.
		/// </summary>
		internal XLSheet Sheet
		{
			get
			{
				if (_owner is XLSheet)
				{
					return (XLSheet)_owner;
				}
				return null;
			}
		}

		/// <summary>
		/// Exposes _shape, which after Create holds the last shape that was written.
		/// </summary>
		internal XLShape Shape
		{
			get
			{
				return _shape;
			}
		}

        #endregion

        #region creating

        /// <summary>
        /// With no target list nothing happens. The workbook branch produces group-level records,
        /// while the sheet branch produces per-shape records whose container lengths are patched at
        /// the end.
        /// </summary>
        internal void Create()
        {
            if (_opaqueTable == null) return;

            if (_owner is C1XLBook)
            {
                // shapesCount totals comments and shapes held in the object model, while
                // groupCount counts MSODRAWING records already present in sheet record lists.
                int shapesCount = 0, groupCount = 0;
                bool extended = false;
                foreach (XLSheet sheet in ((C1XLBook)_owner).Sheets)
                {
                    if (sheet._opaqueTable != null)
                    {
                        foreach (OpaqueRecord or in sheet._opaqueTable)
                        {
                            if (or.Code == BiffCode.MSODRAWING) groupCount++;
                        }
                    }
                    if (sheet.HasDrawingEx) extended = true;
                    shapesCount += sheet.Comments.Count;
                    shapesCount += sheet.Shapes.Count;
                }
                // If the only drawings are existing MSODRAWING records and the book already has a
                // group record, groupCount is cleared so that record is kept. For example,
                // shapesCount 0 and groupCount 3 with a group present becomes 0, and the rebuild
                // below is skipped.
                if (shapesCount == 0 && groupCount > 0)
                {
                    foreach (OpaqueRecord r in _opaqueTable)
                    {
                        if (r.Code == BiffCode.MSODRAWINGGROUP)
                        {
                            groupCount = 0;
                            break;
                        }
                    }
                }

				// Only the first existing group record is removed. The break also ends the
				// enumeration immediately after the list is modified.
				if (shapesCount > 0 || groupCount > 0)
				{
					foreach (OpaqueRecord r in _opaqueTable)
					{
						if (r.Code == BiffCode.MSODRAWINGGROUP)
						{
							_opaqueTable.Remove(r);
							break;
						}
					}

					using (MemoryStream buffer = new MemoryStream())
					using (BinaryWriter bw = new BinaryWriter(buffer))
					{
						// write DrawingGroup record

						CreateDrawingGroup(bw, false);
						// The rebuilt group is appended with a null third argument, unlike the
						// extended group below.
						_opaqueTable.Add(BiffCode.MSODRAWINGGROUP, buffer.ToArray(), (OpaqueRecord)null);
					}
				}

                // The extended group carries a 12-byte prefix: code 0x0866, two zero ints, a zero
                // ushort and the value 2. The group data follows, and MSODRAWINGGROUP is passed as
                // the third argument to Add.
                if (extended)
                {
                    using (MemoryStream buffer = new MemoryStream())
                    using (BinaryWriter bw = new BinaryWriter(buffer))
                    {
                        // write DrawingGroup record for extended objects

                        bw.Write((ushort)0x0866);
                        bw.Write((int)0);
                        bw.Write((int)0);
                        bw.Write((ushort)0);
                        bw.Write((ushort)0x0002);
                        CreateDrawingGroup(bw, true);
                        _opaqueTable.Add((BiffCode)0x0866, buffer.ToArray(), BiffCode.MSODRAWINGGROUP);
                    }
                }
            }
            else if (_owner is XLSheet)
            {
                // Running id for comment text boxes, starting at 1. Header and footer pictures
                // continue numbering from its final value.
                int id = 1;
                XLSheet sheet = (XLSheet)_owner;
                // Comment text boxes are added before the sheet's own shapes. Because of this
                // order, index i of this list matches Comments[i] for every i below
                // Comments.Count, which the comment lookup later depends on.
                List<XLShape> shapes = new List<XLShape>();
                // Snapshot of the sheet's existing records. Only its MSODRAWING buffer lengths are
                // used, added to the running total before the positions are patched.
                OpaqueRecordList olt = (OpaqueRecordList)sheet._opaqueTable.Clone();
                
                if (sheet.Comments.Count > 0)
                {
                    for(int i = 0; i < sheet.Comments.Count; i++)
                    {
                        // Ids only rise in comment order. Positive ids at or above the running id
                        // are kept, and others are replaced. For ids 0, 5, 0 the result is 1, 5,
                        // 6, and for ids 4 then 2 it is 4 and 5. ObjectId is set equal to the text
                        // box id, and the NOTE record later writes ObjectId.
                        XLComment c = sheet.Comments[i];
                        if (c.TextBox._id <= 0) c.TextBox._id = id;
                        id = Math.Max(id, c.TextBox._id);
                        c.TextBox._id = c.ObjectId = id;
                        id++;
                        shapes.Add(c.TextBox);
                    }
                }

                for (int i = 0; i < sheet.Shapes.Count; i++)
                {
                    shapes.Add(sheet.Shapes[i]);
                }

				if (sheet.HasDrawingEx)
				{
					int size = 0;
					List<object> imgs = new List<object>();
					Dictionary<OpaqueRecord, List<int>> dic = new Dictionary<OpaqueRecord, List<int>>();

					#region HF pictures

					// Picture slots are collected in a fixed order: header left, center and right,
					// then footer left, center and right. A slot that is not a picture shape, or
					// that has no image, is skipped.
					XLPrintSettings s = sheet.PrintSettings;
					if (s != null)
					{
						if (s.HeaderPictureLeft is XLPictureShape && ((XLPictureShape)s.HeaderPictureLeft).Image != null)
						{
							imgs.Add(s.HeaderPictureLeft);
						}
						if (s.HeaderPictureCenter is XLPictureShape && ((XLPictureShape)s.HeaderPictureCenter).Image != null)
						{
							imgs.Add(s.HeaderPictureCenter);
						}
						if (s.HeaderPictureRight is XLPictureShape && ((XLPictureShape)s.HeaderPictureRight).Image != null)
						{
							imgs.Add(s.HeaderPictureRight);
						}
						if (s.FooterPictureLeft is XLPictureShape && ((XLPictureShape)s.FooterPictureLeft).Image != null)
						{
							imgs.Add(s.FooterPictureLeft);
						}
						if (s.FooterPictureCenter is XLPictureShape && ((XLPictureShape)s.FooterPictureCenter).Image != null)
						{
							imgs.Add(s.FooterPictureCenter);
						}
						if (s.FooterPictureRight is XLPictureShape && ((XLPictureShape)s.FooterPictureRight).Image != null)
						{
							imgs.Add(s.FooterPictureRight);
						}
					}

					using (MemoryStream buffer = new MemoryStream())
					using (BinaryWriter bw = new BinaryWriter(buffer))
					{
						// Same 12-byte prefix as the workbook's extended group, but with the value
						// 1. When no pictures qualify the record holds only this prefix and is
						// still added.
						bw.Write((ushort)0x0866);
						bw.Write((int)0);
						bw.Write((int)0);
						bw.Write((ushort)0);
						bw.Write((ushort)0x0001);
						List<int> positions = new List<int>();
						for (int i = 0; i < imgs.Count; i++)
						{
							_shape = (XLShape)imgs[i];
							// Picture ids are assigned as id + i, so they follow the comment ids.
							// With two comments (id ends at 3), three pictures get ids 3, 4 and 5.
							_shape._id = id + i;
							XLSheetEscher(bw, positions, i == 0, true);
						}
						// The record's own length becomes the total that SetPositions measures
						// relative placeholders against.
						size += (int)buffer.Length;
						_opaqueTable.Add((BiffCode)0x0866, buffer.ToArray(), (OpaqueRecord)null);
						dic.Add(_opaqueTable.CurrentRecord, positions);
					}

					#endregion

					SetPositions(dic, size);
				}

				if (shapes.Count > 0)
                {
                    int idx = 0;
                    Dictionary<OpaqueRecord, List<int>> dic = new Dictionary<OpaqueRecord, List<int>>();
                    List<XLComment> comments = new List<XLComment>();
                    // Starts the id counter from the largest id among this sheet's comment boxes
                    // and shapes.
                    foreach (XLShape sh in shapes) _maxShapeId = Math.Max(_maxShapeId, sh.Id);
                    
                    for (int i = 0; i < shapes.Count; i++)
                    {
                        _shape = shapes[i];

                        // A shape without an id gets the next one above the largest id among this
                        // sheet's shapes and comments.
                        if (_shape.Id == -1)
                        {
                            _maxShapeId++;
                            _shape._id = _maxShapeId;
                        }

                        using (MemoryStream buffer = new MemoryStream())
                        using (BinaryWriter bw = new BinaryWriter(buffer))
                        {
                            List<int> positions = new List<int>();
                            // Passing first only for index 0 makes the container, group and group
                            // shape headers appear once, at the start of the first shape's record.
                            XLSheetEscher(bw, positions, i == 0, false);
                            // idx sums the bytes of every drawing-side record added for this
                            // sheet. These are the shape records and the 8-byte text box
                            // terminators, but not the object or text records. SetPositions uses
                            // the sum as the overall length.
                            idx += (int)buffer.Length;
                            // The shape's LinkRecord is passed as the third argument. The
                            // dictionary pairs the record just added, read back through
                            // CurrentRecord, with the offsets of its placeholders.
                            _opaqueTable.Add((BiffCode)0x00EC, buffer.ToArray(), _shape.LinkRecord);
                            dic.Add(_opaqueTable.CurrentRecord, positions);
                        }

                        // write first obj subrecord

                        using (MemoryStream buffer = new MemoryStream())
                        using (BinaryWriter bw = new BinaryWriter(buffer))
                        {
                            // The object record follows its drawing record and is built by
                            // ObjectWrite from the same _shape.
                            ObjectWrite(bw);
                            _opaqueTable.Add((BiffCode)0x005D, buffer.ToArray(), _shape.LinkRecord);
                        }

                        if (_shape.IsClientTextbox)
                        {
                            // write last obj subrecord

                            using (MemoryStream buffer = new MemoryStream())
                            using (BinaryWriter bw = new BinaryWriter(buffer))
                            {
                                // Eight bytes: a zero ushort, the 0xF00D header and a zero length.
                                // These are the 8 bytes that a -2 placeholder in SetPositions adds
                                // to the enclosing container length.
                                bw.Write((ushort)0x0000);
                                bw.Write((ushort)0xF00D);
                                bw.Write((int)0x00000000);
                                idx += (int)buffer.Length;
                                _opaqueTable.Add((BiffCode)0x00EC, buffer.ToArray(), _shape.LinkRecord);
                            }

                            // create corresponding xl comment

                            if (i < sheet.Comments.Count)
                            {
                                // Index i picks the matching comment because comment text boxes
                                // occupy the first Comments.Count slots of shapes. The text
                                // records from Create(XLComment) therefore follow that comment's
                                // drawing and object records.
                                XLComment c = sheet.Comments[i];
                                comments.Add(c);
                                Create(c);
                            }
                        }
                    }

                    foreach (XLComment c in comments)
                    {
                        using (MemoryStream buffer = new MemoryStream())
                        {
                            // The payload is row, column, a shown flag of 1 or 0, the object id
                            // (the same value given to the comment's text box), the author and a
                            // trailing zero byte.
                            BiffWriter bw = new BiffWriter(buffer);
                            bw.Open(BiffCode.NOTE);
                            bw.Write((ushort)c.RowIndex);
                            bw.Write((ushort)c.ColumnIndex);
                            bw.Write((ushort)(c.IsShow ? 0x01 : 0x00));
                            bw.Write((ushort)c.ObjectId);
                            bw.Write(c.Author);
                            bw.Write((byte)0x00);
                            bw.Close();

                            byte[] buf1 = buffer.ToArray();
                            byte[] buf2 = new byte[buf1.Length - 4];
                            // The first four bytes of the BiffWriter output are dropped. The code
                            // 0x001C is passed to Add separately.
                            Array.Copy(buf1, 4, buf2, 0, buf2.Length);
                            _opaqueTable.Add((BiffCode)0x001C, buf2, null);
                        }
                    }

                    // compute MSODRAWING record positions

                    foreach (OpaqueRecord r in olt)
                    {
                        if (r.Code == BiffCode.MSODRAWING)
                        {
                            // Existing MSODRAWING data is counted into the total, so the first
                            // container's length also spans those records.
                            idx += r.Buffer.Length;
                        }
                    }
                    SetPositions(dic, idx);
                }
            }
        }

        /// <summary>
        /// Writes three records for one comment, each with the text box's LinkRecord as the third
        /// argument: a fixed-size header, the text, and the formatting runs. Text beginning with
        /// the RTF signature is parsed through Rtf; anything else is taken as plain text.
        /// </summary>
        private void Create(XLComment comment)
        {
            OpaqueRecord msoRecord = comment.TextBox.LinkRecord;
            XLRichText xlrt = new XLRichText(Book);
            string cmt = comment.TextBox.Text;
            if (cmt.StartsWith("{\\rtf1"))
            {
                xlrt.Rtf = cmt;
            }
            else
            {
                xlrt.Text = cmt;
            }
            if (xlrt.Runs.Count == 0)
            {
                // At least one run (position 0, value 0) is guaranteed, so the formatting record
                // always has an entry before its terminator.
                xlrt.Runs.Add(0, 0);
            }

            // write OBJ record

            int options = 0;
            // Layout of the options word: HorizAlign shifted left by 1, VertAlign shifted left by
            // 4, and 0x0200 when locked. For example, 2 and 1 with Locked give 4 | 16 | 0x200 =
            // 0x214.
            options |= ((short)comment.TextBox.HorizAlign << 1);
            options |= ((short)comment.TextBox.VertAlign << 4);
            options |= (comment.TextBox.Locked ? 0x0200 : 0x0000);

            using (MemoryStream buffer = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(buffer))
            {
                bw.Write((ushort)options);
                bw.Write((ushort)(short)comment.TextBox.Orientation);
                bw.Write((ushort)0x0000);
                bw.Write((ushort)0x0000);
                bw.Write((ushort)0x0000);
                bw.Write((ushort)xlrt.Text.Length);
                // The formatting size counts 8 bytes per run plus 8 for the closing entry. Two
                // runs give (2 + 1) * 8 = 24.
                bw.Write((ushort)((xlrt.Runs.Count + 1) * 8));
                bw.Write((int)0x00000000);
                _opaqueTable.Add((BiffCode)0x01B6, buffer.ToArray(), msoRecord);
            }

            // write first TxO record

            using (MemoryStream buffer = new MemoryStream())
            {
                BiffWriter bw = new BiffWriter(buffer);
                bw.Open(BiffCode.CONTINUE);
                // The text is written through BiffWriter's book-aware string writer inside a
                // CONTINUE record.
                bw.Write(Book, xlrt.Text);
                bw.Close();

                byte[] buf1 = buffer.ToArray();
                byte[] buf2 = new byte[buf1.Length - 6];
                // The first six bytes of that output are dropped, so the stored buffer starts
                // after them. The code 0x003C is passed to Add separately.
                Array.Copy(buf1, 6, buf2, 0, buf2.Length);
                _opaqueTable.Add((BiffCode)0x003C, buf2, msoRecord);
            }

            // write rich text formatting records

            using (MemoryStream buffer = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(buffer))
            {
                // Each run is 8 bytes: position, run value, and four zero bytes. If the first key
                // is not 0, a zero entry is written first. For "Hello" with runs {0:1, 3:2} the
                // entries are (0,1), (3,2) and then the terminator (5, 0x7FFF).
                foreach (int location in xlrt.Runs.Keys)
                {
                    if (buffer.Length == 0 && location != 0)
                    {
                        bw.Write((int)0x00000000); // first run is default
                        bw.Write((int)0x00000000);
                    }
                    bw.Write((ushort)location);
                    bw.Write((ushort)xlrt.Runs[location]);
                    bw.Write((int)0x00000000);
                }
                bw.Write((ushort)xlrt.Text.Length);
                bw.Write((ushort)0x7FFF);
                bw.Write((int)0x00000000);
                _opaqueTable.Add((BiffCode)0x003C, buffer.ToArray(), msoRecord);
            }
        }

        /// <summary>
        /// Rewrites each recorded int32 placeholder inside the record buffers. The MemoryStream
        /// wraps the existing array, so the writes change msor.Buffer itself. length starts as the
        /// total size of the record set and is reduced by each record's size after its placeholders
        /// are patched. Relative values are therefore measured from that record's start, and
        /// records must be visited in the order they were written.
        /// </summary>
        void SetPositions(Dictionary<OpaqueRecord, List<int>> dic, int length)
        {
            foreach (OpaqueRecord msor in dic.Keys)
            {
                List<int> positions = dic[msor];
                using (MemoryStream buffer = new MemoryStream(msor.Buffer))
                using (BinaryReader br = new BinaryReader(buffer))
                using (BinaryWriter bw = new BinaryWriter(buffer))
                {
                    foreach (int p in positions)
                    {
                        br.BaseStream.Position = p;
                        int value = br.ReadInt32();
                        bw.BaseStream.Position = p;
                        // A value of -1 becomes the number of bytes from after the field to the
                        // end of this record. For a 100-byte record with the field at offset 4,
                        // that is 100 - 4 - 4 = 92.
                        if (value == -1)
                        {
                            bw.Write((int)buffer.Length - p - 4);
                        }
                        else if (value == -2)
                        {
                            // A value of -2 gives the -1 result plus 8. The extra 8 bytes cover
                            // the terminator record that Create appends after client textbox
                            // shapes.
                            bw.Write((int)buffer.Length - p + 4);
                        }
                        else
                        {
                            // Any other value is added to the number of bytes left in the whole
                            // set after the field. A 0 at offset 4 with 500 bytes remaining gives
                            // 492, which makes the container run to the end of all drawing data.
                            bw.Write(length - p - 4 + value);
                        }
                    }
                    length -= (int)buffer.Length;
                }
            }
        }

        /// <summary>
        /// Writes the object record body for _shape. It consists of a common subrecord, an optional
        /// subrecord chosen by the shape's class, and a four-byte zero terminator.
        /// </summary>
        internal void ObjectWrite(BinaryWriter bw)
        {
            // write ftCmo subrecord data

            bw.Write((ushort)0x0015);
            // The declared 18 bytes are: type 2, id 2, option flags 2, two 4-byte flag halves, and
            // 4 zero bytes.
            bw.Write((ushort)0x0012);

            switch (_shape.ShapeType)
            {
                case ShapeType.Rectangle:
                case ShapeType.RoundRectangle:
                case ShapeType.TextBox:
                    // Rectangle-like shapes get 0x0019 when they are comment-anchored and 0x0006
                    // otherwise. Pictures get 0x0008, and every other shape type gets 0x001E.
                    if (_shape.AnchorType == AnchorType.Comment)
                    {
                        bw.Write((ushort)0x0019);
                    }
                    else
                    {
                        bw.Write((ushort)0x0006);
                    }
                    break;
                case ShapeType.PictureFrame:
                    bw.Write((ushort)0x0008);
                    break;
                default:
                    bw.Write((ushort)0x001E);
                    break;
            }

            bw.Write((ushort)_shape.Id);
            bw.Write((ushort)(short)_shape.ObjectOptionFlags);

            // The 64-bit flags are written high half first. 0x0000000100000002 is written as 1
            // followed by 2.
            long flags = _shape.ObjectOptionExFlags;
            bw.Write((uint)(flags >> 32));
            bw.Write((uint)(flags & 0xFFFFFFFF));
            bw.Write((int)0);

            if (_shape is XLPictureShape)
            {
                // write blip reference data

                bw.Write((ushort)0x0007);
                bw.Write((ushort)0x0002);
                bw.Write((ushort)0xFFFF);
                bw.Write((ushort)0x0008);
                bw.Write((ushort)0x0002);
                // The picture's 1-based index in Book._images, as filled by CreateDrawingGroup.
                // The first unique image gives 1, and an image not in the list gives -1 + 1 = 0.
                bw.Write((ushort)(Book._images.IndexOf(((XLPictureShape)_shape).Image) + 1));
            }
            else if (_shape is XLCommentShape)
            {
                // write note structure data

                bw.Write((ushort)0x000D);
                bw.Write((ushort)0x0016);
                bw.Write((uint)0xEE1A90BC);
                bw.Write((uint)0x44229706);
                bw.Write((uint)0x536363A7);
                bw.Write((uint)0x8F1CE8F0);
                bw.Write((ushort)0x0000);
                bw.Write((int)0x00000010);
            }
            else if (_shape is XLOpaqueShape)
            {
                // Stored subrecords are replayed unchanged as type, byte length, then data.
                Dictionary<ObjectSubType, byte[]> subTypes = ((XLOpaqueShape)_shape).SubTypes;
                foreach (ObjectSubType ost in subTypes.Keys)
                {
                    byte[] sb = subTypes[ost];
                    bw.Write((ushort)ost);
                    bw.Write((ushort)sb.Length);
                    bw.Write(sb);
                }
            }

            bw.Write((int)0x00000000);
        }

        /// <summary>
        /// Emits the workbook drawing group into bw. A first pass over all sheets counts shapes per
        /// sheet and collects distinct images. The records are then written: container, id cluster
        /// block, picture store, default properties (non-extended only) and split menu colors.
        /// Finally every placeholder offset in positions is patched using the stream's end.
        /// </summary>
        void CreateDrawingGroup(BinaryWriter bw, bool extended)
        {
            Guid guid;
            // The extended group starts with a count of 1 and never adds to it, because header and
            // footer pictures increase only the per-sheet counts.
            int shapesCount = extended ? 1 : 0;
            int bstCount = 0;
            List<int> positions = new List<int>();
            // Keyed by bstCount, which advances only after a sheet with shapes, so empty sheets
            // reuse and reset the same slot. Sheets with 2, 0 and 3 shapes give {0:2, 1:3} and
            // bstCount 2.
            Dictionary<int, int> shapesCountBySheet = new Dictionary<int, int>();
            // Counts how many shapes use each bitmap. The list keeps first-seen order, which
            // becomes the store order and the 1-based index used by ObjectWrite.
            Dictionary<WriteableBitmap, int> uniqueImages = new Dictionary<WriteableBitmap, int>();
            List<WriteableBitmap> uniqueImagesList = new List<WriteableBitmap>();

            foreach (XLSheet s in Book.Sheets)
            {
                shapesCountBySheet[bstCount] = 0;

                if (!extended)
                {
                    foreach (XLShape shape in s.Shapes)
                    {
                        if (shape.Id > _maxShapeId) _maxShapeId = shape.Id;

                        XLPictureShape ps = shape as XLPictureShape;
                        if (ps != null && ps.Image != null)
                        {
                            if (uniqueImages.ContainsKey(ps.Image))
                            {
                                uniqueImages[ps.Image] += 1;
                            }
                            else
                            {
                                uniqueImagesList.Add(ps.Image);
                                uniqueImages.Add(ps.Image, 1);
                            }
                        }

                        shapesCountBySheet[bstCount]++;
                        shapesCount++;
                    }
                    
                    // Comment boxes add to the counts and the max id but contribute no images.
                    foreach(XLComment c in s.Comments)
                    {
                        if (c.TextBox.Id > _maxShapeId) _maxShapeId = c.TextBox.Id;
                        shapesCountBySheet[bstCount]++;
                        shapesCount++;
                    }

                    // count shapes from OpaqueRecords
                    if (s._opaqueTable != null)
                    {
                        // Shapes parsed into existing MSODRAWING records count toward the totals
                        // and the max id just like model shapes.
                        foreach (OpaqueRecord r in s._opaqueTable)
                        {
                            if (r.Code == BiffCode.MSODRAWING)
                            {
                                foreach (XLShape shape in r.Shapes)
                                {
                                    if (shape.Id > _maxShapeId) _maxShapeId = shape.Id;
                                    shapesCountBySheet[bstCount]++;
                                    shapesCount++;
                                }
                            }
                        }
                    }
                }
                else
                {
                    XLPrintSettings ps = s.PrintSettings;
                    if (ps != null)
                    {
                        List<WriteableBitmap> hfImagesList = new List<WriteableBitmap>();
                        if (ps.HeaderPictureLeft is XLPictureShape && ((XLPictureShape)ps.HeaderPictureLeft).Image != null)
                        {
                            hfImagesList.Add(((XLPictureShape)ps.HeaderPictureLeft).Image);
                            // Each picture raises _maxShapeId to at least its own id and the
                            // number of pictures collected so far on this sheet.
                            _maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.HeaderPictureLeft).Id, hfImagesList.Count), _maxShapeId);
                        }
                        if (ps.HeaderPictureCenter is XLPictureShape && ((XLPictureShape)ps.HeaderPictureCenter).Image != null)
                        {
                            hfImagesList.Add(((XLPictureShape)ps.HeaderPictureCenter).Image);
                            _maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.HeaderPictureCenter).Id, hfImagesList.Count), _maxShapeId);
                        }
                        if (ps.HeaderPictureRight is XLPictureShape && ((XLPictureShape)ps.HeaderPictureRight).Image != null)
                        {
                            hfImagesList.Add(((XLPictureShape)ps.HeaderPictureRight).Image);
                            _maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.HeaderPictureRight).Id, hfImagesList.Count), _maxShapeId);
                        }
                        if (ps.FooterPictureLeft is XLPictureShape && ((XLPictureShape)ps.FooterPictureLeft).Image != null)
                        {
                            hfImagesList.Add(((XLPictureShape)ps.FooterPictureLeft).Image);
                            _maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.FooterPictureLeft).Id, hfImagesList.Count), _maxShapeId);
                        }
                        if (ps.FooterPictureCenter is XLPictureShape && ((XLPictureShape)ps.FooterPictureCenter).Image != null)
                        {
                            hfImagesList.Add(((XLPictureShape)ps.FooterPictureCenter).Image);
                            _maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.FooterPictureCenter).Id, hfImagesList.Count), _maxShapeId);
                        }
                        if (ps.FooterPictureRight is XLPictureShape && ((XLPictureShape)ps.FooterPictureRight).Image != null)
                        {
                            hfImagesList.Add(((XLPictureShape)ps.FooterPictureRight).Image);
                            _maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.FooterPictureRight).Id, hfImagesList.Count), _maxShapeId);
                        }

                        foreach (WriteableBitmap img in hfImagesList)
                        {
                            if (uniqueImages.ContainsKey(img))
                            {
                                uniqueImages[img] += 1;
                            }
                            else
                            {
                                uniqueImagesList.Add(img);
                                uniqueImages.Add(img, 1);
                            }
                            shapesCountBySheet[bstCount]++;
                        }
                    }
                }

                if (shapesCountBySheet[bstCount] > 0)
                {
                    bstCount++;
                }
            }

            #region Drawing

            bw.Write((ushort)0x000F);
            bw.Write((ushort)0xF000);
            positions.Add((int)bw.BaseStream.Position);
            // The placeholder 50 is positive, so the final patch gives end - p - 54 + 50 = end - p
            // - 4. That is every byte after this field.
            bw.Write((int)50);
            bw.Write((ushort)0x0000);
            bw.Write((ushort)0xF006);

            #region Drawing Group

            using (MemoryStream buffer = new MemoryStream())
            using (BinaryWriter bw1 = new BinaryWriter(buffer))
            {
                // write FDG record

                bw1.Write(Math.Max(_maxShapeId, shapesCount));
                bw1.Write(1 + bstCount);
                bw1.Write(shapesCount + bstCount);
                bw1.Write(bstCount);
                for (int i = 0; i < bstCount; i++)
                {
                    bw1.Write(i + 1);
                    bw1.Write(1 + shapesCountBySheet[i]);
                }

                bw.Write((int)buffer.Length);
                bw.Write(buffer.ToArray());
            }

            if (uniqueImagesList.Count > 0)
            {
                #region BSE record

                // The instance field is the image count shifted left by 4, with low nibble 0xF.
                // Three images give 0x003F.
                bw.Write((ushort)((uniqueImagesList.Count << 4) | 0x000F));
                bw.Write((ushort)0xF001);
                positions.Add((int)bw.BaseStream.Position);
                // After patching this becomes end - p - 54 + value. That excludes the trailing 50
                // bytes (26 for default properties plus 24 for split menu colors), or only the 24
                // in the extended case, where value 26 cancels the missing properties record.
                bw.Write(extended ? 26 : 0);

                foreach (WriteableBitmap img in uniqueImagesList)
                {
                    int pos = (int)bw.BaseStream.Position;
                    ImageFormat format = OpenXmlWriter.GetBaseImageFormat(img);
                    byte[] imgb = ImageToBuffer(img, format);
                    int size = imgb.Length;

                    bw.Write((ushort)((GetBlipType(format) << 4) | 2));
                    bw.Write((ushort)0xF007);
                    positions.Add((int)bw.BaseStream.Position);
                    // The negative placeholder becomes -value - p + 65. Since p = pos + 4, the
                    // result is size + 61, which is 36 fixed bytes before the embedded picture
                    // plus its 8-byte header, 16-byte guid, one byte and the data.
                    bw.Write(-size - pos);
                    bw.Write(GetBlipType(format));
                    bw.Write(GetBlipType(format));
                    guid = Guid.NewGuid();
                    bw.Write(guid.ToByteArray());
                    bw.Write((ushort)0x00FF);
                    positions.Add((int)bw.BaseStream.Position);
                    // Written 28 bytes after pos, so the patch gives size - 12 - 28 + 65 = size +
                    // 25. That matches the 8-byte header, 17 bytes and data of the embedded
                    // picture record that follows.
                    bw.Write(-size - pos + 12);
                    bw.Write(uniqueImages[img]);
                    bw.Write((int)0x00000000);
                    bw.Write((byte)0x00);
                    bw.Write((byte)0x00);

                    byte flags = 0x00;
                    // Flag 0x04 is set only for images referenced by more than one shape.
                    if (uniqueImages[img] > 1) flags |= 0x04;
                    bw.Write(flags);
                    bw.Write((byte)0x00);
                    bw.Write(GetBlipCode(GetBlipType(format)));
                    bw.Write((ushort)(0xF018 | GetBlipType(format)));
                    // The 17 extra bytes are the 16-byte guid and the one byte that precede the
                    // image data.
                    bw.Write(imgb.Length + 17);
                    bw.Write(guid.ToByteArray());
                    bw.Write((byte)0xFF);
                    bw.Write(imgb);
                }

                #endregion
            }

            if (!extended)
            {
                #region default properties record

                // Fixed 26-byte record: an 8-byte header and three 6-byte property entries,
                // written for the normal group only.
                bw.Write((ushort)0x0033);
                bw.Write((ushort)0xF00B);
                bw.Write((int)0x00000012);
                bw.Write((ushort)0x00BF);
                bw.Write((int)0x00080008);
                bw.Write((ushort)0x0181);
                bw.Write((int)0x08000041);
                bw.Write((ushort)0x01C0);
                bw.Write((int)0x08000040);

                #endregion
            }

            #region SplitMenuColors record

            // The 24-byte record uses one of two colour sets depending on extended.
            bw.Write((ushort)0x0040);
            bw.Write((ushort)0xF11E);
            bw.Write((uint)0x00000010);
            if (extended)
            {
                bw.Write((uint)0x0000FFFF);
                bw.Write((uint)0x00000000);
                bw.Write((uint)0x00808080);
            }
            else
            {
                bw.Write((uint)0x0800000D);
                bw.Write((uint)0x0800000C);
                bw.Write((uint)0x08000017);
            }
            bw.Write((uint)0x100000F7);

            // store images in workbook for reference from its sheets
            if(extended)
            {
                // XLSheetEscher swaps _hfImages into _images while building header and footer
                // picture properties, so both lists must be set here first.
                Book._hfImages = uniqueImagesList;
            }
            else
            {
                Book._images = uniqueImagesList;
            }

            // update record lengths

            int end = (int)bw.BaseStream.Length;
            foreach (int p in positions)
            {
                BinaryReader br = new BinaryReader(bw.BaseStream);
                br.BaseStream.Position = p;
                int value = br.ReadInt32();
                bw.BaseStream.Position = p;
                // A negative value encodes an absolute target as -(size + pos), and a positive
                // value a length relative to the end. See the worked numbers at the placeholders
                // above.
                bw.Write(value < 0 ? -value - p + 65 : end - p - 54 + value);
            }

            #endregion

            #endregion

            #endregion
        }
        
        /// <summary>
        /// Writes one shape's drawing records into bw for the owning sheet. When first is set it
        /// also opens the container, id record, group container and group shape. Offsets of length
        /// placeholders go into positions for SetPositions. extended selects header and footer
        /// picture encoding, and with no _shape only the headers are written.
        /// </summary>
        void XLSheetEscher(BinaryWriter bw, List<int> positions, bool first, bool extended)
        {
            XLSheet s = (XLSheet)_owner;

            // Counts every drawing on the sheet, including shapes inside existing MSODRAWING
            // records.
            int size = extended ? s.DrawingExCount : s.Shapes.Count + s.Comments.Count;

            // Here bstCount is the number of sheets, unlike the cluster count of the same name in
            // CreateDrawingGroup.
            int bstCount = Book.Sheets.Count;
            int bstIndex = Book.Sheets.IndexOf(s);

            if (s._opaqueTable != null)
            {
                foreach (OpaqueRecord msor in s._opaqueTable)
                {
                    if (msor.Code == BiffCode.MSODRAWING)
                    {
                        size += msor.Shapes.Count;
                    }
                }
            }

            // With 3 sheets, sheet index 0 and 4 shapes this gives 1024 * 3 + 4 = 3076. In the
            // extended case it is 1024 plus the sheet count.
            int object_id = extended ? (1024 + bstCount) : ((1024 * (bstCount - bstIndex)) + size);
            int size_hlink = 0;
            byte[] url = null;
            Dictionary<ushort, int> props = new Dictionary<ushort, int>();

            if (_shape != null)
            {
                if (extended)
                {
                    // temporary assign images list of book to shape images list
                    List<WriteableBitmap> old = Book._images;
                    // The swap lets CreateProperties resolve picture references against the header
                    // and footer image list. The book's list is restored immediately afterwards.
                    Book._images = Book._hfImages;
                    _shape.CreateProperties(props);
                    Book._images = old;

                    // add "this is a float background image" flag if need
                    if (!props.ContainsKey(0x7F)) props.Add(0x7F, 0x01000100);
                }
                else
                {
                    _shape.CreateProperties(props);
                }

                if (_shape.LineWidth > 0 && !(_shape is XLOpaqueShape))
                {
                    props.Add(0x01FF, _shape.LineWidth > 0 ? 0x00180018 : 0x00180010);
                }
                
                if (_shape is XLPictureShape)
                {
                    // String properties hold their byte size: UTF-16 characters plus a two-byte
                    // terminator. "Pic1" gives 2 * 5 = 10. size_hlink totals these so the fixed
                    // entry count can be recovered later.
                    int length = 2 * (1 + ((XLPictureShape)_shape).FileName.Length);
                    props.Add(0x0105, length);
                    size_hlink += length;
                }
                if (_shape.Name != string.Empty)
                {
                    int length = 2 * (1 + _shape.Name.Length);
                    props.Add(0x0380, length);
                    size_hlink += length;
                }
                if (!extended && _shape.Description != string.Empty)
                {
                    int length = 2 * (1 + _shape.Description.Length);
                    props.Add(0x0381, length);
                    size_hlink += length;
                }
                if (_shape.Hyperlink != string.Empty)
                {
                    // Hyperlink data is pre-encoded by XLHyperlink, and its byte length is stored
                    // in property 0x0382.
                    url = XLHyperlink.GetLinkBuffer(_shape.Hyperlink);
                    size_hlink += url.Length;

                    ushort code = 0x0382;
                    props.Add(code, url.Length);
                    if (!props.ContainsKey(0x03BF)) props.Add(0x03BF, 0x00080008);
                }
            }

            if (first)
            {
                // write DgContainer record

                bw.Write((ushort)0x000F);
                bw.Write((ushort)0xF002);
                // Written as 0, so SetPositions extends this container to the end of all this
                // sheet's drawing data.
                positions.Add((int)bw.BaseStream.Position);
                bw.Write((int)0);
                if (extended)
                {
                    bw.Write((ushort)0x0010);
                }
                else
                {
                    // Non-extended containers use 0x10 times (index + 2), except the last sheet,
                    // which uses 0x10. With 3 sheets, index 0 gives 0x20 and index 2 gives 0x10.
                    bw.Write((ushort)(0x0010 * ((bstCount > bstIndex + 1) ? bstIndex + 2 : 1)));
                }
                
                // write FDG record

                bw.Write((ushort)0xF008);
                bw.Write((int)8);
                bw.Write(1 + size);
                bw.Write(object_id);

                // write SpgrContainer record

                bw.Write((ushort)0x000F);
                bw.Write((ushort)0xF003);
                positions.Add((int)bw.BaseStream.Position);
                bw.Write((int)0);
            }

            // write SpContainer record

            bw.Write((ushort)0x000F);
            bw.Write((ushort)0xF004);
            if (first)
            {
                if (extended)
                {
                    bw.Write((int)bw.BaseStream.Position - 10);
                }
                else
                {
                    bw.Write((int)bw.BaseStream.Position + 4);
                }
            }
            else 
            {
                if (extended)
                {
                    // Extended shape containers are sized directly as 40 + size_hlink + 6 *
                    // property count. The 40 comes from the 16-byte shape record, the 8-byte
                    // property header and the 16-byte anchor.
                    bw.Write((int)40 + size_hlink + props.Count * 6);
                }
                else
                {
                    positions.Add((int)bw.BaseStream.Position);
                    // Non-extended shapes defer their length to SetPositions, where -2 also covers
                    // the separately added text box terminator.
                    bw.Write((_shape != null && _shape.IsClientTextbox) ? -2 : -1);
                }
            }

            if (first)
            {
                // write FSPGR record
                bw.Write((ushort)0x0001);
                bw.Write((ushort)0xF009);
                bw.Write((int)16);
                for (int i = 0; i < 16; i++)
                {
                    bw.Write((byte)0x00);
                }

                // write FSP record
                bw.Write((ushort)0x0002);
                bw.Write((ushort)0xF00A);
                bw.Write(8);

                bw.Write((ushort)0x0400);
                bw.Write(5 << 16);
                bw.Write((ushort)0x0000);

                // write SpContainer record (only for embedded objects)
                if(_shape != null)
                {
                    // The first shape's own container opens inside the group after the group shape
                    // records. Its length follows the same rules as for later shapes.
                    bw.Write((ushort)0x000F);
                    bw.Write((ushort)0xF004);
                    if (extended)
                    {
                        bw.Write((int)40 + size_hlink + props.Count * 6);
                    }
                    else
                    {
                        positions.Add((int)bw.BaseStream.Position);
                        bw.Write((_shape.IsClientTextbox) ? -2 : -1); // fClientTextbox bit correction
                    }
                }
            }

            if (_shape == null)
            {
                return;
            }

            // write shape data

            bw.Write((ushort)((((ushort)_shape.ShapeType) << 4) | 0x0002));
            bw.Write((ushort)0xF00A);
            bw.Write((int)8);
            // Shape ids are written with the 1024 bit set, so id 3 becomes 1027.
            bw.Write((ushort)(_shape.Id | 1024));
            bw.Write((int)0x0A000000);
            bw.Write((ushort)0x0000);

            // write FOPT record

            using (MemoryStream buffer = new MemoryStream())
            using (BinaryWriter bw1 = new BinaryWriter(buffer))
            {
                #region fill properties

                foreach (ushort code in props.Keys)
                {
                    switch (code)
                    {
                        case 0x0104:
                            // Every property takes 6 bytes: the code and the int value. 0x0104
                            // gets bit 14, and the four string-valued codes get bits 14 and 15.
                            // Their data follows the table in the order filename, name,
                            // description, hyperlink.
                            bw1.Write((ushort)(code | (1 << 14)));
                            break;
                        case 0x0105:
                        case 0x0380:
                        case 0x0381:
                        case 0x0382:
                            bw1.Write((ushort)(code | (3 << 14)));
                            break;
                        default:
                            bw1.Write(code);
                            break;
                    }
                    bw1.Write(props[code]);
                }
                if (_shape is XLPictureShape)
                {
                    bw1.Write(Encoding.Unicode.GetBytes(((XLPictureShape)_shape).FileName));
                    bw1.Write((ushort)0x0000);
                }
                if (_shape.Name != string.Empty)
                {
                    bw1.Write(Encoding.Unicode.GetBytes(_shape.Name));
                    bw1.Write((ushort)0x0000);
                }
                if (!extended && _shape.Description != string.Empty)
                {
                    bw1.Write(Encoding.Unicode.GetBytes(_shape.Description));
                    bw1.Write((ushort)0x0000);
                }
                if (url != null && url.Length > 0)
                {
                    bw1.Write(url);
                }

                #endregion

                int length = (int)buffer.Length;

                // The property count is recovered as (length - size_hlink) / 6. Three entries plus
                // a name "A" (4 bytes) give (22 - 4) / 6 = 3, so the header word is 0x0033.
                bw.Write((ushort)(((length - size_hlink) / 6 << 4) | 0x0003));
                bw.Write((ushort)0xF00B);
                bw.Write((int)length);
                bw.Write(buffer.ToArray());
            }

            // write ClientAnchor record

            bw.Write((ushort)0x0000);
            bw.Write((ushort)0xF010);

            if (extended)
            {
                // The extended anchor is only the shape's width and height, converted from twips
                // to pixels.
                Rect rt = _shape.Rectangle;
                bw.Write((int)8);
                bw.Write(C1XLBook.TwipsToPixels(rt.Width));
                bw.Write(C1XLBook.TwipsToPixels(rt.Height));
            }
            else
            {
                // Cells are clamped to the book's last row and column, or to 32767 each when the
                // sheet has no book.
                int rowMax = s.Book != null ? s.Book.MaxRows - 1 : 32767;
                int colMax = s.Book != null ? s.Book.MaxColumns - 1 : 32767;

                int colWidth = s.GetColumnWidth(_shape.Column);
                int rowHeight = s.GetRowHeight(_shape.Row);

                int colRight = (int)(_shape.EndPoint.X + colWidth);
                int rowBottom = (int)(_shape.EndPoint.Y + rowHeight);

                // The start cell is found from the shape's start point plus the size of its own
                // column or row. The out width or height then feeds the delta helpers.
                ushort colFrom = (ushort)Math.Min(s.GetColumnForWidth(0, (int)(_shape.StartPoint.X + colWidth), out colWidth), colMax);
                ushort rowFrom = (ushort)Math.Min(s.GetRowForHeight(0, (int)(_shape.StartPoint.Y + rowHeight), out rowHeight), rowMax);
                ushort colDeltaFrom = s.GetToDeltaX(colFrom, colWidth);
                ushort rowDeltaFrom = s.GetToDeltaY(rowFrom, rowHeight);

                // The end search starts at the start cell and works with the end point reduced by
                // the start cell's size.
                colRight -= s.GetColumnWidth(colFrom);
                rowBottom -= s.GetRowHeight(rowFrom);

                ushort colTo = (ushort)Math.Min(s.GetColumnForWidth(colFrom, colRight, out colWidth), colMax);
                ushort rowTo = (ushort)Math.Min(s.GetRowForHeight(rowFrom, rowBottom, out rowHeight), rowMax);
                ushort colDeltaTo = s.GetToDeltaX(colTo, colWidth);
                ushort rowDeltaTo = s.GetToDeltaY(rowTo, rowHeight);

                // 18 bytes: the anchor type followed by eight ushort cell and delta values.
                bw.Write((int)18);
                bw.Write((short)_shape.AnchorType);
                bw.Write(colFrom);
                bw.Write(colDeltaFrom);
                bw.Write(rowFrom);
                bw.Write(rowDeltaFrom);
                bw.Write(colTo);
                bw.Write(colDeltaTo);
                bw.Write(rowTo);
                bw.Write(rowDeltaTo);
            }

            if (!extended)
            {
                // write ClientData data

                bw.Write((ushort)0x0000);
                bw.Write((ushort)0xF011);
                bw.Write((int)0);
            }
        }

        #endregion

        #region utils

        /// <summary>
        /// Unlisted types, including 0x01, throw ArgumentException. GetBlipType only ever returns
        /// 0x05 or 0x06.
        /// </summary>
        internal static ushort GetBlipCode(byte blipType)
        {
            switch (blipType)
            {
                case 0x00:
                    return 0x0000;
                case 0x02:
                    return 0x3d40;
                case 0x03:
                    return 0x2160;
                case 0x04:
                    return 0x5420;
                case 0x05:
                    return 0x46a0;
                case 0x06:
                    return 0x6e00;
                case 0x07:
                    return 0x7a80;
                default:
                    throw new ArgumentException();
            }
        }

        internal static byte GetBlipType(ImageFormat format)
        {
            // JPEG maps to 0x05, and PNG and every other format map to 0x06.
            if (format == ImageFormat.Jpeg) return 0x05;
            if (format == ImageFormat.Png) return 0x06;
            return 0x06;
        }

        internal static byte[] ImageToBuffer(WriteableBitmap img)
        {
            // Detects the format with OpenXmlWriter.GetBaseImageFormat and delegates to the
            // two-argument overload.
            return ImageToBuffer(img, OpenXmlWriter.GetBaseImageFormat(img));
        }

        internal static byte[] ImageToBuffer(WriteableBitmap img, ImageFormat imgf)
        {
            return new byte[0];
        }

        #endregion
    }
}
