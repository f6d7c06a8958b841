/*
 * Builds the binary drawing data that a workbook or one of its sheets needs on save, and appends
 * it as records to an opaque record list. For a book owner, Create replaces any MSODRAWINGGROUP
 * with one rebuilt by CreateDrawingGroup and, when a sheet has header or footer drawings, adds a
 * HEADERFOOTER record built by the same method in extended mode. For a sheet owner, it numbers
 * comment text boxes and writes MSODRAWING, OBJ, text box, CONTINUE and NOTE records per shape,
 * plus a HEADERFOOTER record for header and footer pictures. Size fields are written first with
 * temporary values whose offsets are collected, then overwritten once total lengths are known. The
 * _shape field carries the current shape between Create, XLSheetEscher and ObjectWrite. Picture
 * indexes written by ObjectWrite come from the image list that CreateDrawingGroup stores in the
 * book.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;

namespace C1.WPF.Excel
{
	/// <summary>
	/// This class creates opaque records for C1XLBook or XLSheet class.
	/// </summary>
	internal class OpaqueCreator
	{
		/// <summary>
		/// Receives every record built here; Create returns at once when it is null.
		/// </summary>
		private OpaqueRecordList _opaqueTable;
		/// <summary>
		/// Either a C1XLBook or an XLSheet; its type picks the branch Create runs and is what Book
		/// and Sheet are resolved from.
		/// </summary>
		private object _owner;
		/// <summary>
		/// The shape being serialized; XLSheetEscher and ObjectWrite read it instead of taking a
		/// parameter, so it is reassigned before each shape is written.
		/// </summary>
		private XLShape _shape;
		/// <summary>
		/// Highest shape Id seen by this instance; CreateDrawingGroup and the sheet branch of
		/// Create both raise it, and shapes with Id -1 take the next value above it.
		/// </summary>
		private int _maxShapeId = 0;

		internal OpaqueCreator(OpaqueRecordList opaqueTable, object owner)
		{
			_opaqueTable = opaqueTable;
			_owner = owner;
		}

		#region ** properties
		
		/// <summary>
		/// Resolves the workbook from either kind of owner, returning null for any other owner
		/// type.
		/// </summary>
		internal C1XLBook Book
		{
			get
			{
				if (_owner is C1XLBook) return ((C1XLBook)_owner);
				if (_owner is XLSheet) return ((XLSheet)_owner).Book;
				return null;
			}
		}

		/// <summary>
		/// Null when the owner is a book; the anchor code in XLSheetEscher depends on it.
		/// </summary>
		internal XLSheet Sheet
		{
			get
			{
				if (_owner is XLSheet) return ((XLSheet)_owner);
				return null;
			}
		}

		internal XLShape Shape
		{
			get { return _shape; }
		}
		
		#endregion

		#region ** public methods

		/// <summary>
		/// For a book owner, rebuilds the drawing group records; for a sheet owner, writes that
		/// sheet's drawing, object and note records. Records are appended to _opaqueTable in stream
		/// order, and the sizes inside them are patched afterwards by SetPositions.
		/// </summary>
		internal void Create()
		{
			if (_opaqueTable == null) return;

			if (_owner is C1XLBook)
			{
				// determine that we have comments or shapes in any sheet
				int count = 0;
				// count2 counts drawing records already stored in the sheets, kept apart from live
				// comments and shapes in count.
				int count2 = 0;
				bool hasHeaderFooter = false;
				foreach (XLSheet sheet in ((C1XLBook)_owner).Sheets)
				{
					if (sheet._opaqueTable != null) 
						foreach (OpaqueRecord opaque in sheet._opaqueTable)
						{
							if (opaque.Code == BiffCode.MSODRAWING)
								count2++;
						}
					if (sheet.HasDrawingEx) hasHeaderFooter = true;
					count += sheet.Comments.Count;
					count += sheet.Shapes.Count;
				}
				// When the only drawings are stored ones and the table already holds a group
				// record, count2 is cleared so that group is kept unchanged. Example: no comments
				// or shapes, three stored MSODRAWING records and an existing MSODRAWINGGROUP give
				// count2 = 0, so nothing is rebuilt.
				if (count == 0 && count2 > 0)
				{
					foreach (OpaqueRecord opaque in _opaqueTable)
					{
						if (opaque.Code == BiffCode.MSODRAWINGGROUP) count2 = 0;
					}
				}
				
				// we should remove old data if any
				if (count > 0 || count2 > 0)
				{
					// Only the first MSODRAWINGGROUP found is taken; the break ends enumeration
					// before the list is modified.
					OpaqueRecord opaque = null;
					foreach (OpaqueRecord op in _opaqueTable)
						if (op.Code == BiffCode.MSODRAWINGGROUP)
						{
							opaque = op;
							break;
						}

					if (opaque != null)
						_opaqueTable.Remove(opaque);
					
					// create MSODRAWINGGROUP opaque
					MemoryStream sw = new MemoryStream();
					using (BinaryWriter bw = new BinaryWriter(sw))
					{
						this.CreateDrawingGroup(bw, false);
						_opaqueTable.Add(BiffCode.MSODRAWINGGROUP, sw.ToArray());
					}
				}
				
				if (hasHeaderFooter)
				{
					// create HEADERFOOTER opaque
					MemoryStream sw = new MemoryStream();
					using (BinaryWriter bw = new BinaryWriter(sw))
					{
						// The fields written ahead of the extended drawing group match the
						// HEADERFOOTER prefix in the sheet branch, except that the last value here
						// is 2 where that one is 1.
						bw.Write((ushort)0x866);
						bw.Write((int)0);
						bw.Write((int)0);
                        bw.Write((ushort)0);
                        bw.Write((ushort)2);
						this.CreateDrawingGroup(bw, true);
						_opaqueTable.Add(BiffCode.HEADERFOOTER, sw.ToArray(), BiffCode.MSODRAWINGGROUP);
					}
				}
			} 

			else if (_owner is XLSheet)
			{
				// Comment Ids are forced to rise strictly from 1. Each comment keeps its own
				// positive Id only when it is at least the running maximum. Example: Ids 5, 0, 2
				// become 5, 6, 7, and ObjectId is set to the same values.
				int maxID = 1;
				XLSheet sheet = _owner as XLSheet;
				List<XLShape> opaqueShapes = new List<XLShape>();
				// Snapshot taken before any records are appended here; at the end its MSODRAWING
				// byte lengths are added to the total used for size patching.
				OpaqueRecordList opaqueRecords = (OpaqueRecordList)sheet._opaqueTable.Clone();

				// renumber comments
				if (sheet.Comments.Count > 0)
				{
					for (int i = 0; i < sheet.Comments.Count; i++)
					{
						XLComment comment = sheet.Comments[i];
						if (comment.TextBox._id <= 0) comment.TextBox._id = maxID;
						maxID = Math.Max(maxID, comment.TextBox._id);
						comment.TextBox._id = (comment.ObjectId = maxID);
						maxID++;
						opaqueShapes.Add(comment.TextBox);
					}
				}

				// Comment text boxes sit first in opaqueShapes and sheet shapes after them. The
				// later lookup of sheet.Comments by index i relies on this order.
				for (int i = 0; i < sheet.Shapes.Count; i++)
				{
					opaqueShapes.Add(sheet.Shapes[i]);
				}

				// create HEADERFOOTER opaque
				if (sheet.HasDrawingEx)
				{
					// find all pictures
					int sizeExDrawing = 0;
					// Collected in the order header left, center, right, then footer left, center,
					// right, keeping only picture shapes that hold an image.
					List<object> pictures = new List<object>();
					Dictionary<OpaqueRecord, List<int>> pos2 = new Dictionary<OpaqueRecord, List<int>>();
					XLPrintSettings ps = sheet.PrintSettings;
					if (ps != null)
					{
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
					
					// store information about pictures
					MemoryStream sw = new MemoryStream();
					using (BinaryWriter bw = new BinaryWriter(sw))
					{
						bw.Write((ushort)0x0866);
						bw.Write((int)0);
						bw.Write((int)0);
                        bw.Write((ushort)0);
                        bw.Write((ushort)1);

						List<int> positions = new List<int>();
						for (int i = 0; i < pictures.Count; i++)
						{
							// Header and footer pictures are numbered after the comments, since
							// maxID is already one past the last comment Id. Example: with
							// comments 1 and 2, pictures get 3, 4 and so on.
							_shape = (XLShape)pictures[i];
							_shape._id = maxID + i;
							// Only the first picture writes the container headers and records
							// their size-field offsets in positions; later pictures add only their
							// own shape container.
							this.XLSheetEscher(bw, positions, i == 0, true);
						}
						// The whole record length, including the leading prefix, is the total that
						// SetPositions counts down from.
						sizeExDrawing += (int)sw.Length;
						_opaqueTable.Add(BiffCode.HEADERFOOTER, sw.ToArray());
						pos2.Add(_opaqueTable.CurrentRecord, positions);
					}
					this.SetPositions(pos2, sizeExDrawing);
				}

				// create MSODRAWING opaque
				if (opaqueShapes.Count > 0)
				{
					int size = 0;
					Dictionary<OpaqueRecord, List<int>> pos = new Dictionary<OpaqueRecord, List<int>>();
					List<XLComment> comments = new List<XLComment>();
					// Raises _maxShapeId to the highest Id among comments and shapes before any
					// unnumbered shape is given one.
					foreach (XLShape s in opaqueShapes) _maxShapeId = Math.Max(_maxShapeId, s.Id);
					
					for (int i = 0; i < opaqueShapes.Count; i++)
					{
						_shape = opaqueShapes[i];
						// An Id of -1 marks a shape with no identity yet. It takes the next number
						// above the highest Id among this sheet's shapes and comments.
						if (_shape.Id == -1)
						{
							_maxShapeId++;
							_shape._id = _maxShapeId;
						}
						
						MemoryStream sw = new MemoryStream();

						using (BinaryWriter bw = new BinaryWriter(sw))
						{
							List<int> positions = new List<int>();
                            
							// Only the first shape opens the drawing and group containers, whose
							// sizes must cover every later MSODRAWING record of this sheet.
							this.XLSheetEscher(bw, positions, i == 0, false);

							// Only MSODRAWING bytes go into size; OBJ, text box, CONTINUE and NOTE
							// records are left out of the total used for the container sizes.
							size += (int)sw.Length;
							_opaqueTable.Add(BiffCode.MSODRAWING, sw.ToArray(), _shape.LinkRecord);
							pos.Add(_opaqueTable.CurrentRecord, positions);
						}

						sw = new MemoryStream();
						using (BinaryWriter bw = new BinaryWriter(sw))
						{
							this.ObjectWrite(bw);
							_opaqueTable.Add(BiffCode.OBJ, sw.ToArray(), _shape.LinkRecord);
						}

						if (_shape.IsClientTextbox)
						{
							sw = new MemoryStream();
							using (BinaryWriter bw = new BinaryWriter(sw))
							{
								// A drawing record of header only, eight bytes, follows the OBJ
								// for client text box shapes. A -2 size value makes SetPositions
								// count it into the preceding shape container.
								bw.Write((ushort)0);
								bw.Write((ushort)61453);
								bw.Write((int)0);
								size += (int)sw.Length;
								_opaqueTable.Add(BiffCode.MSODRAWING, sw.ToArray(), _shape.LinkRecord);
							}

							// Because comment text boxes were added to opaqueShapes first, an
							// index below Comments.Count identifies the comment that owns this
							// text box.
							if (i < sheet.Comments.Count)
							{
								XLComment comment = sheet.Comments[i];
								comments.Add(comment);
								// Appends the text box record and its text and run CONTINUE
								// records, all linked to the comment's text box LinkRecord.
								this.Create(comment);
							}
						}
					}
					// write notes
					foreach (XLComment comment in comments)
					{
						// NOTE records are written after all drawing records, in the order the
						// comments were met.
						MemoryStream ms = new MemoryStream();
						using (ms)
						{
							var w = new BiffWriter(ms);
							comment.Save(w);

							var arr = ms.ToArray();
							// The first four bytes of the BiffWriter output are dropped, and the
							// record code is given to Add separately.
							byte[] outputData = new byte[arr.Length - 4];
							Array.Copy(arr, 4, outputData, 0, outputData.Length);
							
							_opaqueTable.Add(BiffCode.NOTE, outputData);
						}
					}

					// Stored drawing records are added to size so the container lengths also cover
					// them.
					foreach (OpaqueRecord opaque in opaqueRecords)
					{
						if (opaque.Code == BiffCode.MSODRAWING)
							size += opaque.Buffer.Length;
					}
					this.SetPositions(pos, size);
				}
			}
		}

		/// <summary>
		/// Builds the text box record for one comment and two CONTINUE records, one with the text
		/// and one with the formatting runs. All three are linked to the text box's LinkRecord so
		/// they sit with its drawing records.
		/// </summary>
		private void Create(XLComment comment)
		{
			OpaqueRecord opaque = comment.TextBox.LinkRecord;

			XLRichText rich = new XLRichText(this.Book);
			string text = comment.TextBox.Text;
			// Text that begins with an RTF header is parsed as RTF; any other text is taken as
			// plain.
			if (text.StartsWith("{\\rtf1")) rich.Rtf = text;
			else rich.Text = text;

			// Adds an empty run at position 0 when there is none, so at least one run entry is
			// written.
			if (rich.Runs.Count == 0) rich.Runs.Add(0, 0);

			// Horizontal alignment goes from bit 1 and vertical alignment from bit 4, and Locked
			// adds 0x200. Example: HorizAlign 2, VertAlign 1 and locked give 4 | 16 | 0x200 =
			// 0x214.
			int options = 0;
			options |= ((short)comment.TextBox.HorizAlign) << 1;
			options |= ((short)comment.TextBox.VertAlign) << 4;
			options |= comment.TextBox.Locked ? 0x200 : 0;

			// Write MSOTXBOX
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter bw = new BinaryWriter(ms))
				{
					bw.Write((ushort)options);
					bw.Write((ushort)comment.TextBox.Orientation);
					bw.Write((ushort)0);
					bw.Write((ushort)0);
					bw.Write((ushort)0);
					bw.Write((ushort)rich.Text.Length);
					// Byte length of the run data, at 8 bytes per run plus one 8-byte terminator;
					// two runs give 24.
					bw.Write((ushort)((rich.Runs.Count + 1) * 8));
					bw.Write((int)0);
					_opaqueTable.Add(BiffCode.MSOTEXTBOX, ms.ToArray(), opaque);
				}
			}

			// Write MSOTXBOX CONTINUE text
			using (MemoryStream ms = new MemoryStream())
			{
				BiffWriter w = new BiffWriter(ms);
				w.Open(BiffCode.CONTINUE);
				w.Write(this.Book, rich.Text);
				w.Close();

				byte[] arr = ms.ToArray();
				// The first six bytes of the BiffWriter output are removed, and the rest becomes
				// the CONTINUE body.
				byte[] outputData = new byte[arr.Length - 6];
				Array.Copy(arr, 6, outputData, 0, outputData.Length);

				_opaqueTable.Add(BiffCode.CONTINUE, outputData, opaque);
			}

			// Write MSOTXBOX CONTINUE runs
			using (MemoryStream ms = new MemoryStream())
			{
				using (BinaryWriter bw = new BinaryWriter(ms))
				{
					foreach (int run in rich.Runs.Keys)
					{
						// When the first run does not start at 0, an all-zero 8-byte entry is
						// written before it, so the run list begins at position 0.
						if (ms.Length == 0 && run != 0)
						{
							bw.Write((int)0);
							bw.Write((int)0);
						}
						// Each run entry is 8 bytes: start position, run value, then four zero
						// bytes.
						bw.Write((ushort)run);
						bw.Write((ushort)rich.Runs[run]);
						bw.Write((int)0);
					}

					// terminator
					bw.Write((ushort)rich.Text.Length);
					bw.Write((ushort)32767);
					bw.Write((int)0);

					_opaqueTable.Add(BiffCode.CONTINUE, ms.ToArray(), opaque);
				}
			}
		}

		/// <summary>
		/// Overwrites the 4-byte size fields in each record's buffer in place, since the
		/// MemoryStream wraps the record's own array. A value of -1 becomes the bytes after the
		/// field to the end of this buffer. A value of -2 becomes 8 more than that, for the
		/// header-only record after a text box. Any other value v becomes length - index - 4 + v,
		/// and length then drops by the buffer's size. Example: length 300 and a 100-byte first
		/// buffer with v = 0 at index 2 give 294, and the next buffer sees length 200.
		/// </summary>
		private void SetPositions(Dictionary<OpaqueRecord, List<int>> dic, int length)
		{
			foreach (OpaqueRecord opaque in dic.Keys)
			{
				List<int> pos = dic[opaque];
				using (MemoryStream ms = new MemoryStream(opaque.Buffer))
				using (BinaryReader br = new BinaryReader(ms))
				using (BinaryWriter bw = new BinaryWriter(ms))
				{
					foreach (int index in pos)
					{
						br.BaseStream.Position = index;
						int size = br.ReadInt32();
						bw.BaseStream.Position = index;
						if (size == -1)
						{
							bw.Write((int)ms.Length - index - 4);
						}
						else if (size == -2)
						{
							bw.Write((int)ms.Length - index + 4);
						}
						else
						{
							bw.Write(length - index - 4 + size);
						}
					}
					length -= (int)ms.Length;
				}
			}
		}

		/// <summary>
		/// Writes the OBJ record body for _shape: a 0x15 subrecord of 0x12 bytes holding an object
		/// kind and Id, then a part specific to the shape's class, then four zero bytes.
		/// </summary>
		internal void ObjectWrite(System.IO.BinaryWriter bw)
		{
			bw.Write((UInt16)0X0015);
			bw.Write((UInt16)0X12);

            //write Cmo
            switch (_shape.ShapeType)
            {
                // The object kind depends on ShapeType. Rectangles and text boxes anchored as
                // comments get a kind of their own.
                case ShapeType.PictureFrame:
                    bw.Write((ushort)8);
                    break;
                case ShapeType.Rectangle:
                case ShapeType.RoundRectangle:
                case ShapeType.TextBox:
                    if(_shape.AnchorType == AnchorType.Comment)
                        bw.Write((ushort)25);
                    else
                        bw.Write((ushort)6);
                    break;
                default:
                    bw.Write((ushort)30);
                    break;
            }
            
			bw.Write((UInt16)_shape.Id);
            // Only the low 16 bits of ObjectOptionFlags are written.
            bw.Write((UInt16)(Int16)_shape.ObjectOptionFlags);
			long optionFlags = _shape.ObjectOptionExFlags;
			// The 64-bit extra flags are split high word first. Example: 0x0000000100000002 writes
			// 1 and then 2.
			bw.Write((UInt32)(optionFlags >> 32));
			bw.Write((UInt32)(optionFlags & 0xFFFFFFFF));
			bw.Write((UInt32)0);

			if (_shape is XLPictureShape)
			{
				bw.Write((UInt16)0x7);
				bw.Write((UInt16)2);
				bw.Write((UInt16)0xFFFF);
				bw.Write((UInt16)0x8);
				bw.Write((UInt16)2);
				// The picture's 1-based position in Book._images, the list CreateDrawingGroup
				// stores. An image missing from it gives IndexOf -1, so 0 is written.
				bw.Write((UInt16)(1 + Book._images.IndexOf(((XLPictureShape)_shape).Image)));
			}
			else if (_shape is XLCommentShape)
			{
				bw.Write((UInt16)0xD);
				bw.Write((UInt16)0x16);
				bw.Write((UInt32)3994718396);
				bw.Write((UInt32)1143117574);
				bw.Write((UInt32)1399022503);
				bw.Write((UInt32)2401036528);
				bw.Write((UInt16)0);
				bw.Write((UInt32)0X10);
			}
			else if (_shape is XLOpaqueShape)
			{
				// Stored subrecords are written back as type, length and data, in the order the
				// dictionary gives its keys.
				var dic = ((XLOpaqueShape)_shape).SubTypes;
				foreach (ObjectSubType subType in dic.Keys)
				{
					byte[] buffer = dic[subType];
					bw.Write((UInt16)subType);
					bw.Write((UInt16)buffer.Length);
					bw.Write(buffer);
				}
			}

			// write ftEnd
			bw.Write((UInt32)0);
		}
		#endregion

		#region ** private methods

		/// <summary>
		/// Builds the drawing group: a first pass over all sheets counts shapes and gathers
		/// distinct images, then the group, image store, group shape and menu color records are
		/// written, and their size fields are patched at the end. Only sheets with shapes advance
		/// sheetNumber, so a sheet without shapes has its shapeCounts slot reused. Example: sheets
		/// with 2, 0 and 1 shapes give shapeCounts {0: 2, 1: 1} and sheetNumber 2.
		/// </summary>
		private void CreateDrawingGroup(BinaryWriter bw, bool extended)
		{
			// In extended mode drawingNumber starts at 1 and is not raised by the sheet pass;
			// otherwise it counts every shape, comment and stored shape.
			int drawingNumber = extended ? 1 : 0;
			int sheetNumber = 0;
			List<int> positions = new List<int>();
			Dictionary<int, int> shapeCounts = new Dictionary<int, int>();
			Guid id;
			Dictionary<WriteableBitmap, int> images = new Dictionary<WriteableBitmap, int>();
			List<WriteableBitmap> imageAray = new List<WriteableBitmap>();

			// process all sheets
			foreach (XLSheet sheet in this.Book.Sheets)
			{
				shapeCounts[sheetNumber] = 0;
				if (extended)
				{
					#region *** extended ***
					XLPrintSettings ps = sheet.PrintSettings;
					if (ps != null)
					{
						List<WriteableBitmap> temp = new List<WriteableBitmap>();
						if (ps.HeaderPictureLeft is XLPictureShape && ((XLPictureShape)ps.HeaderPictureLeft).Image != null)
						{
							temp.Add(((XLPictureShape)ps.HeaderPictureLeft).Image);
							// Raises _maxShapeId to at least the picture's Id and the number of
							// pictures found so far on this sheet.
							_maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.HeaderPictureLeft).Id, temp.Count), _maxShapeId);
						}
						if (ps.HeaderPictureCenter is XLPictureShape && ((XLPictureShape)ps.HeaderPictureCenter).Image != null)
						{
							temp.Add(((XLPictureShape)ps.HeaderPictureCenter).Image);
							_maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.HeaderPictureCenter).Id, temp.Count), _maxShapeId);
						}
						if (ps.HeaderPictureRight is XLPictureShape && ((XLPictureShape)ps.HeaderPictureRight).Image != null)
						{
							temp.Add(((XLPictureShape)ps.HeaderPictureRight).Image);
							_maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.HeaderPictureRight).Id, temp.Count), _maxShapeId);
						}
						if (ps.FooterPictureLeft is XLPictureShape && ((XLPictureShape)ps.FooterPictureLeft).Image != null)
						{
							temp.Add(((XLPictureShape)ps.FooterPictureLeft).Image);
							_maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.FooterPictureLeft).Id, temp.Count), _maxShapeId);
						}
						if (ps.FooterPictureCenter is XLPictureShape && ((XLPictureShape)ps.FooterPictureCenter).Image != null)
						{
							temp.Add(((XLPictureShape)ps.FooterPictureCenter).Image);
							_maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.FooterPictureCenter).Id, temp.Count), _maxShapeId);
						}
						if (ps.FooterPictureRight is XLPictureShape && ((XLPictureShape)ps.FooterPictureRight).Image != null)
						{
							temp.Add(((XLPictureShape)ps.FooterPictureRight).Image);
							_maxShapeId = Math.Max(Math.Max(((XLPictureShape)ps.FooterPictureRight).Id, temp.Count), _maxShapeId);
						}

						// An image used several times is stored once in imageAray, and images
						// counts its uses; that count is later written as cRef.
						foreach (var v in temp)
						{
							if (images.ContainsKey(v))
							{
								images[v]++;
							}
							else
							{
								imageAray.Add(v);
								images.Add(v, 1);
							}
							shapeCounts[sheetNumber]++;
						}
					}
					#endregion
				}
				else
				{
					foreach (XLShape shape in sheet.Shapes)
					{
						_maxShapeId = Math.Max(shape.Id, _maxShapeId);
						
						XLPictureShape picture = shape as XLPictureShape;
						if (picture != null && picture.Image != null)
						{
							if (images.ContainsKey(picture.Image))
							{
								images[picture.Image]++;
							}
							else
							{
								imageAray.Add(picture.Image);
								images.Add(picture.Image, 1);
							}
						}
						shapeCounts[sheetNumber]++;
						drawingNumber++;
					}
					foreach (XLComment comment in sheet.Comments)
					{
						_maxShapeId = Math.Max(comment.TextBox.Id, _maxShapeId);
						shapeCounts[sheetNumber]++;
						drawingNumber++;
					}
					if (sheet._opaqueTable != null)
					{
						foreach (OpaqueRecord record in sheet._opaqueTable)
						{
							if (record.Code == BiffCode.MSODRAWING)
							{
								foreach (XLShape shape in record.Shapes)
								{
									_maxShapeId = Math.Max(shape.Id, _maxShapeId);
									shapeCounts[sheetNumber]++;
									drawingNumber++;
								}
							}
						}
					}
				}
				if (shapeCounts[sheetNumber] > 0) sheetNumber++;
			}

			// MS EscherDggContainer
			bw.Write((ushort)0xF);
			bw.Write((ushort)0xF000); // type == F000
			// Offset of the container size field, kept for the patch loop at the end. The 50
			// written now, less 54, gives a size of dataPos - index - 4, which covers everything
			// after the field.
			positions.Add((int)bw.BaseStream.Position);
			bw.Write((int)50);

			// MS EscherDgg
			bw.Write((ushort)0);
			bw.Write((ushort)61446);

			// The group body is built in a separate stream so its length can be written ahead of
			// it.
			BinaryWriter dw = new BinaryWriter(new MemoryStream());
			dw.Write(Math.Max(_maxShapeId, drawingNumber));
			dw.Write(1 + sheetNumber); // num of clusters
			dw.Write(drawingNumber + sheetNumber); // shapeid
			dw.Write(sheetNumber); // num of drawings
			// One pair for each sheet that has shapes: its 1-based drawing number and its shape
			// count plus one.
			for (int i = 0; i < sheetNumber; i++)
			{
				dw.Write(1 + i); // drawing pointer
				dw.Write(1 + shapeCounts[i]); // shape counts
			}
			bw.Write((int)dw.BaseStream.Length);
			bw.Write(((MemoryStream)((BinaryWriter)dw).BaseStream).ToArray());
			dw.Close();

			// MS EscherBStoreContainer
			if (imageAray.Count > 0)
			{
				// The image count goes in the upper 12 bits. Example: 3 images give (3 << 4) | 0xF
				// = 0x3F.
				bw.Write((ushort)((imageAray.Count << 4) | 0xF)); // count has inst
				bw.Write((ushort)0xF001); // type == F001
				positions.Add((int)bw.BaseStream.Position);
				// After the patch this becomes dataPos - index - 54 + value. The 0 leaves out the
				// 50 bytes of group shape and menu color records that follow. The 26 used in
				// extended mode leaves out only the 24-byte menu color record.
				bw.Write(extended ? 12 + 2 * 7 : 0);

				foreach (var v in imageAray)
				{
					// MS EscherBStoreEntry
					int startPos = (int)bw.BaseStream.Position;
					// Each distinct image is encoded once, and its blip type is 5 for JPEG and 6
					// for anything else.
					ImageFormat baseset = OpenXmlWriter.GetBaseImageFormat(v);
					byte[] buffer = ImageToBuffer(v, baseset);
					int dataLength = buffer.Length;
					bw.Write((ushort)((GetBlipType(baseset) << 4) | 0x2));
					bw.Write((ushort)61447);
					positions.Add((int)bw.BaseStream.Position);
					// A negative value tells the patch loop to use -size - index + 65. Here index
					// is startPos + 4, so the result is dataLength + 61, the entry body plus the
					// embedded blip record.
					bw.Write((int)-dataLength - startPos); // meaning that blip data follows this record
					bw.Write(GetBlipType(baseset)); // BLIP MIME type
					bw.Write(GetBlipType(baseset));// btWin32
					id = Guid.NewGuid();
					bw.Write(id.ToByteArray());
					bw.Write((ushort)255);
					positions.Add((int)bw.BaseStream.Position);
					// At index startPos + 28 the patch gives dataLength + 25: the blip's 8-byte
					// header, 16-byte id, one tag byte and the image data.
					bw.Write((int)-dataLength - startPos + 12);
					bw.Write(images[v]); // cRef
					bw.Write((int)0); // foDelay == 0
					bw.Write((byte)0); // unused1
					bw.Write((byte)0); // cbName

					byte flag = 0;
					if (images[v] > 1) flag |= 0x4; // linked BLIP
					bw.Write(flag); // unused2

					bw.Write((byte)0); // unused3

					// MS OfficeArtBlip
					bw.Write(GetBlipCode((byte)GetBlipType(baseset)));

					bw.Write((ushort)(0xF018 | GetBlipType(baseset)));
					// The blip record length is the 16-byte id, the tag byte and the image bytes.
					bw.Write((int)(buffer.Length + 17)); // size

					bw.Write(id.ToByteArray());
					bw.Write((byte)255);

					// write out the stream with data
					bw.Write(buffer);
				}
			}

			// OfficeArtFSPGR
			if (!extended)
			{
				bw.Write((ushort)51);
				bw.Write((ushort)61451);
				bw.Write((int)18);
				bw.Write((ushort)191);
				bw.Write((int)524296);
				bw.Write((ushort)385);
				bw.Write((uint)134217793);
				bw.Write((ushort)448);
				bw.Write((uint)134217792);
			}

			// MSO SplitMenuColors
			bw.Write((ushort)64);
			bw.Write((ushort)61726);
			bw.Write((int)16);
			if (extended)
			{
				bw.Write((uint)65535);
				bw.Write((uint)0);
				bw.Write((uint)8421504);
			}
			else
			{
				bw.Write((uint)134217741);
				bw.Write((uint)134217740);
				bw.Write((uint)134217751);
			}
			bw.Write((uint)268435703);

			// Later picture indexes refer to this list. XLSheetEscher swaps _hfImages into _images
			// while it builds header and footer picture properties.
			if (extended) Book._hfImages = imageAray;
			else Book._images = imageAray;

			// Fixing container and atom size fields
			int dataPos = (int)bw.BaseStream.Length;
			// Overwrites each collected size field in the same stream. Negative values mark image
			// entries and use the formula with 65; the others use dataPos - index - 54 + value, as
			// traced above.
			foreach (int index in positions)
			{
				BinaryReader br = new BinaryReader(bw.BaseStream);
				br.BaseStream.Position = index;
				int size = br.ReadInt32();
				bw.BaseStream.Position = index;
				bw.Write(size < 0 ? -size - index + 65 : dataPos - index - 54 + size);
			}
		}

		/// <summary>
		/// Writes the drawing records for _shape into bw. When first is set, it opens the drawing
		/// container, drawing record, group container and group shape, then the shape container
		/// with its shape record, property table and anchor. Size-field offsets go into positions
		/// for SetPositions. With no current shape, it stops after the headers.
		/// </summary>
		private void XLSheetEscher(BinaryWriter bw, List<int> positions, bool first, bool extended)
		{
			XLSheet sheet = _owner as XLSheet;
			// Shape count for the drawing record: header and footer drawings in extended mode,
			// otherwise shapes plus comments. Shapes in stored drawing records are added on top,
			// and one more is added when written, for the group shape.
			int count = extended ? sheet.DrawingExCount : sheet.Shapes.Count + sheet.Comments.Count;
			int sheetCount = this.Book.Sheets.Count;
			int index = this.Book.Sheets.IndexOf(sheet);
			if (sheet._opaqueTable != null)
			{
				foreach (OpaqueRecord record in sheet._opaqueTable)
				{
					if (record.Code == BiffCode.MSODRAWING)
					{
						count += record.Shapes.Count;
					}
				}
			}

			// OfficeArtDgContainer for sheet
			#region *** OfficeArtDgContainer ***
			{
				// Drawing id written into the drawing record; with 3 sheets it is 0x403.
				int size = 0x400 + sheetCount;

				// write information about all shapes in this sheet
				{
					int arraySize = 0;
					byte[] hyperlink = null;

					// determine other properties
					SortedList properties = new SortedList();
					if (_shape != null)
					{
						if (extended)
						{
							// CreateProperties is run against the header and footer image list,
							// and the book's own list is restored afterwards.
							List<WriteableBitmap> saved = this.Book._images;
							this.Book._images = this.Book._hfImages;
							_shape.CreateProperties(properties);
							this.Book._images = saved;
							if (!properties.ContainsKey((ushort)0x7F)) properties.Add((ushort)0x7F, 0x01000100);
						}
						else _shape.CreateProperties(properties);

						// line 
						if (_shape.LineWidth > 0 && !(_shape is XLOpaqueShape))
						{
							{
								int lineStyle = _shape.LineWidth > 0 ? 0x180018 : 0x180010;
								if (properties.ContainsKey((ushort)0x01FF))
									properties[(ushort)0x01FF] = lineStyle;
								else
									properties.Add((ushort)0x01FF, lineStyle);
							}
						}

						// add picture file name
						if (_shape is XLPictureShape)
						{
							// Each string property takes its UTF-16 length plus a 2-byte
							// terminator; "a.png" gives 12. arraySize sums these bytes, which
							// follow the fixed 6-byte entries.
							int propertySize = 2 * (1 + ((XLPictureShape)_shape).FileName.Length);
							properties.Add((ushort)0x105, propertySize);
							arraySize += propertySize;
						}
						if (_shape.Name != string.Empty)
						{
							int propertySize = 2 * (1 + _shape.Name.Length);
							properties.Add((ushort)0x380, propertySize);
							arraySize += propertySize;
						}
						// The description is neither counted nor written for extended shapes.
						if (!extended && _shape.Description != string.Empty)
						{
							int propertySize = 2 * (1 + _shape.Description.Length);
							properties.Add((ushort)0x381, propertySize);
							arraySize += propertySize;
						}
						if (_shape.Hyperlink != string.Empty)
						{
							hyperlink = XLHyperlink.GetLinkBuffer(_shape.Hyperlink);
							arraySize += hyperlink.Length;
							ushort code = 0x382;
							properties.Add(code, hyperlink.Length);
							if (!properties.ContainsKey((ushort)0x3BF)) properties.Add((ushort)0x3BF, 0x80008);
						}
					}

					// OfficeArtDgContainer
					if (first)
					{
						bw.Write((ushort)0xF);
						bw.Write((ushort)61442);
						positions.Add((int)bw.BaseStream.Position);
						// Written as 0 and patched by SetPositions to the bytes from here to the
						// end of all drawing bytes counted in its length.
						bw.Write((int)0);

						// OfficeArtFDG
						bw.Write((ushort)16);
						bw.Write((ushort)61448);
						bw.Write((int)8);
						bw.Write(1 + count);
						bw.Write(size); // drawing id

						// OfficeArtSpgrContainer
						bw.Write((ushort)0xF);
						bw.Write((ushort)61443);
						positions.Add((int)bw.BaseStream.Position);
						bw.Write((int)0);
					}

					// OfficeArtSpContainer
					bw.Write((ushort)0xF);
					bw.Write((ushort)61444);
					if (first)
					{
						if (extended) bw.Write((int)bw.BaseStream.Position - 10);
						else bw.Write((int)bw.BaseStream.Position + 4);
					}
					else if (extended) bw.Write((int)(40 + arraySize + properties.Count * 6));
					else
					{
						positions.Add((int)bw.BaseStream.Position);
						// Offset recorded for SetPositions; -2 makes room for the 8-byte record
						// written after a client text box.
						bw.Write((int)(_shape != null && _shape.IsClientTextbox ? -2 : -1));
					}

					// OfficeArtSpgr
					if (first)
					{
						bw.Write((ushort)1);
						bw.Write((ushort)61449);
						bw.Write((int)16);

						// Sixteen zero bytes form the group rectangle.
						for (int i = 0; i < 16; i++) bw.Write((byte)0);

						// OfficeArtFSP
						bw.Write((ushort)2);
						bw.Write((ushort)61450);
						bw.Write((int)8);
						bw.Write((ushort)1024);
						bw.Write((int)327680);
						bw.Write((ushort)0);

						// OfficeArtSpContainer first
						if (_shape != null)
						{
							bw.Write((ushort)0xF);
							bw.Write((ushort)61444);
							if (extended) bw.Write((int)(40 + arraySize + properties.Count * 6));
							else
							{
								positions.Add((int)bw.BaseStream.Position);
								bw.Write((int)(_shape.IsClientTextbox ? -2 : -1));
							}
						}
					}
					if (_shape == null) return;

					// OfficeArtFSP
					bw.Write((ushort)(((ushort)_shape.ShapeType << 4) | 0x02));
					bw.Write((ushort)61450);
					bw.Write((int)8);
					bw.Write((ushort)(1024 | _shape.Id));
					bw.Write((int)0xA000000);
					bw.Write((ushort)(0x0000));

					// OfficeArtFOPT
					using (MemoryStream generalMs = new MemoryStream())
					{
						using (BinaryWriter generalBw = new BinaryWriter(generalMs))
						{
							// The SortedList yields keys in ascending order, so the string entries
							// 0x105, 0x380, 0x381 and 0x382 match the order their data is appended
							// below. Their values are the byte lengths, and they carry 0xC000.
							foreach (ushort opt in properties.Keys)
							{
								switch (opt)
								{
									case 0x104:
										generalBw.Write((ushort)(opt | 0x4000));
										break;
									case 0x105:
									case 0x380:
									case 0x381:
									case 0x382:
										generalBw.Write((ushort)(opt | 0xC000));
										break;
									default:
										generalBw.Write((ushort)opt);
										break;
								}
								generalBw.Write((int)properties[opt]);
							}
							if (_shape is XLPictureShape)
							{
								generalBw.Write(System.Text.Encoding.Unicode.GetBytes(((XLPictureShape)_shape).FileName));
								generalBw.Write((ushort)0);
							}
							if (_shape.Name != string.Empty)
							{
								generalBw.Write(System.Text.Encoding.Unicode.GetBytes(_shape.Name));
								generalBw.Write((ushort)0);
							}
							if (!extended && _shape.Description != string.Empty)
							{
								generalBw.Write(System.Text.Encoding.Unicode.GetBytes(_shape.Description));
								generalBw.Write((ushort)0);
							}
							if (hyperlink != null && hyperlink.Length > 0)
							{
								generalBw.Write(hyperlink);
							}
							int generalLen = (int)generalMs.Length;
							// Property count is (generalLen - arraySize) / 6. Example: 4 entries
							// and 12 string bytes give (36 - 12) / 6 = 4, so the first field is
							// 0x43.
							bw.Write((ushort)((((generalLen - arraySize) / 6) << 4) + 0x3));
							bw.Write((ushort)61451);
							bw.Write(generalLen);
							bw.Write(generalMs.ToArray());
						}
					}

					// OfficeArtClientAnchor
					bw.Write((ushort)0);
					bw.Write((ushort)61456);
					#region *** client anchor ***
					{
						if (extended)
						{
							// Extended anchors hold only the width and height, converted from
							// twips to pixels.
							Rect r = _shape.Rectangle;
							bw.Write((int)8);
							bw.Write(C1XLBook.TwipsToPixels(r.Width));
							bw.Write(C1XLBook.TwipsToPixels(r.Height));
						}
						else
						{
							// Row and column indexes are capped at the book's limits, or at 32767
							// when there is no book.
							int maxRow = sheet.Book != null ? sheet.Book.MaxRows - 1 : 32767;
							int maxColumn = sheet.Book != null ? sheet.Book.MaxColumns - 1 : 32767;

							int width, height;
							ushort col = _shape.Column;
							ushort row = _shape.Row;

							// The width and height of the shape's own Column and Row are added to
							// its start and end points. The start cell is then searched from
							// column and row 0, and the end cell from the start cell after taking
							// off its size.
							width = this.Sheet.GetColumnWidth(col);
							height = this.Sheet.GetRowHeight(row);

							int x = (int)(_shape.EndPoint.X + width);
							int y = (int)(_shape.EndPoint.Y + height);

							ushort checkCol = (ushort)Math.Min(this.Sheet.GetColumnForWidth(0, (int)(_shape.StartPoint.X + width), out width), maxColumn);
							ushort checkRow = (ushort)Math.Min(this.Sheet.GetRowForHeight(0, (int)(_shape.StartPoint.Y + height), out height), maxRow);

							ushort startDeltaX = this.Sheet.GetToDeltaX(checkCol, width);
							ushort startDeltaY = this.Sheet.GetToDeltaY(checkRow, height);

							x -= this.Sheet.GetColumnWidth(checkCol);
							y -= this.Sheet.GetRowHeight(checkRow);

							ushort checkCol2 = (ushort)Math.Min(this.Sheet.GetColumnForWidth((int)checkCol, x, out width), maxColumn);
							ushort checkRow2 = (ushort)Math.Min(this.Sheet.GetRowForHeight((int)checkRow, y, out height), maxRow);

							ushort endDeltaX = this.Sheet.GetToDeltaX(checkCol2, width);
							ushort endDeltaY = this.Sheet.GetToDeltaY(checkRow2, height);

							// 18 bytes: the anchor flag plus eight 16-bit cell and offset values.
							bw.Write((int)0x12);

							// flag determines object positioning in Excel (moving and resizing), 
							// move together with the cells and resize if rows or columns are changed, 
							bw.Write((short)(ushort)_shape.AnchorType);

							// anchor column
							bw.Write(checkCol);
							bw.Write(startDeltaX);

							// anchor row
							bw.Write(checkRow);
							bw.Write(startDeltaY);

							// second anchor column
							bw.Write(checkCol2);
							bw.Write(endDeltaX);

							// second anchor row
							bw.Write(checkRow2);
							bw.Write(endDeltaY);
						}

						if (!extended)
						{
							// Non-extended shapes end with an empty client data record.
							bw.Write((ushort)0);
							bw.Write((ushort)61457);
							bw.Write((int)0);
						}
					}
					#endregion
				}
			}
			#endregion
		}
		#endregion

		#region ** helpers
		/// <summary>
		/// Maps a blip type to the instance value written before the blip record; any type not
		/// listed throws ArgumentException.
		/// </summary>
		internal static ushort GetBlipCode(byte blipType)
		{
			switch(blipType)
			{
				case 0x00: return 0x0000; 
				case 0x02: return 0x3D40; 
				case 0x03: return 0x2160; 
				case 0x04: return 0x5420; 
				case 0x05: return 0x46A0; 
				case 0x06: return 0x6E00; 
				case 0x07: return 0x7A80;
				default: throw new ArgumentException();
			}
		}

		/// <summary>
		/// JPEG maps to 5; PNG and every other format map to 6.
		/// </summary>
		internal static byte GetBlipType(ImageFormat format)
		{
			if (format == ImageFormat.Jpeg) return 5;
			if (format == ImageFormat.Png) return 6;
			return 6; // PNG
		}

		/// <summary>
		/// Encodes in the base format OpenXmlWriter reports for the image.
		/// </summary>
		internal static byte[] ImageToBuffer(WriteableBitmap img)
		{
			return ImageToBuffer(img, OpenXmlWriter.GetBaseImageFormat(img));
		}

		/// <summary>
		/// Encodes the bitmap as a single frame with the encoder for the given format and returns
		/// all of the encoded bytes.
		/// </summary>
		internal static byte[] ImageToBuffer(WriteableBitmap img, ImageFormat imgf)
		{
			BitmapEncoder encoder = null;
			switch (imgf)
			{
				case ImageFormat.Bmp:
					encoder = new BmpBitmapEncoder();
					break;
				case ImageFormat.Gif:
					encoder = new GifBitmapEncoder();
					break;
				case ImageFormat.Jpeg:
					encoder = new JpegBitmapEncoder();
					break;
				case ImageFormat.Png:
					encoder = new PngBitmapEncoder();
					break;
				default:
					// Unknown formats are encoded with the BMP encoder.
					encoder = new BmpBitmapEncoder();
					break;
			}
			byte[] buffer;
			using (MemoryStream ms = new MemoryStream())
			{
				encoder.Frames.Add(BitmapFrame.Create(img));
				encoder.Save(ms);
				buffer = ms.ToArray();
			}
			return buffer;
		}

		#endregion
	}
}
