/*
 * Builds drawing-related BIFF records and appends them to an OpaqueRecordList. A book owner gets a
 * rebuilt MSODRAWINGGROUP, plus an HFPICTURE record when header/footer pictures exist. A sheet
 * owner gets MSODRAWING and OBJ records for each comment and shape, TXO/CONTINUE text for comment
 * text boxes, and NOTE records. Container lengths not known during writing are first stored as
 * placeholders (-1, -2 or a signed value), with their positions collected, and patched afterwards
 * by _WriteOffsets or by the tail of the book-level WriteDrawingXml. The shared fields _shape and
 * _drawingExId carry the current shape and the highest shape id between Create, WriteDrawingXml
 * and ObjectWrite.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Collections;

using C1.Zip;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.ZenraFen
{
	/// <summary>
	/// Each instance serves one owner and one record list; Create does the work, and Shape exposes
	/// whichever shape was written last.
	/// </summary>
	internal class OpaqueCreator
	{		
		/// <summary>
		/// Destination for every record built here; the book path also removes the existing
		/// MSODRAWINGGROUP from it.
		/// </summary>
		private OpaqueRecordList _records;		
		/// <summary>
		/// Expected to be a C1XLBook or an XLSheet; any other object makes Create do nothing and
		/// Book return null.
		/// </summary>
		private object _owner;
		/// <summary>
		/// Current shape; Create assigns it before each call to the sheet-level WriteDrawingXml and
		/// to ObjectWrite, both of which read it instead of taking a parameter.
		/// </summary>
		private XLShape _shape;
		/// <summary>
		/// Running maximum of shape ids seen; shapes whose Id is -1 receive the next value. It is
		/// never reset, so ids keep growing across calls on the same instance.
		/// </summary>
		private int _drawingExId;

		internal OpaqueCreator(OpaqueRecordList opaqueTable, object owner)
		{
			_records = opaqueTable;
			_owner = owner;
		}

		internal C1XLBook Book
		{
			get
			{
				// A sheet resolves to its own Book; _WriteComment and both drawing writers
				// dereference this result.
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
				if (_owner is XLSheet)
					return (XLSheet)_owner;
				else
					return null;
			}
		}

		internal XLShape Shape
		{
			get { return _shape; }
		}

		internal void Create()
		{
			// With no destination list there is nothing to append to.
			if (_records == null)
				return;
			
			if (_owner is C1XLBook)
			{
				C1XLBook book = (C1XLBook)_owner;
				// objectCount totals comments and shapes over all sheets; drawingCount counts
				// MSODRAWING records already present in the sheets' opaque tables.
				int objectCount = 0;
				int drawingCount = 0;
				bool needDrawingEx = false;
				foreach (XLSheet ws in book.Sheets)
				{
					if (ws._opaqueTable != null)
						foreach (OpaqueRecord or in ws._opaqueTable)
						{
							if (or.Code == BiffCode.MSODRAWING)
								drawingCount++;
						}
					if (ws.HasDrawingEx)
						needDrawingEx = true;
					objectCount += (ws.Comments.Count + ws.Shapes.Count);
				}

				// When no sheet has comments or shapes, existing MSODRAWING records only force a
				// rewrite if the book has no drawing group. Example: objectCount 0, drawingCount 3
				// and a group present gives drawingCount 0, so the existing group is kept.
				if (objectCount == 0)
				{
					if (drawingCount > 0)
					{
						foreach (OpaqueRecord or in _records)
						{
							if (or.Code == BiffCode.MSODRAWINGGROUP)
								drawingCount = 0;
						}
					}
				}

				if (objectCount > 0 || drawingCount > 0)
				{
					foreach (OpaqueRecord or in _records)
					{
						// Only the first group record is removed; the break is required because
						// removing from the list being enumerated would break the foreach.
						if (or.Code == BiffCode.MSODRAWINGGROUP)
						{
							_records.Remove(or);
							break;
						}
					}

					using (MemoryStream st = new MemoryStream())
					{
						using (BinaryWriter bw = new BinaryWriter(st))
						{
							// WriteDrawingXml patches its own length placeholders at its end, so
							// ToArray must come after it.
							WriteDrawingXml(bw, false);
							_records.Add(BiffCode.MSODRAWINGGROUP, st.ToArray(), null);
						}
					}
				}

				// Header/footer pictures get a separate HFPICTURE record: the record code, two
				// zero ints, a zero ushort and instance 2, followed by a drawing group written in
				// header/footer mode and linked to MSODRAWINGGROUP.
				if (needDrawingEx)
				{
					using (MemoryStream st = new MemoryStream())
					{
						using (BinaryWriter bw = new BinaryWriter(st))
						{
							bw.Write((ushort)BiffCode.HFPICTURE);
							bw.Write((int)0);
							bw.Write((int)0);
							bw.Write((ushort)0);
							bw.Write((ushort)2); //rh.recInstance
							WriteDrawingXml(bw, true);
							_records.Add(BiffCode.HFPICTURE, st.ToArray(), BiffCode.MSODRAWINGGROUP);
						}
					}
				}
			}
			else if (_owner is XLSheet)
			{
				// Comment text boxes are numbered from 1 upward before the other shapes.
				int shapeId = 1;
				XLSheet ws = (XLSheet)_owner;
				List<XLShape> shapes = new List<XLShape>();
				// txoDataLen sums the MSODRAWING buffer lengths that follow the last TXO record in
				// the existing table, because each TXO resets it. Example: MSODRAWING(100), TXO,
				// MSODRAWING(40), MSODRAWING(20) gives 60, which is added to the total at the
				// final _WriteOffsets.
				int txoDataLen = 0;
				foreach (OpaqueRecord or in ws._opaqueTable)
				{
					if (or.Code == BiffCode.TXO)
						txoDataLen = 0;
					if (or.Code == BiffCode.MSODRAWING)
						txoDataLen += or.Buffer.Length;
				}
				if (ws.Comments.Count > 0)
				{
					// A comment with id <= 0 takes the counter, and a larger existing id lifts the
					// counter, so ids rise monotonically. Example: ids 0, 5, 0 become 1, 5, 6.
					// ObjectId is set to the same value.
					for (int i = 0; i < ws.Comments.Count; i++)
					{
						XLComment comment = ws.Comments[i];
						if (comment.TextBox._id <= 0)
							comment.TextBox._id = shapeId;
						shapeId = Math.Max(shapeId, comment.TextBox._id);
						comment.TextBox._id = comment.ObjectId = shapeId++;
						shapes.Add(comment.TextBox);
					}
				}
				// Comments are added first, so shape index i below Comments.Count is comment i;
				// the client-textbox branch relies on this.
				for (int i = 0; i < ws.Shapes.Count; i++)
					shapes.Add(ws.Shapes[i]);

				if (ws.HasDrawingEx)
				{
					int drawingLen = 0; //drawing for header/footer pictures
					List<object> pictures = new List<object>();
					Dictionary<OpaqueRecord, List<int>> offsets = new Dictionary<OpaqueRecord, List<int>>();
					XLPrintSettings ps = ws.PrintSettings;
					if (ps != null)
					{
						// Pictures are gathered in this fixed order: header left, center and
						// right, then footer left, center and right. Only picture shapes with an
						// image are taken.
						if (ps.HeaderPictureLeft is XLPictureShape && ((XLPictureShape)ps.HeaderPictureLeft).Image != null)
							pictures.Add(ps.HeaderPictureLeft);
						if (ps.HeaderPictureCenter is XLPictureShape && ((XLPictureShape)ps.HeaderPictureCenter).Image != null)
							pictures.Add(ps.HeaderPictureCenter);
						if (ps.HeaderPictureRight is XLPictureShape && ((XLPictureShape)ps.HeaderPictureRight).Image != null)
							pictures.Add(ps.HeaderPictureRight);
						if (ps.FooterPictureLeft is XLPictureShape && ((XLPictureShape)ps.FooterPictureLeft).Image != null)
							pictures.Add(ps.FooterPictureLeft);
						if (ps.FooterPictureCenter is XLPictureShape && ((XLPictureShape)ps.FooterPictureCenter).Image != null)
							pictures.Add(ps.FooterPictureCenter);
						if (ps.FooterPictureRight is XLPictureShape && ((XLPictureShape)ps.FooterPictureRight).Image != null)
							pictures.Add(ps.FooterPictureRight);
					}

					using (MemoryStream stDrawing = new MemoryStream())
					{
						using (BinaryWriter bwDrawing = new BinaryWriter(stDrawing))
						{
							// This prefix uses instance 1, while the book-level HFPICTURE uses
							// instance 2.
							bwDrawing.Write((ushort)BiffCode.HFPICTURE);
							bwDrawing.Write((int)0);
							bwDrawing.Write((int)0);
							bwDrawing.Write((ushort)0);
							bwDrawing.Write((ushort)1); //rh.recInstance
							List<int> costomOffsets = new List<int>();
							for (int i = 0; i < pictures.Count; i++)
							{
								// Picture ids continue from the comment counter. The first call (i
								// == 0) also writes the Dg and group container headers into the
								// same stream.
								_shape = (XLShape)pictures[i];
								_shape._id = shapeId + i;
								WriteDrawingXml(bwDrawing, costomOffsets, i == 0, true);
							}
							drawingLen += (int)stDrawing.Length;
							_records.Add(BiffCode.HFPICTURE, stDrawing.ToArray(), null);
							// CurrentRecord is the record just added, so its placeholder positions
							// are keyed to the buffer that holds them.
							offsets.Add(_records.CurrentRecord, costomOffsets);
						}
					}

					_WriteOffsets(offsets, drawingLen);
				}

				if (shapes.Count > 0)
				{
					int drawingLength = 0;
					Dictionary<OpaqueRecord, List<int>> offsets = new Dictionary<OpaqueRecord, List<int>>();
					List<XLComment> comments = new List<XLComment>();
					// Lift _drawingExId to the largest existing id first, so ids handed out to Id
					// == -1 shapes cannot collide with ids already present.
					foreach (XLShape sh in shapes)
						_drawingExId = Math.Max(sh.Id, _drawingExId);
					for (int i = 0; i < shapes.Count; i++)
					{
						_shape = shapes[i];
						if (_shape.Id == -1)
						{
							_drawingExId++;
							_shape._id = _drawingExId;
						}
						
						using (MemoryStream stMsodraft = new MemoryStream())
						{
							using (BinaryWriter bwDrawing = new BinaryWriter(stMsodraft))
							{
								List<int> customOffsets = new List<int>();
								// The first shape's MSODRAWING also carries the Dg and Spgr
								// container headers, whose lengths span the whole run of drawing
								// records.
								WriteDrawingXml(bwDrawing, customOffsets, i == 0, false);
								drawingLength += (int)stMsodraft.Length;
								_records.Add(BiffCode.MSODRAWING, stMsodraft.ToArray(), _shape.LinkRecord);
								offsets.Add(_records.CurrentRecord, customOffsets);
							}
						}

						using (MemoryStream stObject = new MemoryStream())
						{
							using (BinaryWriter bwObj = new BinaryWriter(stObject))
							{
								// The OBJ record follows its MSODRAWING and reads the same _shape.
								ObjectWrite(bwObj);
								_records.Add(BiffCode.OBJ, stObject.ToArray(), _shape.LinkRecord);
							}
						}

						// A client textbox gets an extra 8-byte MSODRAWING record holding only a
						// zero-length header. That is why its Sp container placeholder is -2,
						// which _WriteOffsets sizes 8 bytes larger than -1.
						if (_shape.IsClientTextbox)
						{
							using (MemoryStream stDrawing = new MemoryStream())
							{
								using (BinaryWriter bwDrawing = new BinaryWriter(stDrawing))
								{
									bwDrawing.Write((ushort)(0));
									bwDrawing.Write((ushort)(BiffCode.MSOFBTCLIENTTEXTBOX));
									bwDrawing.Write(0);
									drawingLength += (int)stDrawing.Length;
									_records.Add(BiffCode.MSODRAWING, stDrawing.ToArray(), _shape.LinkRecord);
								}
							}

							if (i < ws.Comments.Count) //write textbox data for comments
							{
								XLComment comment = ws.Comments[i];
								comments.Add(comment);
								_WriteComment(comment);
							}
						}
					}
					// NOTE records come after all drawing records. comment.Save writes a complete
					// record, so its 4-byte BIFF header is stripped because _records.Add supplies
					// the code.
					foreach (XLComment comment in comments)
					{
						using (MemoryStream st = new MemoryStream())
						{
							BiffWriter bw = new BiffWriter(st);
							comment.Save(bw);
							byte[] buffer = st.ToArray();
							byte[] dataBuf = new byte[buffer.Length - 4];
							Array.Copy(buffer, 4, dataBuf, 0, dataBuf.Length);
							_records.Add(BiffCode.NOTE, dataBuf, null);
						}
					}
					// The custom offsets in the first record span the new drawing bytes plus the
					// existing drawing bytes after the last TXO.
					_WriteOffsets(offsets, drawingLength + txoDataLen);
				}
			}
		}

		/// <summary>
		/// Emits a comment's text as a TXO record followed by two CONTINUE records: the characters,
		/// then the formatting runs. All three are linked to the text box's LinkRecord.
		/// </summary>
		private void _WriteComment(XLComment comment)
		{
			OpaqueRecord linkRec = comment.TextBox.LinkRecord;
			XLRichText rt = new XLRichText(Book);
			string text = comment.TextBox.Text;
			// Text beginning with an RTF header is parsed as RTF; anything else becomes plain
			// text. An empty run list gets one run (0, 0) so at least one run entry is written.
			if (text.StartsWith(@"{\rtf1"))
				rt.Rtf = text;
			else
				rt.Text = text;
			if (rt.Runs.Count == 0)
				rt.Runs.Add(0, 0);
			
			int flag = 0;
			// Horizontal alignment is shifted into bits 1 and up, vertical alignment into bits 4
			// and up, and Locked sets 0x0200.
			flag |= (short)comment.TextBox.HorizAlign << 1;
			flag |= (short)comment.TextBox.VertAlign << 4;
			flag |= comment.TextBox.Locked ? 0x0200 : 0;
			int extraRun = 0;
			// Only the first run key is checked: if the runs don't start at character 0, an extra
			// zero-position run is written first. That extra run is counted in the run byte length
			// below.
			foreach (int start in rt.Runs.Keys)
			{
				if (start != 0)
					extraRun = 1;
				break;
			}
			using (MemoryStream stTxo = new MemoryStream())
			{
				using (BinaryWriter bwTxo = new BinaryWriter(stTxo))
				{
					bwTxo.Write((ushort)flag);
					bwTxo.Write((ushort)(short)comment.TextBox.Orientation);
					bwTxo.Write((ushort)0);
					bwTxo.Write((ushort)0);
					bwTxo.Write((ushort)0);
					bwTxo.Write((ushort)rt.Text.Length);
					// Run data is 8 bytes per run, plus the closing entry, plus the optional
					// leading run. Example: 2 runs starting at 0 gives (2 + 1 + 0) * 8 = 24.
					bwTxo.Write((ushort)((rt.Runs.Count + 1 + extraRun) * 8));
					bwTxo.Write((int)0);
					_records.Add(BiffCode.TXO, stTxo.ToArray(), linkRec);
				}
			}

			using (MemoryStream st = new MemoryStream())
			{
				BiffWriter bw = new BiffWriter(st);
				bw.Open(BiffCode.CONTINUE);
				bw.Write(Book, rt.Text);
				bw.Close();
				byte[] buffer = st.ToArray();
				// The leading bytes BiffWriter puts before the string data are dropped, so only
				// the encoded text is kept as the CONTINUE payload.
				byte[] dataBuf = new byte[buffer.Length - 6];
				Array.Copy(buffer, 6, dataBuf, 0, dataBuf.Length);
				_records.Add(BiffCode.CONTINUE, dataBuf, linkRec);
			}

			using (MemoryStream stRuns = new MemoryStream())
			{
				using (BinaryWriter bwRuns = new BinaryWriter(stRuns))
				{
					// Each run is written as start, font value and 4 zero bytes. A zero run is
					// inserted before the first one when it doesn't start at 0. The list ends with
					// an entry at the text length.
					foreach (int start in rt.Runs.Keys)
					{
						if (stRuns.Length == 0 && start != 0)
						{
							bwRuns.Write((int)0);
							bwRuns.Write((int)0);
						}
						bwRuns.Write((short)start);
						bwRuns.Write((short)(int)rt.Runs[start]);
						bwRuns.Write((int)0);
					}
					bwRuns.Write((short)rt.Text.Length);
					bwRuns.Write((short)32767);
					bwRuns.Write((int)0);
					_records.Add(BiffCode.CONTINUE, stRuns.ToArray(), linkRec);
				}
			}
		}

		/// <summary>
		/// Patches placeholder ints inside already-added record buffers in place, since the
		/// MemoryStream wraps each record's own array. drawingLen must equal the bytes from the
		/// current record's start to the end of the drawing run, so records must be visited in the
		/// order they were written.
		/// </summary>
		private void _WriteOffsets(Dictionary<OpaqueRecord, List<int>> offsets, int drawingLen)
		{
			foreach (OpaqueRecord rec in offsets.Keys)
			{
				List<int> pos = offsets[rec];
				using (MemoryStream ms = new MemoryStream(rec.Buffer))
				{
					using (BinaryReader br = new BinaryReader(ms))
					{
						using (BinaryWriter bw = new BinaryWriter(ms))
						{
							foreach (int offsetPos in pos)
							{
								br.BaseStream.Position = offsetPos;
								int val = br.ReadInt32();
								bw.BaseStream.Position = offsetPos;
								// -1 becomes the bytes remaining in this record after the field.
								// -2 adds 8 more to cover the following client-textbox record. Any
								// other value is measured to the end of the whole run plus that
								// value. Example: a run of 200 bytes and a placeholder 0 at
								// position 2 gives 200 - 2 - 4 = 194.
								if (val == -1) //next container
									bw.Write((int)ms.Length - offsetPos - 4);
								else if (val == -2) //not a container
									bw.Write((int)ms.Length - offsetPos + 4);
								else //custom offset
									bw.Write(drawingLen - offsetPos - 4 + val);
							}
							// The next record starts this many bytes later, so its remaining run
							// shrinks by this record's length.
							drawingLen -= (int)ms.Length;
						}
					}
				}
			} 
		}

		/// <summary>
		/// write object "content" data. 
		/// </summary>
		/// <param name="bw"></param>
		internal void ObjectWrite(BinaryWriter bw)
		{
			// The second value, 0x12 (18), equals the bytes that follow up to the subrecords: the
			// type, id and flags (2 bytes each) plus three 4-byte ints.
			bw.Write((ushort)(0x15));
			bw.Write((ushort)(0x12));

			// object type:
			switch (_shape.ShapeType)
			{
				case ShapeType.Rectangle:
				case ShapeType.RoundRectangle:
				case ShapeType.TextBox:
					{
						// Text-like shapes are written with one type value when anchored as
						// comments and another otherwise; picture frames and all other shape types
						// each get a fixed value.
						if (_shape.AnchorType == AnchorType.Comment)
							bw.Write((ushort)(0x19));
						else
							bw.Write((ushort)(0x6));
						break;
					}
				case ShapeType.PictureFrame:
					{
						bw.Write((ushort)(0x8));
						break;
					}
				default:
					{
						bw.Write((ushort)(0x1e));
						break;
					}
			}
			bw.Write((ushort)_shape.Id);
			bw.Write((ushort)(short)_shape.ObjectOptionFlags);
			// The 64-bit extra flags are written high half first, then low half.
			long objectOptionExFlags = _shape.ObjectOptionExFlags;
			bw.Write((int)(objectOptionExFlags >> 32));
			bw.Write((int)(objectOptionExFlags & 0xffffffff));
			bw.Write(0);
			if (_shape is XLPictureShape)
			{
				bw.Write((ushort)0x07);
				bw.Write((ushort)0x00002);
				bw.Write((ushort)0xFFFF);
				bw.Write((ushort)(0x08));
				bw.Write((ushort)0x0002);
				// The image index is 1-based into Book._images, which the book-level
				// WriteDrawingXml fills. An image missing from that list gives IndexOf -1, which
				// becomes 0.
				bw.Write((ushort)(1 + Book._images.IndexOf(((XLPictureShape)_shape).Image))); //0 - no a picture; 1 - first one picture
			}
			else if (_shape is XLCommentShape)
			{
				bw.Write((ushort)0x0D);
				bw.Write((ushort)0x16);
				bw.Write((uint)0xEE1A90BC);
				bw.Write((int)0x44229706);
				bw.Write((int)0x536363A7);
				bw.Write((uint)0x8F1CE8F0);
				bw.Write((ushort)0);
				bw.Write((int)0x10);
			}
			else if (_shape is XLOpaqueShape)
			{ 
				// Opaque shapes re-emit their stored subrecords in dictionary order, each as type,
				// length and raw bytes.
				Dictionary<ObjectSubType, byte[]> subTypes = ((XLOpaqueShape)_shape).SubTypes;
				foreach (ObjectSubType t in subTypes.Keys)
				{
					byte[] data = (byte[])subTypes[t];
					bw.Write((ushort)(short)t);
					bw.Write((ushort)data.Length);
					bw.Write(data);
				}
			}
			bw.Write(0); //End
		}

		/// <summary>
		/// Writes the book-level drawing group. A first pass counts shapes per sheet and collects
		/// distinct images with reference counts. It then writes the group header, the cluster
		/// table, the blip store and closing records, and finally patches the collected length
		/// placeholders.
		/// </summary>
		private void WriteDrawingXml(BinaryWriter bw, bool hfContainer)
		{
			// In header/footer mode the count starts at 1, and shapes are not counted while
			// pictures are gathered.
			int shapesCount = hfContainer ? 1 : 0;
			List<int> pos = new List<int>();
			Dictionary<int, int> dgshapes = new Dictionary<int, int>(); // <sheet index, count shapes>
			Dictionary<Image, int> dict = new Dictionary<Image, int>();
			List<Image> imgs = new List<Image>();

			int sheetIndex = 0;
			foreach (XLSheet ws in Book.Sheets)
			{
				// sheetIndex advances only past sheets that have shapes, so a sheet with none has
				// its entry overwritten by the next sheet. Example: sheets with 2, 0 and 3 shapes
				// give dgshapes {0:2, 1:3} and sheetIndex 2.
				dgshapes[sheetIndex] = 0;
				if (!hfContainer)
				{
					foreach (XLShape sh in ws.Shapes)
					{
						_drawingExId = Math.Max(sh.Id, _drawingExId);
						XLPictureShape pic = sh as XLPictureShape;
						if (pic != null && pic.Image != null)
						{
							// The same Image instance used by several pictures is stored once; its
							// count becomes the reference count in the BSE.
							if (dict.ContainsKey(pic.Image))
								dict[pic.Image] = 1 + dict[pic.Image];
							else
							{
								imgs.Add(pic.Image);
								dict.Add(pic.Image, 1);
							}
						}
						dgshapes[sheetIndex]++;
						shapesCount++;
					}
					foreach (XLComment c in ws.Comments)
					{
						_drawingExId = Math.Max(c.TextBox.Id, _drawingExId);
						dgshapes[sheetIndex]++;
						shapesCount++;
					}
					if (ws._opaqueTable != null)
						foreach (OpaqueRecord opaque in ws._opaqueTable)
						{
							if (opaque.Code == BiffCode.MSODRAWING)
							{
								foreach (XLShape sh in opaque.Shapes)
								{
									_drawingExId = Math.Max(sh.Id, _drawingExId);
									dgshapes[sheetIndex]++;
									shapesCount++;
								}
							}
						}
				}
				else
				{
					XLPrintSettings ps = ws.PrintSettings;
					if (ps != null)
					{
						List<Image> pics = new List<Image>();
						if (ps.HeaderPictureLeft is XLPictureShape && ((XLPictureShape)ps.HeaderPictureLeft).Image != null)
						{
							pics.Add(((XLPictureShape)ps.HeaderPictureLeft).Image);
							// Each header/footer picture raises _drawingExId to at least its id
							// and to the number of pictures found so far on this sheet.
							_drawingExId = Math.Max(Math.Max(((XLPictureShape)ps.HeaderPictureLeft).Id, pics.Count), _drawingExId);
						}
						if (ps.HeaderPictureCenter is XLPictureShape && ((XLPictureShape)ps.HeaderPictureCenter).Image != null)
						{
							pics.Add(((XLPictureShape)ps.HeaderPictureCenter).Image);
							_drawingExId = Math.Max(Math.Max(((XLPictureShape)ps.HeaderPictureCenter).Id, pics.Count), _drawingExId);
						}
						if (ps.HeaderPictureRight is XLPictureShape && ((XLPictureShape)ps.HeaderPictureRight).Image != null)
						{
							pics.Add(((XLPictureShape)ps.HeaderPictureRight).Image);
							_drawingExId = Math.Max(Math.Max(((XLPictureShape)ps.HeaderPictureRight).Id, pics.Count), _drawingExId);
						}
						if (ps.FooterPictureLeft is XLPictureShape && ((XLPictureShape)ps.FooterPictureLeft).Image != null)
						{
							pics.Add(((XLPictureShape)ps.FooterPictureLeft).Image);
							_drawingExId = Math.Max(Math.Max(((XLPictureShape)ps.FooterPictureLeft).Id, pics.Count), _drawingExId);							
						}
						if (ps.FooterPictureCenter is XLPictureShape && ((XLPictureShape)ps.FooterPictureCenter).Image != null)
						{
							pics.Add(((XLPictureShape)ps.FooterPictureCenter).Image);
							_drawingExId = Math.Max(Math.Max(((XLPictureShape)ps.FooterPictureCenter).Id, pics.Count), _drawingExId);
						}
						if (ps.FooterPictureRight is XLPictureShape && ((XLPictureShape)ps.FooterPictureRight).Image != null)
						{
							pics.Add(((XLPictureShape)ps.FooterPictureRight).Image);
							_drawingExId = Math.Max(Math.Max(((XLPictureShape)ps.FooterPictureRight).Id, pics.Count), _drawingExId);
						}

						foreach (Image pic in pics)
						{
							if (dict.ContainsKey(pic))
								dict[pic] = 1 + dict[pic];
							else
							{
								imgs.Add(pic);
								dict.Add(pic, 1);
							}
							dgshapes[sheetIndex]++;
						}
					}
				}
				if (dgshapes[sheetIndex] > 0)
					sheetIndex++;
			}

			//Dgcontainer record header:           
			bw.Write((ushort)0xF);
			bw.Write((ushort)0xF000);
			// This placeholder, 50, is patched at the end to the total length minus 8.
			pos.Add((int)bw.BaseStream.Position);
			bw.Write(50);
			
			//FDG:
			bw.Write((ushort)(0));
			bw.Write((ushort)0xF006);
			using (MemoryStream fdg = new MemoryStream())
			{
				using (BinaryWriter bwFdg = new BinaryWriter(fdg))
				{
					// The table holds the max id, 1 + the cluster count, shapes + sheets, the
					// sheet count, and then a (1 + i, 1 + shape count) pair per sheet. Example
					// with counts 2 and 3 and max id 5: 5, 3, 7, 2, then (1,3) and (2,4).
					bwFdg.Write(Math.Max(_drawingExId, shapesCount));
					bwFdg.Write(1 + (int)sheetIndex);
					bwFdg.Write(shapesCount + sheetIndex);
					bwFdg.Write((int)sheetIndex);
					for (int i = 0; i < sheetIndex; i++)
					{
						bwFdg.Write(1 + i);
						bwFdg.Write(1 + dgshapes[i]);
					}
					bw.Write((int)fdg.Length);
					bw.Write(fdg.ToArray());
				}
			}

			//Bstore:
			if (imgs.Count > 0)
			{
				// The image count goes in the upper 12 bits of the first ushort, and the low 4
				// bits are 15.
				bw.Write((ushort)((imgs.Count << 4) | 15));
				bw.Write((ushort)(BiffCode.MSOFBTBSTORECONTAINER));
				pos.Add((int)bw.BaseStream.Position);
				// A positive placeholder measures to the end minus the fixed tail. The
				// header/footer variant lacks the 26-byte default-options record, so 26 is added
				// back.
				bw.Write(hfContainer ? 26 : 0); //rh

				foreach (Image img in imgs)
				{
					int offset = (int)bw.BaseStream.Position;
					ImageFormat format = OpaqueParser.GetImageFormat(GetBlipType(img.RawFormat));
					byte[] imgBuf = OpaqueCreator.ImageToBuffer(img, format);

					int blipStoreLen = imgBuf.Length;
					int blipLen = imgBuf.Length;
					// For metafiles the store length is the buffer plus 33, so the blip record
					// (its length field is the buffer plus 50, plus the 8-byte header) totals
					// blipStoreLen + 25, the same as for bitmaps.
					if (format == ImageFormat.Emf || format == ImageFormat.Wmf)
					{
						using (MemoryStream stImg = new MemoryStream())
						{
							using (C1ZStreamWriter z = new C1ZStreamWriter(stImg))
							{
								blipStoreLen = imgBuf.Length + 33;
							}
						}
					}

					bw.Write((ushort)((OpaqueCreator.GetBlipType(format) << 4) | 2));
					bw.Write((ushort)(BiffCode.MSOFBTBSE));
					pos.Add((int)bw.BaseStream.Position);
					// A negative value is patched to -val - pos + 0x41, with pos = offset + 4,
					// giving blipStoreLen + 61. Example: a 1000-byte PNG gives a BSE length of
					// 1061, which is 36 bytes of BSE body plus a 1025-byte blip.
					bw.Write(-blipStoreLen - offset); //next

					//BSE:
					bw.Write(OpaqueCreator.GetBlipType(format));
					bw.Write(OpaqueCreator.GetBlipType(format));
					Guid uid = Guid.NewGuid();
					bw.Write(uid.ToByteArray());
					bw.Write((ushort)(0xff));
					pos.Add((int)bw.BaseStream.Position);
					// The field sits at offset + 28, so the patch gives blipStoreLen + 25, which
					// is exactly the blip record size. Example: 1025 for a 1000-byte PNG.
					bw.Write(-blipStoreLen - offset + 12); //SizeDelayContent
					bw.Write(dict[img]);
					bw.Write((int)0);
					bw.Write((byte)0);
					//flags:
					bw.Write((byte)0);
					byte flag = (byte)0;
					// Non-metafiles set bit 0x02, and images used by more than one picture set
					// 0x04.
					if (format != ImageFormat.Emf && format != ImageFormat.Wmf)
						flag |= 0x02;
					if (dict[img] > 1) //count of references.
						flag |= 0x04;
					bw.Write(flag);
					bw.Write((byte)0);
					bw.Write(GetBlipCode(GetBlipType(format)));
					bw.Write((ushort)(0xF018 | GetBlipType(format)));
					
					//BLIP:
					if (format == ImageFormat.Emf || format == ImageFormat.Wmf)
					{
						bw.Write(imgBuf.Length + 50);
						bw.Write(uid.ToByteArray());
						bw.Write(blipLen);
						bw.Write(0); // x
						bw.Write(0); // y
						bw.Write(240); // cx
						bw.Write(180); // cy
						bw.Write(2784240); // cx in EMU
						bw.Write(2109240); // cy in EMU
						bw.Write(imgBuf.Length);
						if (blipLen == imgBuf.Length)
							bw.Write((byte)0xFE);
						else
							bw.Write((byte)0); 
						bw.Write((byte)0xFE);
						bw.Write(imgBuf);
					}
					else
					{
						// The bitmap blip body is the 16-byte uid, one 0xFF byte and the image,
						// hence Length + 17.
						bw.Write(imgBuf.Length + 17);
						bw.Write(uid.ToByteArray());
						bw.Write((byte)0xff);
						bw.Write(imgBuf);
					}
				}
			}

			//end Dgcontainer
			if (!hfContainer)
			{
				// This default-options record is 8 header bytes plus 18 data bytes (26 in total)
				// and is written only for the main group.
				bw.Write((ushort)0x33);
				bw.Write((ushort)0xF00B);
				bw.Write((int)18);
				bw.Write((ushort)191);
				bw.Write((int)0x00080008);
				bw.Write((ushort)385);
				bw.Write((int)0x08000041);
				bw.Write((ushort)448);
				bw.Write((int)0x08000040);
			}

			// The closing record is 8 header bytes plus 16 data bytes (24 in total). Only its
			// first three values differ between the two modes.
			bw.Write((ushort)0x40);
			bw.Write((ushort)0xF11E);
			bw.Write((int)(16));
			if (hfContainer)
			{
				bw.Write((int)0x0000FFFF);
				bw.Write((int)0x00000000);
				bw.Write((int)0x00808080);
			}
			else
			{
				bw.Write((int)0x0800000D);
				bw.Write((int)0x0800000C);
				bw.Write((int)0x08000017);
			}
			bw.Write((int)0x100000F7);
			// The list stored here is what ObjectWrite indexes, and the header/footer list is
			// swapped in by the sheet-level writer.
			if (hfContainer)
				Book._hfImages = imgs;
			else
				Book._images = imgs;

			//write last offsets to containers:
			int drawingLen = (int)bw.BaseStream.Length;
			// A negative value becomes -val - pos + 0x41. A positive one becomes the length to the
			// end minus the 50-byte tail and the 4-byte field (0x36), plus val. Example: a
			// 300-byte stream with the group placeholder 50 at position 4 gives 300 - 4 - 54 + 50
			// = 292.
			foreach (int offsetPos in pos)
			{
				int val = new BinaryReader(bw.BaseStream) { BaseStream = { Position = offsetPos } }.ReadInt32();
				bw.BaseStream.Position = offsetPos;
				bw.Write(val < 0 ? -val - offsetPos + 0x41 : drawingLen - offsetPos - 0x36 + val);
			}
		}

		/// <summary>
		/// Writes one shape's Sp container into a sheet's drawing stream, recording placeholder
		/// positions in pos. With first set it also opens the Dg and group containers. With a null
		/// _shape only those headers are written.
		/// </summary>
		private void WriteDrawingXml(BinaryWriter bw, List<int> pos, bool first, bool headerFooter)
		{
			XLSheet ws = (XLSheet)_owner;
			// The count also includes shapes parsed from MSODRAWING records already in the sheet's
			// table.
			int shapesCount = headerFooter ? Sheet.DrawingExCount : ws.Shapes.Count + ws.Comments.Count;
			int dgsheetindex = Book.Sheets.Count;
			if (ws._opaqueTable != null)
				foreach (OpaqueRecord opaque in ws._opaqueTable)
				{
					if (opaque.Code == BiffCode.MSODRAWING)
					{
						foreach (XLShape sh in opaque.Shapes)
							shapesCount++;
					}
				}

			//id for groupbox and textbox for comment:
			int sheetSpid = 1024 + dgsheetindex;
			int optLen = 0;
			byte[] hlink = null;
			// SortedList keeps property ids ascending, so option entries are written in id order.
			SortedList sp = new SortedList();
			if (_shape != null)
			{
				if (headerFooter)
				{
					// Book._images is swapped temporarily so CreateProperties resolves picture
					// indexes against the header/footer images, then it is restored.
					List<Image> images = Book._images;
					Book._images = Book._hfImages;
					_shape.CreateProperties(sp);
					Book._images = images;
					if (!sp.ContainsKey(Properties.Fill))
						sp.Add(Properties.Fill, PropertiesValues.Fill);
				}
				else
				{
					_shape.CreateProperties(sp);
				}
				// Non-opaque shapes with a positive line width get the line-flags property added
				// or overwritten.
				if (_shape.LineWidth > 0 && !(_shape is XLOpaqueShape))
				{
					int lFlags = _shape.LineWidth > 0 ? PropertiesValues.LineFlags : PropertiesValues.LineFlagsWithoutLine;
					if (sp.ContainsKey(Properties.LineFlags))
						sp[Properties.LineFlags] = lFlags;
					else
						sp.Add(Properties.LineFlags, lFlags);
				}

				if (_shape is XLPictureShape)
				{
					// Complex string properties store their byte length: UTF-16 plus a terminator.
					// Example: "Pic" gives 2 * (1 + 3) = 8. optLen sums these bytes so they can be
					// excluded from the entry count.
					int val = 2 * (1 + ((XLPictureShape)_shape).FileName.Length);
					sp.Add(Properties.PictureFileName, val);
					optLen += val;
				}
				if (_shape.Name != string.Empty)
				{
					int val = 2 * (1 + _shape.Name.Length);
					sp.Add(Properties.Name, val);
					optLen += val;
				}
				if (!headerFooter)
				{
					if (_shape.Description != string.Empty)
					{
						int val = 2 * (1 + _shape.Description.Length);
						sp.Add(Properties.AltName, val);
						optLen += val;
					}
				}
				if (_shape.Hyperlink != string.Empty)
				{
					hlink = XLHyperlink.GetLinkBuffer(_shape.Hyperlink);
					optLen += hlink.Length;
					ushort pidHlink = Properties.HlinkAction;
					sp.Add(pidHlink, hlink.Length);
					if (!sp.ContainsKey(Properties.HlinkUrl))
						sp.Add(Properties.HlinkUrl, PropertiesValues.HlinkUrl);
				}
			}

			if (first)
			{
				//Dg container record header:
				bw.Write((ushort)0xF);
				bw.Write((ushort)0xF002);
				pos.Add((int)bw.BaseStream.Position);
				// A placeholder of 0 is a custom offset, patched to the length up to the end of
				// the whole drawing run.
				bw.Write((int)0);

				//Dg record header:
				bw.Write((ushort)0x10);
				bw.Write((ushort)0xF008);
				bw.Write((int)8); //count
				bw.Write(1 + shapesCount);
				bw.Write(sheetSpid);

				//Spgr container record header:
				bw.Write((ushort)0xF);
				bw.Write((ushort)(BiffCode.MSOFBTSPGRCONTAINER));
				pos.Add((int)bw.BaseStream.Position);
				bw.Write((int)0);
			}

			//Sp container record header:
			bw.Write((ushort)0xF);
			bw.Write((ushort)0xF004);
			// The group's Sp container is 40 bytes (a 24-byte Spgr plus a 16-byte Sp). The
			// position here is 36 in a sheet stream, or 50 after the 14-byte header/footer prefix,
			// and both expressions yield 40.
			if (first)
			{
				if (headerFooter)
					bw.Write((int)bw.BaseStream.Position - 10);
				else
					bw.Write((int)bw.BaseStream.Position + 4);
			}
			else if (headerFooter)
			{
				// Header/footer containers are sized directly: 16 (Sp) + 8 (OPT header) + 6 per
				// entry + complex bytes + 16 (anchor) = 40 + optLen + 6 * count.
				bw.Write(40 + optLen + sp.Count * 6);
			}
			else
			{
				pos.Add((int)bw.BaseStream.Position);
				bw.Write(_shape != null && _shape.IsClientTextbox ? -2 : -1);
			}

			if (first)
			{
				//Spgr record header:
				bw.Write((ushort)1);
				bw.Write((ushort)(BiffCode.MSOFBTSPGR));
				bw.Write((int)(16)); //count
				for (int i = 0; i < 16; i++)
					bw.Write((byte)0);

				//Sp record header of the group:
				bw.Write((ushort)2);
				bw.Write((ushort)(BiffCode.MSOFBTSP));
				bw.Write((int)(8)); //count
				// The group shape uses id 1024 with fixed flags; the 16 zero bytes above are the
				// group's bounds.
				bw.Write((ushort)1024);
				bw.Write((int)0x00050000);
				bw.Write((ushort)0);

				if (_shape != null)
				{
					//Sp container record header:
					bw.Write((ushort)0xF);
					bw.Write((ushort)0xF004);
					if (headerFooter)
					{
						bw.Write(40 + optLen + sp.Count * 6);
					}
					else
					{
						pos.Add((int)bw.BaseStream.Position);
						bw.Write(_shape.IsClientTextbox ? -2 : -1);
					}
				}
			}

			if (_shape == null)
				return;

			//Sp record header
			bw.Write((ushort)(((int)_shape.ShapeType << 4) | 0x2)); //instance = ShapeType
			bw.Write((ushort)(BiffCode.MSOFBTSP));
			bw.Write((int)(8)); //count
			// The id is combined with 0x0400 by OR, for example id 3 becomes 0x0403.
			bw.Write((ushort)(0x0400 | _shape.Id));
			bw.Write((int)0x0A000000);
			bw.Write((ushort)0);

			using (MemoryStream stOpt = new MemoryStream())
			{
				using (BinaryWriter bwOpt = new BinaryWriter(stOpt))
				{
					//options:
					foreach (ushort pid in sp.Keys)
					{
						// Property 0x104 is marked with 0x4000. The string and hyperlink
						// properties are marked 0xC000 and their values are byte lengths of data
						// appended after the entries.
						switch (pid)
						{
							case 0x104:
								bwOpt.Write((ushort)(pid | 0x4000));
								break;
							case Properties.PictureFileName:
							case Properties.Name:
							case Properties.AltName:
							case Properties.HlinkAction:
								bwOpt.Write((ushort)(pid | 0xC000));
								break;
							default:
								bwOpt.Write((ushort)(pid));
								break;
						}
						bwOpt.Write((int)(sp[pid]));
					}

					//complex data:
					if (_shape is XLPictureShape)
					{
						bwOpt.Write(Encoding.Unicode.GetBytes(((XLPictureShape)_shape).FileName));
						bwOpt.Write((ushort)0);
					}
					if (_shape.Name != string.Empty)
					{
						bwOpt.Write(Encoding.Unicode.GetBytes(_shape.Name));
						bwOpt.Write((ushort)0);
					}
					if (!headerFooter && _shape.Description != string.Empty)
					{
						bwOpt.Write(Encoding.Unicode.GetBytes(_shape.Description));
						bwOpt.Write((ushort)0);
					}
					if (hlink != null && hlink.Length > 0)
						bwOpt.Write(hlink);

					//write:
					int count = (int)stOpt.Length;
					bw.Write((ushort)(((count - optLen) / 6) << 4 | 0x3));
					bw.Write((ushort)(0xF00B)); //MSOFBTOPT
					bw.Write(count);
					bw.Write(stOpt.ToArray());
				}
			}

			//Client anchor:
			bw.Write((ushort)(0x0));
			bw.Write((ushort)(BiffCode.MSOFBTCLIENTANCHOR));
			if (headerFooter)
			{
				Rectangle rc = _shape.Rectangle;
				// Header/footer anchors are 8 bytes: the width and height converted from twips to
				// pixels.
				bw.Write(8);
				bw.Write(C1XLBook.TwipsToPixels(rc.Width));
				bw.Write(C1XLBook.TwipsToPixels(rc.Height));
			}
			else
			{
				// Cell indexes are clamped to the book's last row and column, or to 0x7FFF when
				// the sheet has no book.
				int lastRow = ws.Book != null ? ws.Book.MaxRows - 1 : 0x7FFF;
				int lastCol = ws.Book != null ? ws.Book.MaxColumns - 1 : 0x7FFF;
				int colOffset, rowOffset;
				// StartPoint and EndPoint are shifted by the size of the shape's Column and Row
				// before conversion to cell plus offset. The end search starts from the start cell
				// after removing that cell's size.
				int width = (int)ws.GetColumnWidth(_shape.Column);
				int height = (int)ws.GetRowHeight(_shape.Row);
				int right = _shape.EndPoint.X + width;
				int bottom = _shape.EndPoint.Y + height;
				ushort startCol = (ushort)Math.Min(ws.GetColumnForWidth(0, _shape.StartPoint.X + width, out colOffset), lastCol);
				ushort startRow = (ushort)Math.Min(ws.GetRowForHeight(0, _shape.StartPoint.Y + height, out rowOffset), lastRow);
				int startColOffset = ws.GetToDeltaX(startCol, colOffset);
				int startRowOffset = ws.GetToDeltaY(startRow, rowOffset);
				right -= (int)ws.GetColumnWidth(startCol);
				bottom -= (int)ws.GetRowHeight(startRow);
				ushort endCol = (ushort)Math.Min(ws.GetColumnForWidth(startCol, right, out colOffset), lastCol);
				ushort endRow = (ushort)Math.Min(ws.GetRowForHeight(startRow, bottom, out rowOffset), lastRow);
				int endColOffset = ws.GetToDeltaX(endCol, colOffset);
				int endRowOffset = ws.GetToDeltaY(endRow, rowOffset);
				// 18 bytes: the anchor type plus eight ushort cell/offset values.
				bw.Write(18);
				bw.Write((short)_shape.AnchorType);
				bw.Write((ushort)startCol);
				bw.Write((ushort)startColOffset);
				bw.Write((ushort)startRow);
				bw.Write((ushort)startRowOffset);
				bw.Write((ushort)endCol);
				bw.Write((ushort)endColOffset);
				bw.Write((ushort)endRow);
				bw.Write((ushort)endRowOffset);
			}

			// Sheet shapes end with an empty client-data record; header/footer shapes don't have
			// one.
			if (!headerFooter)
			{
				//ClientData record header
				bw.Write((ushort)0);
				bw.Write((ushort)(BiffCode.MSOFBTCLIENTDATA));
				bw.Write((int)(0)); //count
			}
		}

		#region Drawing type and new id builder
		/// <summary>
		/// Maps a blip type from GetBlipType to the code written after the BSE flags. Any type not
		/// listed throws ArgumentException.
		/// </summary>
		internal static ushort GetBlipCode(byte blipType)
		{
			switch (blipType)
			{
				case 0: return 0;
				case 2: return 0x3D40;
				case 3: return 0x2160;
				case 4: return 0x5420;
				case 5: return 0x46A0;
				case 6: return 0x6E00;
				case 7: return 0x7A80;
				default: throw new ArgumentException();
			}
		}

		/// <summary>
		/// == compares ImageFormat references, so formats obtained elsewhere, such as an image's
		/// RawFormat, are matched by Guid. EMF and WMF share type 2, and anything unrecognised
		/// falls back to 6 like PNG.
		/// </summary>
		internal static byte GetBlipType(ImageFormat format)
		{
			if (format == ImageFormat.Jpeg) return 5;
			else if (format == ImageFormat.Png) return 6;
			else if (format == ImageFormat.Emf) return 2;
			else if (format == ImageFormat.Wmf) return 2;
			else if (format.Guid.Equals(ImageFormat.Emf.Guid)) return 2;
			else if (format.Guid.Equals(ImageFormat.Wmf.Guid)) return 2;
			else if (format.Guid.Equals(ImageFormat.Jpeg.Guid)) return 5;
			else if (format.Guid.Equals(ImageFormat.Png.Guid)) return 6;
			else return 6;
		}
		#endregion

		#region  image -> Excel image (buffer)

		/// <summary>
		/// A Metafile is returned as is. Any other image is drawn into a new EMF sized to its pixel
		/// dimensions, referenced to a 1x1 bitmap's device context, which the finally block always
		/// releases.
		/// </summary>
		static Metafile GetMetafile(Image image)
		{
			if (image is Metafile)
				return (Metafile)image;

			Metafile mf;
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g0 = Graphics.FromImage(bmp))
			{
				IntPtr h = g0.GetHdc();
				try
				{
					RectangleF rc = new RectangleF(0, 0, image.Width, image.Height);
					mf = new Metafile(h, rc, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
					using (Graphics g = Graphics.FromImage(mf))
					{
						g.DrawImage(image, rc);
					}
				}
				finally
				{
					g0.ReleaseHdc(h);
				}
			}
			return mf;
		}

		/// <summary>
		/// Re-records the metafile as an EMF written into a memory stream and returns its bytes. It
		/// draws into the header Bounds, or into the full pixel size when the header is null or its
		/// bounds are empty.
		/// </summary>
		internal static byte[] MetafileToBuffer(Metafile mf)
		{
			byte[] buffer;
			using (MemoryStream stream = new MemoryStream())
			{
				using (Bitmap bmp = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(bmp))
				{
					IntPtr h = g.GetHdc();
					try
					{
						const float k = 1;
						MetafileHeader header = mf.GetMetafileHeader();
						Rectangle rc = header == null || header.Bounds.IsEmpty ? new Rectangle(0, 0, mf.Width, mf.Height) : header.Bounds;
						RectangleF rcf = new RectangleF(0, 0, mf.Width, mf.Height);
						using (Metafile emf = new Metafile(stream, h, rcf, MetafileFrameUnit.Pixel, EmfType.EmfOnly))
						using (Graphics gg = Graphics.FromImage(emf))
						{
							gg.DrawImage(mf, rc.X * k, rc.Y * k, rc.Width * k, rc.Height * k);
						}
					}
					finally
					{
						g.ReleaseHdc(h);
					}
				}
				// The bytes are read only after the recording Metafile and its Graphics have been
				// disposed.
				stream.Flush();
				buffer = stream.ToArray();
			}
			return buffer;
		}

		// used to write the image buffer:
		static internal byte[] ImageToBuffer(Image img)
		{
			return ImageToBuffer(img, OpaqueParser.GetImageFormat(GetBlipType(img.RawFormat)));
		}
		// used to write the image buffer:
		static internal byte[] ImageToBuffer(Image img, ImageFormat imgf)
		{
			// EMF and WMF both take the metafile path and come out as EMF bytes; other formats are
			// saved with Image.Save.
			if (imgf == ImageFormat.Emf || imgf == ImageFormat.Wmf)
			{
				return MetafileToBuffer(img as Metafile);
			}
			using (MemoryStream ms = new MemoryStream())
			{
				img.Save(ms, imgf);
				byte[] buffer = ms.ToArray();
				// The 14-byte BITMAPFILEHEADER is dropped so the buffer starts at the DIB header.
				// Example: a 1078-byte file becomes 1064 bytes.
				if (imgf == ImageFormat.Bmp)
				{
					// remove BITMAPFILEHEADER
					byte[] tmp = new byte[buffer.Length - 14];
					Array.Copy(buffer, 14, tmp, 0, tmp.Length);
					buffer = tmp;
				}
				return buffer;
			}
		}
		#endregion
	}
}
