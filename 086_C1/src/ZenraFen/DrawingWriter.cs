/*
 * Serializes the drawings of a workbook or a worksheet into BIFF records: shape containers, object
 * records, comment text, note records and the workbook-level drawing group with its picture store.
 * The owner given to the constructor picks the mode. For a Workbook, WriteRecords builds the
 * drawing group, plus a second group when some sheet has header/footer pictures. For a Worksheet,
 * it writes drawing, object and text records per shape, then note records. Length placeholders are
 * written first and their byte positions collected; FixupOffsets, or the tail of
 * WriteDrawingGroup, rewrites them once sizes are known. The shape field carries the current shape
 * into WriteShapeContainer and WriteShapeRecord, and a picture's image index depends on
 * LoadedImages filled by the workbook pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using C1.C1Zip;
using System.Collections;

namespace C1.ZenraFen
{
	internal class DrawingWriter
	{
		/// <summary>
		/// Collection that every generated record is inserted into; WriteRecords writes nothing
		/// when it is null.
		/// </summary>
		BiffRecordCollection records;
		/// <summary>
		/// Expected to be a Workbook or a Worksheet; any other object makes GetWorkbook return null
		/// and WriteRecords write nothing.
		/// </summary>
		object owner;
		/// <summary>
		/// Shape being serialized; WriteRecords sets it before each WriteShapeContainer or
		/// WriteShapeRecord call, and both read it instead of taking a parameter.
		/// </summary>
		Shape shape;
		/// <summary>
		/// Highest shape id seen by WriteDrawingGroup on this instance; WriteRecords also
		/// increments it to give an id to shapes whose Id() is -1.
		/// </summary>
		int lastShapeId;

		internal DrawingWriter(BiffRecordCollection records, object owner)
		{
			this.records = records;
			this.owner = owner;
		}

		/// <summary>
		/// Resolves the workbook from either kind of owner, going through Book() for a sheet.
		/// </summary>
		internal Workbook GetWorkbook()
		{
			if(this.owner is Workbook)
				return (Workbook)this.owner;
			else if(this.owner is Worksheet)
				return ((Worksheet)this.owner).Book();
			else
				return null;
		}

		internal Worksheet GetSheet()
		{
			if(this.owner is Worksheet)
				return (Worksheet)this.owner;
			else
				return null;
		}

		/// <summary>
		/// Exposes the shape currently being written to code that runs during serialization.
		/// </summary>
		internal Shape CurrentShape()
		{
			return this.shape;
		}

		internal void WriteRecords()
		{
			if(this.records == null)
				return;

			if(this.owner is Workbook)
			{
				// Tally over all sheets: drawingCount counts cached bl records, shapeCount adds
				// the two b() values of each sheet, and any sheet with HasFilters() calls for the
				// header/footer group.
				int shapeCount = 0;
				int drawingCount = 0;
				bool hasHeaderPictures = false;
				foreach (Worksheet sheet in ((Workbook)this.owner).Sheets())
				{
					if (sheet.RecordCache != null)
					{
						foreach (BiffRecord record in sheet.RecordCache)
						{
							if (record.Type == RecordType.bl)
								drawingCount++;
						}
					}
					if (sheet.HasFilters())
						hasHeaderPictures = true;
					shapeCount += sheet.Shapes().b();
					shapeCount += sheet.Protection().b();
				}
				// With no new shapes, cached drawings alone do not cause a new group when the
				// collection already holds a bk record.
				if (shapeCount == 0 && drawingCount > 0)
				{
					foreach(BiffRecord record in this.records)
					{
						if(record.Type == RecordType.bk)
						{
							drawingCount = 0;
						}
					}
				}
				if (shapeCount > 0 || drawingCount > 0)
				{
					// Only the first bk record is removed; the loop breaks right after Remove, so
					// enumeration never continues over the changed collection.
					foreach (BiffRecord record in this.records)
					{
						if (record.Type == RecordType.bk)
						{
							this.records.Remove(record);
							break;
						}
					}
					using (MemoryStream groupStream = new MemoryStream())
					{
						using (BinaryWriter groupWriter = new BinaryWriter(groupStream))
						{
							// The group is built in a buffer first so its whole byte array can be
							// inserted as one record of type 235.
							this.WriteDrawingGroup(groupWriter, false);
							this.records.InsertRecord((RecordType)235, groupStream.ToArray(), null);
						}
					}
				}
				if (hasHeaderPictures)
				{
					using (MemoryStream pictureStream = new MemoryStream())
					{
						using (BinaryWriter pictureWriter = new BinaryWriter(pictureStream))
						{
							// A 14-byte prefix (type 2150, two zero ints, a zero ushort and 2)
							// comes before the header/footer group, which is passed to
							// InsertRecordOfType together with type 235.
							pictureWriter.Write((ushort)2150);
							pictureWriter.Write(0);
							pictureWriter.Write(0);
							pictureWriter.Write((ushort)0);
							pictureWriter.Write((ushort)2);
							this.WriteDrawingGroup(pictureWriter, true);
							this.records.InsertRecordOfType((RecordType)2150, pictureStream.ToArray(), (RecordType)235);
						}
					}
				}
				return;
			}
			if(this.owner is Worksheet)
			{
				int nextId = 1;
				Worksheet sheet = (Worksheet)this.owner;
				List<Shape> shapes = new List<Shape>();
				// The cache is cloned here; its bl record lengths are added to the drawing total
				// after the new records are inserted.
				BiffRecordCollection cachedRecords = sheet.RecordCache != null ? (BiffRecordCollection)sheet.RecordCache.Clone() : null;
				if (sheet.Shapes().b() > 0)
				{
					for (int i = 0; i < sheet.Shapes().b(); i++)
					{
						Comment2 comment = sheet.Shapes().a(i);
						// Comment ids are made strictly increasing: an id of 0 or less becomes
						// nextId, and a smaller id is raised to nextId. Example: stored ids 0, 5,
						// 3 become 1, 5, 6 and nextId ends at 7.
						if(comment.Binding().ObjectId <= 0)
							comment.Binding().ObjectId = nextId;
						nextId = Math.Max(nextId, comment.Binding().ObjectId);
						comment.Order(nextId);
						comment.Binding().ObjectId = nextId;
						nextId++;
						shapes.Add(comment.Binding());
					}
				}
				// Protection() items follow the comments in the list, so an index below
				// Shapes().b() in the loop further down always names a comment.
				for (int i = 0; i < sheet.Protection().b(); i++)
				{
					shapes.Add(sheet.Protection().b(i));
				}
				if(sheet.HasFilters())
				{
					int pictureLength = 0;
					List<object> pictures = new List<object>();
					Dictionary<BiffRecord, List<int>> pictureOffsets = new Dictionary<BiffRecord, List<int>>();
					PageSetup pageSetup = sheet.FormatSettings();
					if (pageSetup != null)
					{
						if(pageSetup.HeaderLeftPicture() is PictureShape && ((PictureShape)pageSetup.HeaderLeftPicture()).GetPicture() != null)
						{
							pictures.Add(pageSetup.HeaderLeftPicture());
						}
						if(pageSetup.HeaderCenterPicture() is PictureShape && ((PictureShape)pageSetup.HeaderCenterPicture()).GetPicture() != null)
						{
							pictures.Add(pageSetup.HeaderCenterPicture());
						}
						if (pageSetup.HeaderRightPicture() is PictureShape && ((PictureShape)pageSetup.HeaderRightPicture()).GetPicture() != null)
						{
							pictures.Add(pageSetup.HeaderRightPicture());
						}
						if (pageSetup.FooterLeftPicture() is PictureShape && ((PictureShape)pageSetup.FooterLeftPicture()).GetPicture() != null)
						{
							pictures.Add(pageSetup.FooterLeftPicture());
						}
						if(pageSetup.FooterCenterPicture() is PictureShape && ((PictureShape)pageSetup.FooterCenterPicture()).GetPicture() != null)
						{
							pictures.Add(pageSetup.FooterCenterPicture());
						}
						if (pageSetup.FooterRightPicture() is PictureShape && ((PictureShape)pageSetup.FooterRightPicture()).GetPicture() != null)
						{
							pictures.Add(pageSetup.FooterRightPicture());
						}
					}
					using (MemoryStream pictureStream = new MemoryStream())
					{
						using (BinaryWriter pictureWriter = new BinaryWriter(pictureStream))
						{
							pictureWriter.Write((ushort)2150);
							pictureWriter.Write(0);
							pictureWriter.Write(0);
							pictureWriter.Write((ushort)0);
							// Same prefix as the workbook pass but ending in 1; offsets collected
							// below are positions in this stream, prefix included.
							pictureWriter.Write((ushort)1);
							List<int> offsets = new List<int>();
							// Pictures come in header left, center, right, then footer left,
							// center, right order, and each gets ObjectId nextId plus its index.
							// Only the first call opens the drawing and group containers. If no
							// picture qualifies, the record holds just the prefix.
							for (int i = 0; i < pictures.Count; i++)
							{
								this.shape = (Shape)pictures[i];
								this.shape.ObjectId = nextId + i;
								this.WriteShapeContainer(pictureWriter, offsets, i == 0, true);
							}
							pictureLength += (int)pictureStream.Length;
							this.records.InsertRecord((RecordType)2150, pictureStream.ToArray(), null);
							pictureOffsets.Add(this.records.GetCurrentRecord(), offsets);
						}
					}
					// The picture record forms its own drawing, so its own length is the total
					// span for the fixup.
					this.FixupOffsets(pictureOffsets, pictureLength);
				}
				if(shapes.Count > 0)
				{
					int drawingLength = 0;
					Dictionary<BiffRecord, List<int>> drawingOffsets = new Dictionary<BiffRecord, List<int>>();
					List<Comment2> comments = new List<Comment2>();
					// Per shape: a 236 record with its container, a 93 record with its object
					// data, and, with a text body, an 8-byte 236 record followed by the comment
					// text records.
					for (int i = 0; i < shapes.Count; i++)
					{
						this.shape = shapes[i];
						// An Id() of -1 means no id yet; the new id continues from lastShapeId,
						// which only WriteDrawingGroup on this same instance raises.
						if (this.shape.Id() == -1)
						{
							this.lastShapeId++;
							this.shape.ObjectId = this.lastShapeId;
						}
						using (MemoryStream shapeStream = new MemoryStream())
						{
							using (BinaryWriter shapeWriter = new BinaryWriter(shapeStream))
							{
								List<int> offsets = new List<int>();
								// Only the first shape opens the drawing and group containers;
								// later shapes emit just their own shape container.
								this.WriteShapeContainer(shapeWriter, offsets, i == 0, false);
								drawingLength += (int)shapeStream.Length;
								this.records.InsertRecord((RecordType)236, shapeStream.ToArray(), this.shape.Style());
								// GetCurrentRecord is read right after insertion so the offsets
								// are tied to the record just inserted.
								drawingOffsets.Add(this.records.GetCurrentRecord(), offsets);
							}
						}
						using (MemoryStream objectStream = new MemoryStream())
						{
							using (BinaryWriter objectWriter = new BinaryWriter(objectStream))
							{
								this.WriteShapeRecord(objectWriter);
								this.records.InsertRecord((RecordType)93, objectStream.ToArray(), this.shape.Style());
							}
						}
						// The 8-byte stub below is the extra length that a -2 placeholder in the
						// shape container accounts for in FixupOffsets.
						if (this.shape.HasTextBody())
						{
							using (MemoryStream textboxStream = new MemoryStream())
							{
								using (BinaryWriter textboxWriter = new BinaryWriter(textboxStream))
								{
									textboxWriter.Write((ushort)0);
									textboxWriter.Write((ushort)61453);
									textboxWriter.Write(0);
									drawingLength += (int)textboxStream.Length;
									this.records.InsertRecord((RecordType)236, textboxStream.ToArray(), this.shape.Style());
								}
							}
							// Comments were added to shapes first, so the same index selects the
							// matching comment.
							if (i < sheet.Shapes().b())
							{
								Comment2 comment = sheet.Shapes().a(i);
								comments.Add(comment);
								this.WriteCommentText(comment);
							}
						}
					}
					// Note records follow all drawing records, in the order the comments were
					// processed.
					using (List<Comment2>.Enumerator enumerator = comments.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							Comment2 current = enumerator.Current;
							using (MemoryStream noteStream = new MemoryStream())
							{
								BiffWriter noteWriter = new BiffWriter(noteStream);
								current.WriteRecord(noteWriter);
								byte[] data = noteStream.ToArray();
								// The first 4 bytes of the written output are dropped;
								// InsertRecord receives the record type as its own argument.
								byte[] body = new byte[data.Length - 4];
								Array.Copy(data, 4, body, 0, body.Length);
								this.records.InsertRecord((RecordType)28, body, null);
							}
						}
					}
					// Drawings kept from the loaded file count toward the total, so lengths
					// computed by the fixup span them too.
					if (cachedRecords != null)
					foreach (BiffRecord record in cachedRecords)
					{
						if (record.Type == RecordType.bl)
						{
							drawingLength += record.Data.Length;
						}
					}
					this.FixupOffsets(drawingOffsets, drawingLength);
					return;
				}
			}
		}

		/// <summary>
		/// Writes three records for a comment's text: a 438 header, a 60 record with the plain text
		/// and a 60 record with the formatting runs, all tied to the shape's style record.
		/// </summary>
		void WriteCommentText(Comment2 comment)
		{
			BiffRecord style = comment.Binding().Style();
			RtfParser parser = new RtfParser(this.GetWorkbook());
			string text = comment.Binding().Text();
			// Text starting with an RTF header is parsed for font runs; any other text is taken as
			// plain text.
			if (text.StartsWith("{\\rtf1"))
				parser.RtfText(text);
			else
				parser.PlainText(text);
			// At least one run is needed; with none, the whole text uses font index 0 from
			// position 0.
			if (parser.FontIndexes().Keys.Count == 0)
				parser.FontIndexes().Add(0, 0);
			// Horizontal alignment is shifted left by 1 and vertical alignment by 4, and word wrap
			// adds 512.
			int flags = 0;
			flags |= ((short)comment.Binding().HorizontalAlignment()) << 1;
			flags |= ((short)comment.Binding().VerticalAlignment()) << 4;
			flags |= comment.Binding().Wrapped() ? 512 : 0;
			// One run per font key plus the closing run, plus a leading run when the first key is
			// not 0. Example: keys 3 and 7 give 1 + 2 + 1 = 4 runs, so the header declares 32 run
			// bytes.
			int runCount = 1 + parser.FontIndexes().Keys.Count;
			foreach(int position in parser.FontIndexes().Keys)
			{
				// A leading run at position 0 is written when the first run starts later.
				if(position != 0)
					runCount++;
				break;
			}
			using (MemoryStream headerStream = new MemoryStream())
			{
				using (BinaryWriter headerWriter = new BinaryWriter(headerStream))
				{
					headerWriter.Write((ushort)flags);
					headerWriter.Write((ushort)(short)comment.Binding().Orientation());
					headerWriter.Write((ushort)0);
					headerWriter.Write((ushort)0);
					headerWriter.Write((ushort)0);
					// The text length and the run byte count (8 per run) must match what the next
					// two records hold.
					headerWriter.Write((ushort)parser.PlainText().Length);
					headerWriter.Write((ushort)(runCount * 8));
					headerWriter.Write(0);
					this.records.InsertRecord((RecordType)438, headerStream.ToArray(), style);
				}
			}
			using (MemoryStream textStream = new MemoryStream())
			{
				BiffWriter textWriter = new BiffWriter(textStream);
				textWriter.BeginRecord((RecordType)60);
				textWriter.WriteStringWithContext(this.GetWorkbook(), parser.PlainText());
				textWriter.EndRecord();
				byte[] data = textStream.ToArray();
				// The first 6 bytes of the written output are dropped so only the remaining string
				// data forms the record body.
				byte[] body = new byte[data.Length - 6];
				Array.Copy(data, 6, body, 0, body.Length);
				this.records.InsertRecord((RecordType)60, body, style);
			}
			using(MemoryStream runStream = new MemoryStream())
			{
				using(BinaryWriter runWriter = new BinaryWriter(runStream))
				{
					// Each run is 8 bytes: position, font index and a zero int. With runs {3: 1,
					// 7: 2} and a text length of 10 the record is 8 zero bytes, (3, 1, 0), (7, 2,
					// 0), then (10, 32767, 0).
					foreach(int position in parser.FontIndexes().Keys)
					{
						// runStream is empty only before the first write, so the leading zero run
						// can be added at most once, ahead of the first key.
						if(runStream.Length == 0L && position != 0)
						{
							runWriter.Write(0);
							runWriter.Write(0);
						}
						runWriter.Write((short)position);
						runWriter.Write((short)parser.FontIndexes()[position]);
						runWriter.Write(0);
					}
					// Closing run positioned at the text length.
					runWriter.Write((short)parser.PlainText().Length);
					runWriter.Write((short)32767);
					runWriter.Write(0);
					this.records.InsertRecord((RecordType)60, runStream.ToArray(), style);
				}
			}
		}

		/// <summary>
		/// Rewrites each placeholder int. -1 becomes the bytes after the field to the end of its
		/// own record; -2 adds the 8 bytes of the textbox stub in the next record; any other value
		/// v becomes remaining - position - 4 + v, reaching the end of all drawing data. Example:
		/// remaining 300, a 100-byte record and a 0 at position 4 give 292; the next record then
		/// starts with remaining 200.
		/// </summary>
		void FixupOffsets(Dictionary<BiffRecord, List<int>> offsetMap, int remaining)
		{
			using(Dictionary<BiffRecord, List<int>>.KeyCollection.Enumerator enumerator = offsetMap.Keys.GetEnumerator())
			{
				while(enumerator.MoveNext())
				{
					BiffRecord current = enumerator.Current;
					List<int> offsets = offsetMap[current];
					// The stream wraps the record's own Data array, so writes change the record in
					// place and cannot grow it.
					using(MemoryStream stream = new MemoryStream(current.Data))
					{
						using(BinaryReader reader = new BinaryReader(stream))
						{
							using(BinaryWriter writer = new BinaryWriter(stream))
							{
								using(List<int>.Enumerator positions = offsets.GetEnumerator())
								{
									while(positions.MoveNext())
									{
										int position = positions.Current;
										reader.BaseStream.Position = (long)position;
										int stored = reader.ReadInt32();
										writer.BaseStream.Position = (long)position;
										if(stored == -1)
											writer.Write((int)stream.Length - position - 4);
										else if(stored == -2)
											writer.Write((int)stream.Length - position + 4);
										else
											writer.Write(remaining - position - 4 + stored);
									}
								}
								// remaining shrinks by this record's length so the next record
								// measures from its own start.
								remaining -= (int)stream.Length;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes the object record body: a common sub-record, a sub-record chosen by shape class,
		/// and a closing zero int.
		/// </summary>
		internal void WriteShapeRecord(BinaryWriter writer)
		{
			// Sub-record 21 with length 18, covering the type, id and flags ushorts and the three
			// ints written below.
			writer.Write((ushort)21);
			writer.Write((ushort)18);

			// Rectangles, rounded rectangles and text boxes use 25 when anchored as a comment and
			// 6 otherwise; pictures use 8 and every other kind 30.
			switch(this.shape.ShapeKind())
			{
				case ShapeType.Rectangle:
				case ShapeType.RoundRectangle:
				case ShapeType.TextBox:
					if(this.shape.Anchor() == AnchorType.Comment)
						writer.Write((ushort)25);
					else
						writer.Write((ushort)6);
					break;
				case ShapeType.PictureFrame:
					writer.Write((ushort)8);
					break;
				default:
					writer.Write((ushort)30);
					break;
			}

			writer.Write((ushort)this.shape.Id());
			writer.Write((ushort)(short)this.shape.Flags());
			// The 64-bit ObjectTypeId is written as its high 32 bits, then its low 32 bits.
			long typeId = this.shape.ObjectTypeId();
			writer.Write((int)(typeId >> 32));
			writer.Write((int)(typeId & 4294967295L));
			writer.Write(0);

			// Two 2-byte sub-records; the last value is the picture's 1-based position in
			// LoadedImages, so a picture missing from that list writes 0.
			if(this.shape is PictureShape)
			{
				writer.Write((ushort)7);
				writer.Write((ushort)2);
				writer.Write((ushort)65535);
				writer.Write((ushort)8);
				writer.Write((ushort)2);
				writer.Write((ushort)(1 + this.GetWorkbook().LoadedImages.IndexOf(((PictureShape)this.shape).GetPicture())));
			}
			else if(this.shape is CommentShape)
			{
				// Sub-record 13 with 22 bytes: four fixed ints, a zero ushort and 16.
				writer.Write((ushort)13);
				writer.Write((ushort)22);
				writer.Write(3994718396u);
				writer.Write(1143117574);
				writer.Write(1399022503);
				writer.Write(2401036528u);
				writer.Write((ushort)0);
				writer.Write(16);
			}
			else if(this.shape is GenericShape)
			{
				// Each blip entry is written as its key, a ushort data length and the raw bytes.
				Dictionary<BlipKey, byte[]> blips = ((GenericShape)this.shape).Blips();
				foreach(BlipKey current in blips.Keys)
				{
					byte[] data = blips[current];
					writer.Write((ushort)(short)current);
					writer.Write((ushort)data.Length);
					writer.Write(data);
				}
			}

			writer.Write(0);
		}

		/// <summary>
		/// Builds a drawing group: the container, a group record with per-sheet counts, a store of
		/// distinct images, an option record outside header/footer mode, and a colour record, then
		/// fixes up its own lengths. headerFooter selects header/footer pictures instead of sheet
		/// shapes and where the image list is kept.
		/// </summary>
		void WriteDrawingGroup(BinaryWriter writer, bool headerFooter)
		{
			Guid blipId;
			// The header/footer group starts with one shape counted and never increments
			// shapeCount further.
			int shapeCount = headerFooter ? 1 : 0;
			int sheetCount = 0;
			List<int> offsets = new List<int>();
			Dictionary<int, int> shapesPerSheet = new Dictionary<int, int>();
			// An Image instance used several times is stored once; its count becomes the reference
			// count in its store entry and sets flag 4 when above 1.
			Dictionary<Image, int> imageUseCount = new Dictionary<Image, int>();
			List<Image> images = new List<Image>();
			foreach (Worksheet sheet in this.GetWorkbook().Sheets())
			{
				// A sheet without shapes leaves sheetCount unchanged, so the next sheet resets and
				// reuses the same slot; keys stay dense over sheets that have shapes.
				shapesPerSheet[sheetCount] = 0;
				if(!headerFooter)
				{
					foreach(Shape item in sheet.Protection())
					{
						this.lastShapeId = Math.Max(item.Id(), this.lastShapeId);
						PictureShape picture = item as PictureShape;
						if(picture != null && picture.GetPicture() != null)
						{
							if(imageUseCount.ContainsKey(picture.GetPicture()))
							{
								imageUseCount[picture.GetPicture()] = 1 + imageUseCount[picture.GetPicture()];
							}
							else
							{
								images.Add(picture.GetPicture());
								imageUseCount.Add(picture.GetPicture(), 1);
							}
						}
						shapesPerSheet[sheetCount] = 1 + shapesPerSheet[sheetCount];
						shapeCount++;
					}
					foreach (Comment2 comment in sheet.Shapes())
					{
						this.lastShapeId = Math.Max(comment.Binding().Id(), this.lastShapeId);
						shapesPerSheet[sheetCount] = 1 + shapesPerSheet[sheetCount];
						shapeCount++;
					}
					if (sheet.RecordCache != null)
					{
						foreach (BiffRecord record in sheet.RecordCache)
						{
							// Shapes from cached drawings also raise lastShapeId and the counts.
							if (record.Type == RecordType.bl)
							{
								foreach(Shape child in record.Properties)
								{
									this.lastShapeId = Math.Max(child.Id(), this.lastShapeId);
									shapesPerSheet[sheetCount] = 1 + shapesPerSheet[sheetCount];
									shapeCount++;
								}
							}
						}
					}
				}
				else
				{
					PageSetup pageSetup = sheet.FormatSettings();
					if (pageSetup != null)
					{
						List<Image> headerImages = new List<Image>();
						if(pageSetup.HeaderLeftPicture() is PictureShape && ((PictureShape)pageSetup.HeaderLeftPicture()).GetPicture() != null)
						{
							headerImages.Add(((PictureShape)pageSetup.HeaderLeftPicture()).GetPicture());
							// lastShapeId is raised to each picture's id and to the number of
							// header/footer pictures found so far on this sheet.
							this.lastShapeId = Math.Max(Math.Max(((PictureShape)pageSetup.HeaderLeftPicture()).Id(), headerImages.Count), this.lastShapeId);
						}
						if(pageSetup.HeaderCenterPicture() is PictureShape && ((PictureShape)pageSetup.HeaderCenterPicture()).GetPicture() != null)
						{
							headerImages.Add(((PictureShape)pageSetup.HeaderCenterPicture()).GetPicture());
							this.lastShapeId = Math.Max(Math.Max(((PictureShape)pageSetup.HeaderCenterPicture()).Id(), headerImages.Count), this.lastShapeId);
						}
						if (pageSetup.HeaderRightPicture() is PictureShape && ((PictureShape)pageSetup.HeaderRightPicture()).GetPicture() != null)
						{
							headerImages.Add(((PictureShape)pageSetup.HeaderRightPicture()).GetPicture());
							this.lastShapeId = Math.Max(Math.Max(((PictureShape)pageSetup.HeaderRightPicture()).Id(), headerImages.Count), this.lastShapeId);
						}
						if (pageSetup.FooterLeftPicture() is PictureShape && ((PictureShape)pageSetup.FooterLeftPicture()).GetPicture() != null)
						{
							headerImages.Add(((PictureShape)pageSetup.FooterLeftPicture()).GetPicture());
							this.lastShapeId = Math.Max(Math.Max(((PictureShape)pageSetup.FooterLeftPicture()).Id(), headerImages.Count), this.lastShapeId);
						}
						if(pageSetup.FooterCenterPicture() is PictureShape && ((PictureShape)pageSetup.FooterCenterPicture()).GetPicture() != null)
						{
							headerImages.Add(((PictureShape)pageSetup.FooterCenterPicture()).GetPicture());
							this.lastShapeId = Math.Max(Math.Max(((PictureShape)pageSetup.FooterCenterPicture()).Id(), headerImages.Count), this.lastShapeId);
						}
						if (pageSetup.FooterRightPicture() is PictureShape && ((PictureShape)pageSetup.FooterRightPicture()).GetPicture() != null)
						{
							headerImages.Add(((PictureShape)pageSetup.FooterRightPicture()).GetPicture());
							this.lastShapeId = Math.Max(Math.Max(((PictureShape)pageSetup.FooterRightPicture()).Id(), headerImages.Count), this.lastShapeId);
						}
						using(List<Image>.Enumerator enumerator = headerImages.GetEnumerator())
						{
							while(enumerator.MoveNext())
							{
								Image current = enumerator.Current;
								if(imageUseCount.ContainsKey(current))
								{
									imageUseCount[current] = 1 + imageUseCount[current];
								}
								else
								{
									images.Add(current);
									imageUseCount.Add(current, 1);
								}
								shapesPerSheet[sheetCount] = 1 + shapesPerSheet[sheetCount];
							}
						}
					}
				}
				if (shapesPerSheet[sheetCount] > 0)
				{
					sheetCount++;
				}
			}

			//Drawing group container
			writer.Write((ushort)15);
			writer.Write((ushort)61440);
			// The container length starts as 50; the final fixup turns it into the count of bytes
			// after this 8-byte header.
			offsets.Add((int)writer.BaseStream.Position);
			writer.Write(50);

			//Drawing group record
			writer.Write((ushort)0);
			writer.Write((ushort)61446);

			int blipSize;
			using(MemoryStream groupStream = new MemoryStream())
			{
				using(BinaryWriter groupWriter = new BinaryWriter(groupStream))
				{
					// Highest id, 1 + sheetCount, shapes plus sheets, sheetCount, then an (index,
					// shapes + 1) pair per sheet. Example: two sheets with 3 and 2 shapes and
					// lastShapeId 5 give 5, 3, 7, 2, (1, 4), (2, 3), a 32-byte payload.
					groupWriter.Write(Math.Max(this.lastShapeId, shapeCount));
					groupWriter.Write(1 + sheetCount);
					groupWriter.Write(shapeCount + sheetCount);
					groupWriter.Write(sheetCount);
					for(int i = 0; i < sheetCount; i++)
					{
						groupWriter.Write(1 + i);
						groupWriter.Write(1 + (int)shapesPerSheet[i]);
					}
					writer.Write((int)groupStream.Length);
					writer.Write(groupStream.ToArray());
				}
			}

			//Blip store
			if(images.Count > 0)
			{
				// The image count goes in the upper 12 bits of the header word.
				writer.Write((ushort)(images.Count << 4 | 15));
				writer.Write((ushort)61441);
				offsets.Add((int)writer.BaseStream.Position);
				// The fixup writes streamLength - position - 54 + stored: 54 is this length field
				// plus the 26-byte option and 24-byte colour records after the store, and 26 puts
				// back the option bytes the header/footer group does not write.
				writer.Write(headerFooter ? 26 : 0);
				for(int i = 0; i < images.Count; i++)
				{
					Image image = images[i];
					// entryStart feeds the negative placeholders below; the fixup cancels it
					// against each placeholder's own position.
					int entryStart = (int)writer.BaseStream.Position;
					ImageFormat imageFormat = DrawingParser.ToImageFormat(DrawingWriter.GetImageTypeCode(image.RawFormat));
					byte[] imageBytes = DrawingWriter.EncodeImage(image, imageFormat);
					blipSize = imageBytes.Length;
					int dataLength = imageBytes.Length;
					// Metafiles carry 50 header bytes after the inner record header instead of 17,
					// so blipSize adds the 33 extra bytes.
					if(imageFormat == ImageFormat.Emf || imageFormat == ImageFormat.Wmf)
					{
						using(MemoryStream zipStream = new MemoryStream())
						{
							using(C1ZStream compressor = new C1ZStream(zipStream))
							{
								blipSize = imageBytes.Length + 33;
							}
						}
					}
					writer.Write((ushort)((DrawingWriter.GetImageTypeCode(imageFormat) << 4) | 2));
					writer.Write((ushort)61447);
					offsets.Add((int)writer.BaseStream.Position);
					// Stored as -(blipSize + entryStart); the fixup yields blipSize + 61, the
					// 36-byte entry body plus the 8-byte inner header and 17 header bytes of a
					// non-metafile. A 1000-byte PNG gives 1061.
					writer.Write(-blipSize - entryStart);
					writer.Write(DrawingWriter.GetImageTypeCode(imageFormat));
					writer.Write(DrawingWriter.GetImageTypeCode(imageFormat));
					blipId = Guid.NewGuid();
					writer.Write(blipId.ToByteArray());
					writer.Write((ushort)255);
					offsets.Add((int)writer.BaseStream.Position);
					// The fixup yields blipSize + 25, the inner record's full size: for a
					// 1000-byte PNG, 8 + 16 + 1 + 1000 = 1025.
					writer.Write(-blipSize - entryStart + 12);
					writer.Write(imageUseCount[image]);
					writer.Write(0);
					writer.Write((byte)0);
					writer.Write((byte)0);
					// Flag 2 marks non-metafile images and flag 4 an image shared by several
					// shapes.
					byte blipFlags = 0;
					if(imageFormat != ImageFormat.Emf && imageFormat != ImageFormat.Wmf)
						blipFlags |= 2;
					if(imageUseCount[image] > 1)
						blipFlags |= 4;
					writer.Write(blipFlags);
					writer.Write((byte)0);
					writer.Write(DrawingWriter.ToDrawingFormatCode(DrawingWriter.GetImageTypeCode(imageFormat)));
					writer.Write((ushort)(61464 | DrawingWriter.GetImageTypeCode(imageFormat)));
					if(imageFormat == ImageFormat.Emf || imageFormat == ImageFormat.Wmf)
					{
						writer.Write(dataLength + 50);
						writer.Write(blipId.ToByteArray());
						writer.Write(dataLength);
						writer.Write(0);
						writer.Write(0);
						writer.Write(240);
						writer.Write(180);
						writer.Write(2784240);
						writer.Write(2109240);
						writer.Write(dataLength);
						if(dataLength == imageBytes.Length)
							writer.Write((byte)254);
						else
							writer.Write((byte)0);
						writer.Write((byte)254);
						writer.Write(imageBytes);
					}
					else
					{
						writer.Write(dataLength + 17);
						writer.Write(blipId.ToByteArray());
						writer.Write((byte)255);
						writer.Write(imageBytes);
					}
				}
			}
			// The option record is 26 bytes, part of the 50 excluded from the store length in
			// normal mode.
			if(!headerFooter)
			{
				writer.Write((ushort)51);
				writer.Write((ushort)61451);
				writer.Write(18);
				writer.Write((ushort)191);
				writer.Write(524296);
				writer.Write((ushort)385);
				writer.Write(134217793);
				writer.Write((ushort)448);
				writer.Write(134217792);
			}

			//SplitMenuColors
			writer.Write((ushort)64);
			writer.Write((ushort)61726);
			writer.Write(16);
			// Header/footer groups write a different set of three colour values.
			if(headerFooter)
			{
				writer.Write(65535);
				writer.Write(0);
				writer.Write(8421504);
			}
			else
			{
				writer.Write(134217741);
				writer.Write(134217740);
				writer.Write(134217751);
			}

			// This int completes the 16 bytes declared for the colour record.
			writer.Write(268435703);
			// Keeps the distinct images in order so picture records and WriteShapeContainer can
			// find them by index.
			if(headerFooter)
				this.GetWorkbook().ImageBuffer = images;
			else
				this.GetWorkbook().LoadedImages = images;

			// Negative placeholders become -stored - position + 65, the blip sizes traced above;
			// others become streamLength - position - 54 + stored, so the container's 50 gives
			// streamLength - position - 4, every byte after its header.
			int streamLength = (int)writer.BaseStream.Length;
			foreach(int position in offsets)
			{
				BinaryReader reader = new BinaryReader(writer.BaseStream);
				reader.BaseStream.Position = (long)position;
				int stored = reader.ReadInt32();
				writer.BaseStream.Position = (long)position;
				writer.Write(stored < 0 ? -stored - position + 65 : streamLength - position - 54 + stored);
			}
		}

		/// <summary>
		/// Writes one shape container and appends placeholder positions to offsets. With first set
		/// it also opens the drawing container, drawing record, group container and group shape.
		/// headerFooter sizes containers directly, writes a size-only anchor and omits client data.
		/// </summary>
		void WriteShapeContainer(BinaryWriter writer, List<int> offsets, bool first, bool headerFooter)
		{
			Worksheet sheet = this.owner as Worksheet;
			// Shapes on this sheet plus those in cached drawings; the drawing record stores this
			// plus one for the group shape.
			int shapeCount = headerFooter ? sheet.FilterCount() : sheet.Protection().b() + sheet.Shapes().b();
			int drawingIndex = this.GetWorkbook().Sheets().d();
			this.GetWorkbook().Sheets().b(sheet);
			if(sheet.RecordCache != null)
			{
				foreach(BiffRecord record in sheet.RecordCache)
				{
					if(record.Type == RecordType.bl)
					{
						shapeCount += record.Properties.b();
					}
				}
			}
			// Written in the drawing record as 1024 plus the value from Sheets().d().
			int lastId = 1024 + drawingIndex;
			int extraLength = 0;
			byte[] hyperlink = null;
			// SortedList keeps properties in ascending id order, the order they are written in the
			// FOPT.
			SortedList properties = new SortedList();
			if(this.shape != null)
			{
				if(headerFooter)
				{
					// LoadedImages is swapped for ImageBuffer during WriteProperties so the
					// picture resolves against the header/footer image list, then restored.
					List<Image> savedImages = this.GetWorkbook().LoadedImages;
					this.GetWorkbook().LoadedImages = this.GetWorkbook().ImageBuffer;
					this.shape.WriteProperties(properties);
					this.GetWorkbook().LoadedImages = savedImages;
					// Property 127 gets a default value when WriteProperties supplied none.
					if(!properties.ContainsKey((ushort)127))
					{
						properties.Add((ushort)127, 16777472);
					}
				}
				else
				{
					this.shape.WriteProperties(properties);
				}
				if(this.shape.LineWidth() > 0f && !(this.shape is GenericShape))
				{
					int lineStyle = (this.shape.LineWidth() > 0f ? 1572888 : 1572880);
					if(properties.ContainsKey((ushort)511))
					{
						properties[(ushort)511] = lineStyle;
					}
					else
					{
						properties.Add((ushort)511, lineStyle);
					}
				}
				if(this.shape is PictureShape)
				{
					// Complex properties hold their byte size, UTF-16 text plus a 2-byte
					// terminator; a 3-character name gives 8. extraLength sums them so the FOPT
					// entry count can exclude these bytes.
					int nameLength = 2 * (1 + ((PictureShape)this.shape).ImageName().Length);
					properties.Add((ushort)261, nameLength);
					extraLength += nameLength;
				}
				if(this.shape.Title() != string.Empty)
				{
					int titleLength = 2 * (1 + this.shape.Title().Length);
					properties.Add((ushort)896, titleLength);
					extraLength += titleLength;
				}
				if(!headerFooter && this.shape.Description() != string.Empty)
				{
					int descriptionLength = 2 * (1 + this.shape.Description().Length);
					properties.Add((ushort)897, descriptionLength);
					extraLength += descriptionLength;
				}
				if(this.shape.Name() != string.Empty)
				{
					// A non-empty Name() is serialized as hyperlink data for property 898, and 959
					// gets a default when absent.
					hyperlink = HyperlinkRecord.Serialize(this.shape.Name());
					extraLength += hyperlink.Length;
					properties.Add((ushort)898, hyperlink.Length);
					if(!properties.ContainsKey((ushort)959))
						properties.Add((ushort)959, 524296);
				}
			}

			if(first)
			{
				//Drawing container
				writer.Write((ushort)15);
				writer.Write((ushort)61442);
				offsets.Add((int)writer.BaseStream.Position);
				// Zero placeholders become, through FixupOffsets, lengths reaching the end of all
				// drawing data.
				writer.Write(0);

				//Drawing record
				writer.Write((ushort)16);
				writer.Write((ushort)61448);
				writer.Write(8);
				writer.Write(1 + shapeCount);
				writer.Write(lastId);

				//Group container
				writer.Write((ushort)15);
				writer.Write((ushort)61443);
				offsets.Add((int)writer.BaseStream.Position);
				writer.Write(0);
			}

			//Shape container
			writer.Write((ushort)15);
			writer.Write((ushort)61444);
			if(first)
			{
				// The first container's length is set from the current stream position rather than
				// through offsets.
				if(headerFooter)
					writer.Write((int)writer.BaseStream.Position - 10);
				else
					writer.Write((int)writer.BaseStream.Position + 4);
			}
			else if(headerFooter)
			{
				// 40 is the 16-byte shape record, the 8-byte FOPT header and the 16-byte anchor; 6
				// bytes per property and the complex data are added.
				writer.Write(40 + extraLength + properties.Count * 6);
			}
			else
			{
				offsets.Add((int)writer.BaseStream.Position);
				// -2 marks a shape with a text body so FixupOffsets adds the 8-byte textbox stub
				// held in the next record.
				writer.Write(this.shape != null && this.shape.HasTextBody() ? -2 : -1);
			}

			if(first)
			{
				//Group shape record
				writer.Write((ushort)1);
				writer.Write((ushort)61449);
				writer.Write(16);
				for(int i = 0; i < 16; i++)
				{
					writer.Write((byte)0);
				}

				//Group shape
				writer.Write((ushort)2);
				writer.Write((ushort)61450);
				writer.Write(8);
				writer.Write((ushort)1024);
				writer.Write(327680);
				writer.Write((ushort)0);

				//Shape container
				if(this.shape != null)
				{
					writer.Write((ushort)15);
					writer.Write((ushort)61444);
					if(headerFooter)
					{
						writer.Write(40 + extraLength + properties.Count * 6);
					}
					else
					{
						offsets.Add((int)writer.BaseStream.Position);
						writer.Write(this.shape.HasTextBody() ? -2 : -1);
					}
				}
			}
			// Without a shape only the containers are written.
			if(this.shape == null)
			{
				return;
			}
			//Shape record
			writer.Write((ushort)((ushort)this.shape.ShapeKind() << 4 | 2));
			writer.Write((ushort)61450);
			writer.Write(8);
			writer.Write((ushort)(1024 | this.shape.Id()));
			writer.Write(167772160);
			writer.Write((ushort)0);

			//FOPT
			using(MemoryStream propertyStream = new MemoryStream())
			{
				using(BinaryWriter propertyWriter = new BinaryWriter(propertyStream))
				{
					foreach(ushort key in properties.Keys)
					{
						ushort propertyId = key;
						// Property 260 gets bit 14 set and the four string properties get bits 14
						// and 15.
						if(propertyId == 260)
						{
							propertyWriter.Write((ushort)(key | 16384));
						}
						else if(propertyId == 261 || propertyId == 896 || propertyId == 897 || propertyId == 898)
						{
							propertyWriter.Write((ushort)(key | 49152));
						}
						else
						{
							propertyWriter.Write(key);
						}
						propertyWriter.Write((int)properties[key]);
					}
					// Complex data follows the table in the same order as the sorted keys 261,
					// 896, 897, 898.
					if(this.shape is PictureShape)
					{
						propertyWriter.Write(Encoding.Unicode.GetBytes(((PictureShape)this.shape).ImageName()));
						propertyWriter.Write((ushort)0);
					}
					if(this.shape.Title() != string.Empty)
					{
						propertyWriter.Write(Encoding.Unicode.GetBytes(this.shape.Title()));
						propertyWriter.Write((ushort)0);
					}
					if(!headerFooter && this.shape.Description() != string.Empty)
					{
						propertyWriter.Write(Encoding.Unicode.GetBytes(this.shape.Description()));
						propertyWriter.Write((ushort)0);
					}
					if(hyperlink != null && hyperlink.Length > 0)
					{
						propertyWriter.Write(hyperlink);
					}
					int propertiesLength = (int)propertyStream.Length;
					// The entry count excludes complex bytes: 24 bytes with 6 of them complex
					// gives (24 - 6) / 6 = 3.
					writer.Write((ushort)((propertiesLength - extraLength) / 6 << 4 | 3));
					writer.Write((ushort)61451);
					writer.Write(propertiesLength);
					writer.Write(propertyStream.ToArray());
				}
			}

			//Client anchor
			writer.Write((ushort)0);
			writer.Write((ushort)61456);
			if(headerFooter)
			{
				// The header/footer anchor stores only the width and height, converted from twips
				// to pixels.
				Rectangle bounds = this.shape.Bounds();
				writer.Write(8);
				writer.Write(Workbook.TwipsToPixels((double)bounds.Width));
				writer.Write(Workbook.TwipsToPixels((double)bounds.Height));
			}
			else
			{
				// Cell indexes are capped at the workbook's last row and column, or at 32767
				// without a workbook.
				int maxRow = (sheet.Book() != null) ? (sheet.Book().MaxRows() - 1) : 32767;
				int maxColumn = (sheet.Book() != null) ? (sheet.Book().MaxColumns() - 1) : 32767;
				// The top-left corner is located from cell 0, then the bottom-right is made
				// relative to the first cell and searched from there; each search returns leftover
				// pixels through out, converted to the units written in the anchor.
				int columnOffset = sheet.ColumnOffset(this.shape.GroupLevel());
				int rowOffset = sheet.RowOffset(this.shape.Position());
				Point point = this.shape.BottomRight();
				int right = point.X + columnOffset;
				Point point2 = this.shape.BottomRight();
				int bottom = point2.Y + rowOffset;
				ushort firstColumn = (ushort)Math.Min(sheet.ColumnAtOffsetFromOut(0, this.shape.TopLeft().X + columnOffset, out columnOffset), maxColumn);
				ushort firstRow = (ushort)Math.Min(sheet.RowAtOffsetFromOut(0, this.shape.TopLeft().Y + rowOffset, out rowOffset), maxRow);
				ushort firstColumnUnits = sheet.ColumnUnitsFromPixels((int)firstColumn, columnOffset);
				ushort firstRowUnits = sheet.RowUnitsFromPixels((int)firstRow, rowOffset);
				right -= sheet.ColumnOffset((int)firstColumn);
				bottom -= sheet.RowOffset((int)firstRow);
				ushort lastColumn = (ushort)Math.Min(sheet.ColumnAtOffsetFromOut((int)firstColumn, right, out columnOffset), maxColumn);
				ushort lastRow = (ushort)Math.Min(sheet.RowAtOffsetFromOut((int)firstRow, bottom, out rowOffset), maxRow);
				ushort lastColumnUnits = sheet.ColumnUnitsFromPixels((int)lastColumn, columnOffset);
				ushort lastRowUnits = sheet.RowUnitsFromPixels((int)lastRow, rowOffset);
				// 18 bytes: the anchor type and eight ushorts.
				writer.Write(18);
				writer.Write((short)(ushort)this.shape.Anchor());
				writer.Write(firstColumn);
				writer.Write(firstColumnUnits);
				writer.Write(firstRow);
				writer.Write(firstRowUnits);
				writer.Write(lastColumn);
				writer.Write(lastColumnUnits);
				writer.Write(lastRow);
				writer.Write(lastRowUnits);
			}
			// Client data is an empty record, written only for sheet shapes.
			if(!headerFooter)
			{
				//Client data
				writer.Write((ushort)0);
				writer.Write((ushort)61457);
				writer.Write(0);
			}
		}

		/// <summary>
		/// Maps a code from GetImageTypeCode to the ushort written in the store entry; code 1 and
		/// codes above 7 throw ArgumentException.
		/// </summary>
		internal static ushort ToDrawingFormatCode(byte formatCode)
		{
			switch(formatCode)
			{
				case 0:
					return 0;
				case 2:
					return 15680;
				case 3:
					return 8544;
				case 4:
					return 21536;
				case 5:
					return 18080;
				case 6:
					return 28160;
				case 7:
					return 31360;
				default:
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Reference checks match the static instances; Guid checks match equal ImageFormat objects
		/// such as a loaded image's RawFormat. Every other format falls back to 6, the code used
		/// for Png.
		/// </summary>
		internal static byte GetImageTypeCode(ImageFormat format)
		{
			if(format == ImageFormat.Jpeg)
			{
				return 5;
			}
			if(format == ImageFormat.Png)
			{
				return 6;
			}
			if(format == ImageFormat.Emf)
			{
				return 2;
			}
			if(format == ImageFormat.Wmf)
			{
				return 2;
			}
			if(format.Guid.Equals(ImageFormat.Emf.Guid))
			{
				return 2;
			}
			if(format.Guid.Equals(ImageFormat.Wmf.Guid))
			{
				return 2;
			}
			if(format.Guid.Equals(ImageFormat.Jpeg.Guid))
			{
				return 5;
			}
			if(format.Guid.Equals(ImageFormat.Png.Guid))
			{
				return 6;
			}
			return 6;
		}

		/// <summary>
		/// Re-records a metafile as an EMF in memory: a 1x1 bitmap supplies the reference device
		/// context, and the source is drawn at its header bounds, or at its full size when those
		/// bounds are empty.
		/// </summary>
		internal static byte[] GetMetafileBytes(Metafile metafile)
		{
			byte[] result;
			using(MemoryStream memoryStream = new MemoryStream())
			{
				using(Bitmap bitmap = new Bitmap(1, 1))
				{
					using(Graphics graphics = Graphics.FromImage(bitmap))
					{
						IntPtr hdc = graphics.GetHdc();
						MetafileHeader metafileHeader = metafile.GetMetafileHeader();
						Rectangle rectangle = (metafileHeader == null || metafileHeader.Bounds.IsEmpty) ? new Rectangle(0, 0, metafile.Width, metafile.Height) : metafileHeader.Bounds;
						RectangleF rect = new RectangleF(0f, 0f, (float)metafile.Width, (float)metafile.Height);
						Metafile copy = new Metafile(memoryStream, hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
						using(Graphics copyGraphics = Graphics.FromImage(copy))
						{
							copyGraphics.DrawImage(metafile, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
						}
						// The device context is released only after the drawing is done.
						graphics.ReleaseHdc(hdc);
						memoryStream.Flush();
					}
				}
				result = memoryStream.ToArray();
			}
			return result;
		}

		/// <summary>
		/// Encodes with the format derived from the image's RawFormat, so unknown formats follow
		/// the fallback code 6.
		/// </summary>
		internal static byte[] GetImageBytes(Image image)
		{
			return EncodeImage(image, DrawingParser.ToImageFormat(GetImageTypeCode(image.RawFormat)));
		}

		/// <summary>
		/// Metafile formats go through GetMetafileBytes; any other format is saved with Image.Save.
		/// </summary>
		internal static byte[] EncodeImage(Image image, ImageFormat format)
		{
			if(format == ImageFormat.Emf || format == ImageFormat.Wmf)
				return DrawingWriter.GetMetafileBytes(image as Metafile);
			byte[] result;
			using(MemoryStream memoryStream = new MemoryStream())
			{
				image.Save(memoryStream, format);
				byte[] data = memoryStream.ToArray();
				// A BMP saved to a stream starts with the 14-byte file header, which is removed
				// here.
				if(format == ImageFormat.Bmp)
				{
					byte[] body = new byte[data.Length - 14];
					Array.Copy(data, 14, body, 0, body.Length);
					data = body;
				}
				result = data;
			}
			return result;
		}
	}
}
