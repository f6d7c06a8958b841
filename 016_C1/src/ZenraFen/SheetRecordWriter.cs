/*
 * Builds the drawing data of an xls file as BIFF records and inserts it into the record list
 * passed to the constructor. For a workbook owner, WriteRecords counts shapes and note drawings
 * across all sheets and replaces the MsoDrawingGroup record with one built by
 * WriteDrawingContainer, which also stores every image. For a sheet owner, WriteRecords runs over
 * the sheet's shapes: for each it sets CurrentShape and inserts an MsoDrawing record from
 * WriteShapeObject, an Obj record from WriteShapeHeader and, for client text boxes, an 8-byte
 * MsoDrawing record. It then patches the container length placeholders across those drawing
 * records. InsertRecordData places each record at a position chosen by FindInsertIndex and splits
 * payloads over 8224 bytes.
 */
using System.IO;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Zip;

namespace C1.ZenraFen
{
	/// <summary>
	/// Represents xls substream.
	/// </summary>
	internal class SheetRecordWriter
	{
		/// <summary>
		/// Record list that every insert goes into; FindInsertIndex and LastRecord read it.
		/// </summary>
		private RecordList records;
		/// <summary>
		/// Either a Workbook or a Sheet; this decides which branch WriteRecords takes and what
		/// Workbook and Worksheet return.
		/// </summary>
		private object owner;
		/// <summary>
		/// Shape being written; WriteRecords sets it before calling WriteShapeObject and
		/// WriteShapeHeader, which both read it.
		/// </summary>
		private GraphicShape currentShape;
		/// <summary>
		/// Records already found as explicit anchors by FindInsertIndex; when no anchor is given, a
		/// Txo record in this list is no longer an insert point.
		/// </summary>
		private System.Collections.ArrayList claimedRecords;
		
		#region ** ctor
		/// <summary>
		/// Creates new instance of <see cref="SheetRecordWriter"/>.
		/// </summary>
		/// <param name="opaqueTable">Opaque table of parent sheet.</param>
		/// <param name="owner">Owner of substream.</param>
		internal SheetRecordWriter(RecordList opaqueTable, object owner)
        {
        	this.records = opaqueTable;
        	this.claimedRecords = new System.Collections.ArrayList();
        	this.owner = owner;
        }
        #endregion
        
        #region ** properties
        internal BiffRecord LastRecord
        {
        	get
        	{
        		// Returns null when the list is empty.
        		int i = this.records.Count;
        		if (i > 0)
        		{
        			return (BiffRecord)this.records[i - 1];
        		}
        		return null;
        	}
        }
        
        internal Workbook Workbook
        {
        	get
        	{
        		// A Sheet owner yields its parent workbook; any other owner yields null.
        		if (this.owner is Workbook)
        		{
        			return (Workbook)this.owner;
        		}
        		else if (this.owner is Sheet)
        		{
        			return ((Sheet)this.owner).Workbook;
        		}
        		return null;
        	}
        }

        internal Sheet Worksheet
        {
        	get
        	{
        		if (this.owner is Sheet)
        		{
        			return (Sheet)this.owner;
        		}
        		return null;
        	}
        }
        
        /// <summary>
        /// A reference to object being currently written.
        /// </summary>
        internal GraphicShape CurrentShape
        {
        	get
        	{
        		return this.currentShape;
        	}
        }
        #endregion
        
        #region ** privates
        /// <summary>
        /// Returns the index before which a new record goes. With an anchor b, the answer is b's
        /// index, and b is added to claimedRecords once; if b is not in the list, the answer is
        /// Count, which means append. With no anchor, it is the first BookExt record (workbook
        /// owners only), unclaimed Txo record or Note record, and Count when there is none.
        /// </summary>
        internal int FindInsertIndex(BiffRecord b)
        {
        	int i = this.records.Count;
        	for (int j = 0; j < i; j++)
        	{
        		BiffRecord record = (BiffRecord)this.records[j];
        		if (b != null)
        		{
        			if (record != b)
        			{
        				continue;
        			}
        			if (!this.claimedRecords.Contains(record))
        			{
        				this.claimedRecords.Add(record);
        			}
        			i = j;
        			break;
        		}
        		else
        		{
        			// The BookExt check is made only for workbook owners; Txo and Note records
        			// count for any owner.
        			if (this.owner is Workbook && record.Code == RecordType.BookExt)
        			{
        				i = j;
        				break;
        			}
        			else if (record.Code == RecordType.Txo && !this.claimedRecords.Contains(record))
        			{
        				i = j;
        				break;
        			}
        			else if (record.Code == RecordType.Note)
        			{
        				i = j;
        				break;
        			}
        		}
        	}
        	return i;
        }
        
        /// <summary>
        /// Inserts payload b with record type a before the point chosen for anchor c. Because each
        /// insert goes before the anchor, repeated calls with the same anchor keep their records in
        /// call order.
        /// </summary>
        internal void InsertRecordData(RecordType a, byte[] b, BiffRecord c)
        {
        	int i = this.FindInsertIndex(c);
			// Payloads of up to 8224 bytes become a single record.
			if (b.Length <= 8224)
			{
				BiffRecord record = new BiffRecord(a, b);
	        	this.records.Insert(i, record);
	        	return;
			}
			int l = b.Length;
			// Larger payloads are cut into chunks of at most 8224 bytes, taken in order and
			// inserted one after another; a 20000-byte payload gives chunks of 8224, 8224 and 3552
			// bytes.
			while (l > 0)
			{
				using (MemoryStream f = new MemoryStream())
				{
					using (BinaryWriter g = new BinaryWriter(f))
					{
						int h = System.Math.Min(8224, l);
						byte[] d = new byte[h];
						System.Array.Copy(b, b.Length - l, d, 0, h);
						g.Write(d);
						BiffRecord record = new BiffRecord(a, f.ToArray());
						this.records.Insert(i, record);
						i++;
						// For any type other than MsoDrawingGroup, every chunk after the first is
						// typed Continue. For MsoDrawingGroup the test is made before l shrinks,
						// so the first two chunks keep the group type and only the third and later
						// become Continue.
						if ((b.Length - l > 0) || a != RecordType.MsoDrawingGroup)
						{
							a = RecordType.Continue;
						}
						l -= h;
					}
				}
			}
        }
        
        /// <summary>
        /// Does nothing when there is no record list. The branch taken depends on whether the owner
        /// is a workbook or a sheet.
        /// </summary>
        internal void WriteRecords()
        {
        	if (this.records == null)
        	{
        		return;
        	}
        	
        	if (this.owner is Workbook)
        	{
        		// b counts shapes in every sheet's Outline; c counts MsoDrawing records among the
        		// sheets' Notes.
        		int b = 0;
        		int c = 0;
        		foreach (Sheet sheet in this.Workbook.Sheets)
        		{
        			if (sheet.Notes != null)
        			{
        				foreach (BiffRecord record in sheet.Notes)
        				{
        					if (record.Code == RecordType.MsoDrawing)
        					{
        						c++;
        					}
        				}
        			}
        			b += sheet.Outline.Count;
        		}
        		// With notes but no shapes, an existing MsoDrawingGroup record is left as it is,
        		// and no new group is built.
        		if (b == 0 && c > 0)
        		{
        			foreach (BiffRecord record in records)
        			{
						if (record.Code == RecordType.MsoDrawingGroup)
						{
	        				c = 0;
        				}
					}
        		}
				
				if (b > 0 || c > 0)
				{
					// Only the first MsoDrawingGroup record is removed before the new one is built
					// and inserted.
					foreach (BiffRecord record in records)
					{
						if (record.Code == RecordType.MsoDrawingGroup)
						{
							records.Remove(record);
							break;
						}
					}
					using (MemoryStream groupStream = new MemoryStream())
					{
						using (BinaryWriter groupWriter = new BinaryWriter(groupStream))
						{
							// WriteDrawingContainer patches absolute stream offsets, so it needs
							// this new stream, which starts at position 0.
							WriteDrawingContainer(groupWriter);
							InsertRecordData(RecordType.MsoDrawingGroup, groupStream.ToArray(), null);
						}
					}
				}
        	}
        	else if (this.owner is Sheet)
        	{
        		Sheet sheet = (Sheet)this.owner;
        		// A sheet with no shapes gets no drawing records and no patching.
        		if (sheet.Outline.Count == 0)
        		{
        			return;
        		}
        		int i = 0;
        		SortedList indexes = new SortedList();
        		bool isFirstOrLast = true;
        		for (int index = 0; index < sheet.Outline.Count; index++)
        		{
        			currentShape = (GraphicShape)sheet.Outline[index];
        			// Shape ids start at 1 in Outline order.
        			this.currentShape.ShapeId = index + 1;
					using (MemoryStream drawingStream = new MemoryStream())
					{
						using (BinaryWriter drawingWriter = new BinaryWriter(drawingStream))
						{
							ArrayList list = new System.Collections.ArrayList();
							this.WriteShapeObject(drawingWriter, list, isFirstOrLast);
							// Keys the placeholder offsets by the index the drawing record will
							// occupy. The key is taken before the insert, so it is that record's
							// index. SortedList.Add throws on a duplicate key.
							indexes.Add(this.FindInsertIndex(this.currentShape.Effects), list);
							// i sums the byte length of every MsoDrawing payload written for this
							// sheet, including the text box records.
							i += (int)drawingStream.Length;
							this.InsertRecordData(RecordType.MsoDrawing, drawingStream.ToArray(), this.currentShape.Effects);
						}
					}
					using (MemoryStream objectStream = new MemoryStream())
					{
						using (BinaryWriter objectWriter = new BinaryWriter(objectStream))
						{
							this.WriteShapeHeader(objectWriter);
							InsertRecordData(RecordType.Obj, objectStream.ToArray(), this.currentShape.Effects);
						}
					}
					if (currentShape.IsClientTextbox)
					{
						using (MemoryStream textboxStream = new MemoryStream())
						{
							using (BinaryWriter textboxWriter = new BinaryWriter(textboxStream))
							{
								// An 8-byte drawing record with type 0xF00D and zero length. The
								// -2 placeholder written in WriteShapeObject counts these 8 bytes.
								textboxWriter.Write((ushort)0);
								textboxWriter.Write((ushort)0xF00D);
								textboxWriter.Write(0);
								i += (int)textboxStream.Length;
								InsertRecordData(RecordType.MsoDrawing, textboxStream.ToArray(), this.currentShape.Effects);
							}
						}
					}
					// Only the first shape writes the outer containers and the group shape.
					isFirstOrLast = false;
        		}
        		// Visits the drawing records in list order. Before each record, i equals the bytes
        		// of drawing data from that record's start to the end of the sheet's drawing data.
        		foreach (int index in indexes.Keys)
        		{
        			ArrayList list = (System.Collections.ArrayList)indexes[index];
					// A MemoryStream built over an existing array writes into that array, so the
					// record's Data is patched in place.
					using (MemoryStream recordStream = new MemoryStream(((BiffRecord)records[index]).Data))
					{
						using (BinaryReader reader = new BinaryReader(recordStream))
						{
							using (BinaryWriter writer = new BinaryWriter(recordStream))
							{
								foreach (int startIndex in list)
								{
									reader.BaseStream.Position = startIndex;
									int value = reader.ReadInt32();
									writer.BaseStream.Position = startIndex;
									if (value == -1)
									{
										// The -1 placeholder becomes the length from just after
										// the length field to the end of this record, for example
										// 100 - 60 - 4 = 36 for an offset of 60 in a 100-byte
										// record.
										writer.Write((int)recordStream.Length - startIndex - 4);	
									}
									else if (value == -2)
									{
										// The -2 placeholder also covers the 8-byte text box
										// record that follows, so it is 8 more than the -1 result.
										writer.Write((int)recordStream.Length - startIndex + 4);
									}
									else
									{
										// A 0 placeholder (from the outer containers) spans every
										// later drawing record. With records of 200 and 100 bytes,
										// i is 300 and offset 4 gets 300 - 4 - 4 = 292.
										writer.Write(i - startIndex - 4 + value);
									}
								}
								// Moves i to the start of the next drawing record.
								i -= (int)recordStream.Length;
							}
						}
					}
        		}
        	}
        }
        
        /// <summary>
        /// Writes the Obj record payload for CurrentShape: a 0x15 sub-record with 18 bytes of data,
        /// made of type word, Id, a flags word and two 32-bit values chosen by shape type and
        /// anchor type, plus a zero 32-bit value. It then writes optional further sub-records and a
        /// 4-byte zero end marker.
        /// </summary>
        internal void WriteShapeHeader(BinaryWriter b)
        {
        	b.Write((ushort)0x15);
        	b.Write((ushort)0x12);
        	switch (currentShape.ShapeType)
        	{
        		case ShapeType.PictureFrame:
        			b.Write((ushort)8);
        			break;
        		case ShapeType.Rectangle:
        		case ShapeType.RoundRectangle:
        		case ShapeType.TextBox:
        			if (currentShape.AnchorType == AnchorType.FreeFloating)
        			{
        				b.Write((ushort)25);
        			}
        			else
        			{
        				b.Write((ushort)6);
        			}
        			break;
        		default:
        			b.Write((ushort)30);
        			break;
        	}
        	b.Write((ushort)currentShape.Id);
        	b.Write((ushort)0x6011);
        	
        	switch (currentShape.ShapeType)
        	{
        		case ShapeType.PictureFrame:
        			b.Write(0);
        			b.Write(0x12F0D5C);
        			break;
        		case ShapeType.Rectangle:
        		case ShapeType.RoundRectangle:
        		case ShapeType.TextBox:
        			if (currentShape.AnchorType == AnchorType.FreeFloating)
        			{
        				b.Write(0x55C2150);
        				b.Write(0x53006E0);
        			}
        			else
        			{
        				b.Write(0x1584850);
        				b.Write(0x12F1B44);
        			}
        			break;
        		default:
        			b.Write(0);
        			b.Write(0x12F06E0);
        			break;
        	}
        	
        	b.Write(0);
        	// Image shapes get two 2-byte sub-records of types 7 and 8.
        	if (this.currentShape is ImageShape)
        	{
        		b.Write((ushort)7);
        		b.Write((ushort)2);
        		b.Write((ushort)0xffff);

        		b.Write((ushort)8);
        		b.Write((ushort)2);
        		b.Write((ushort)0);
        	}
        	else if (this.currentShape is GenericShape)
        	{
        		// Generic shapes write each extra property as an id word, a length word and its
        		// bytes, in the hashtable's enumeration order.
        		Hashtable hashtable = ((GenericShape)this.currentShape).ExtraProperties;
        		foreach (PropertyId key in hashtable.Keys)
        		{
        			byte[] value = (byte[])hashtable[key];
        			b.Write((ushort)((Int16)key));
        			b.Write((ushort)value.Length);
        			b.Write(value);
        		}
        	}
        	b.Write(0);
        }
        
        /// <summary>
        /// Writes the workbook drawing group: a header container, a cluster table, an image store
        /// when any sheet has images, and a fixed tail of 50 bytes. It needs a workbook owner. It
        /// rebuilds Workbook.Images from the image shapes, and it must start on a stream at
        /// position 0, because the patch loop at the end uses absolute offsets.
        /// </summary>
        internal void WriteDrawingContainer(BinaryWriter b)
        {
        	int i = 0;
        	int clusterCount = 0;
        	System.Collections.ArrayList offsets = new System.Collections.ArrayList();
        	Workbook.Images = new System.Collections.ArrayList();
        	Hashtable hashtable = new Hashtable();
        	foreach (Sheet sheet in Workbook.Sheets)
        	{
        		// The slot for the current cluster is reset for each sheet, so a sheet with no
        		// shapes or note drawings reuses the slot and takes no cluster number.
        		hashtable[clusterCount] = 0;
				foreach (GraphicShape shape in sheet.Outline)
				{
					ImageShape imageShape = shape as ImageShape;
					if (imageShape != null && imageShape.Image != null)
					{
						this.Workbook.Images.Add(imageShape.Image);
					}
					hashtable[clusterCount] = (int)hashtable[clusterCount] + 1;
					i++;
				}
				if (sheet.Notes != null)
				{
					foreach (BiffRecord record in sheet.Notes)
					{
						if (record.Code == RecordType.MsoDrawing)
						{
							hashtable[clusterCount] = (int)hashtable[clusterCount] + 1;
							i++;
						}
					}
				}
				// Only sheets with something to draw advance the cluster number.
				if ((int) hashtable[clusterCount] > 0)
				{
					clusterCount++;
				}
        	}
        	b.Write((ushort)0x0f);
        	b.Write((ushort)0xF000);
        	offsets.Add((int)b.BaseStream.Position);
        	// 0x32 is the 50-byte tail, which the patch formula adds back so this length covers
        	// the whole stream after the 8-byte header.
        	b.Write(0x32);
        	b.Write((ushort)0);
        	b.Write((ushort)0xF006);
        	using (MemoryStream clusterStream = new MemoryStream())
        	{
        		using (BinaryWriter clusterWriter = new BinaryWriter(clusterStream))
        		{
        			// For two sheets with 3 and 2 drawings, this writes 0x802, 3, 7 and 2, then
        			// the pairs (1, 4) and (2, 3).
        			clusterWriter.Write(0x0800 + clusterCount);
        			clusterWriter.Write(1 + clusterCount);
        			clusterWriter.Write(i + clusterCount);
        			clusterWriter.Write(clusterCount);
        			for (int index = 0; index < clusterCount; index++)
        			{
	        			clusterWriter.Write(1 + index);
	        			clusterWriter.Write(1 + (int)hashtable[index]);
        			}
        			b.Write((int)clusterStream.Length);
        			b.Write(clusterStream.ToArray());
        		}
        	}
        	if (Workbook.Images.Count > 0)
        	{
        		// The instance bits hold the image count; the low nibble is 15.
        		b.Write((ushort)((Workbook.Images.Count << 4) + 15));
        		b.Write((ushort)0xF001);
        		offsets.Add((int)b.BaseStream.Position);
        		b.Write(0);
        		foreach (Image image in Workbook.Images)
        		{
        			int start = (int)b.BaseStream.Position;
        			// The image format is normalised through its type code, so an unknown format
        			// gets code 6.
        			ImageFormat format = ObjectCursor.GetImageFormat(GetImageTypeCode(image.RawFormat));
        			byte[] data = SaveImageBytes(image, format);
        			int blipSize = data.Length;
        			int dataLength = data.Length;
        			// For EMF and WMF the size grows by 33, the gap between the 50 header bytes
        			// used below for metafiles and the 17 used for other images.
        			if (format == System.Drawing.Imaging.ImageFormat.Emf || format == System.Drawing.Imaging.ImageFormat.Wmf)
        			{
        				using (MemoryStream compressedStream = new MemoryStream())
        				{
        					using (C1ZStreamWriter compressor = new C1ZStreamWriter(compressedStream))
        					{
	        					blipSize = data.Length + 33;
        					}
        				}
        			}
        			
        			b.Write((ushort)((GetImageTypeCode(format) << 4) + 2));
        			b.Write((ushort)0xF007);
        			offsets.Add((int)b.BaseStream.Position);
        			// Stores a negative placeholder that the patch loop turns into this entry's
        			// length. For a 1000-byte PNG, the placeholder at start + 4 becomes 1000 + 61
        			// = 1061, which is 36 bytes of entry fields plus the 1025-byte embedded
        			// record.
        			b.Write(-blipSize - start);
        			
        			b.Write(GetImageTypeCode(format));
        			b.Write(GetImageTypeCode(format));
        			// Each image gets a fresh GUID, which is also written into its embedded record
        			// below.
        			Guid guid = System.Guid.NewGuid();
        			b.Write(guid.ToByteArray());
        			b.Write((ushort)0xFF);
        			offsets.Add((int)b.BaseStream.Position);
        			// Patched to blipSize + 25, the size of the embedded record including its
        			// 8-byte header.
        			b.Write(-blipSize - start + 12);
        			b.Write(1);
        			b.Write(0);
        			b.Write((byte)0);
        			b.Write((byte)0);
        			if (format == System.Drawing.Imaging.ImageFormat.Emf || format == System.Drawing.Imaging.ImageFormat.Wmf)
        			{
        				b.Write((byte)0);
        			}
        			else
        			{
        				b.Write((byte)2);
        			}
        			b.Write((byte)0);
        			
        			// This word from MapImageTypeCode is the first word of the embedded record
        			// header, and 0xF018 ORed with the type code is its type word; PNG gives
        			// 0x6E00 then 0xF01E.
        			b.Write(MapImageTypeCode(GetImageTypeCode(format)));
        			
        			b.Write((ushort)(0xF018 | GetImageTypeCode(format)));
        			if (format == System.Drawing.Imaging.ImageFormat.Emf || format == System.Drawing.Imaging.ImageFormat.Wmf)
        			{
        				// Metafile records hold 50 bytes before the data: the GUID, two size
        				// fields, four rectangle values and two flag bytes.
        				b.Write(data.Length + 50);
        				b.Write(guid.ToByteArray());

        				b.Write(dataLength);
        				b.Write(0);
        				b.Write(0);

        				b.Write(240);
        				b.Write(180);
        				b.Write(2784240);
        				b.Write(2109240);

        				b.Write(data.Length);
        				if (dataLength == data.Length)
        				{
        					b.Write((byte)254);
        				}
        				else
        				{
        					b.Write((byte)0);
        				}
        				b.Write((byte)254);
        				
        				b.Write(data);
        			}
        			else
        			{
        				// Other images hold 17 bytes before the data: the GUID and one tag byte.
        				b.Write(data.Length + 17);
        				b.Write(guid.ToByteArray());
        				b.Write((byte)0xFF);
        				b.Write(data);
        			}
        		}
        	}
        	// The fixed 50-byte tail: a property table of three 6-byte entries (26 bytes) and a
        	// 24-byte record with four values.
        	b.Write((ushort)0x33);
        	b.Write((ushort)0xF00B);
        	b.Write(0x12);
        	b.Write((ushort)0xBF);
        			b.Write(0x80008);
        	b.Write((ushort)0x181);
        			b.Write(0x8000041);
        	b.Write((ushort)0x1C0);
        			b.Write(0x8000040);
        	b.Write((ushort)0x40);
        	b.Write((ushort)0xF11E);
        	b.Write(0x10);
        			b.Write(0x800000D);
        			b.Write(0x800000C);
        			b.Write(0x8000017);
        			b.Write(0x100000F7);
        	// The stream length is taken before patching, and patching does not change it.
        	int length = (int)b.BaseStream.Length;
        	foreach (int index in offsets)
        	{
	        	BinaryReader reader = new BinaryReader(b.BaseStream);
	        	reader.BaseStream.Position = index;
	        	int value = reader.ReadInt32();
	        	b.BaseStream.Position = index;
	        	// A non-negative value v at offset p gives length - p - 54 + v, where 54 is the
	        	// 4-byte length field plus the 50-byte tail; the image store header (v = 0)
	        	// therefore ends right before the tail. A negative value gives -v - p + 65, which
	        	// resolves the image entry sizes shown above.
	        	b.Write(value < 0 ? -value - index + 65 : length - index - 54 + value);
        	}
        }
        
        /// <summary>
        /// Writes one shape's drawing data for CurrentShape into b, and adds to indexes the offsets
        /// of length fields that WriteRecords patches later. When firstOrLast is set it first
        /// writes the outer containers and the group shape. The owner must be a Sheet.
        /// </summary>
        internal void WriteShapeObject(BinaryWriter b, ArrayList indexes, bool firstOrLast)
        {
        	Sheet sheet = this.owner as Sheet;
        	int shapeCount = sheet.Outline.Count;
        	// The highest shape id is 1024 plus the number of shapes.
        	int shapeId = 1024 + shapeCount;
        	if (firstOrLast)
        	{
	        	b.Write((ushort)0x0f);
        		b.Write((ushort)0xF002);
	        	indexes.Add((int)b.BaseStream.Position);
        		b.Write(0);

        		b.Write((ushort)0x10);
        		b.Write((ushort)0xF008);
        		b.Write(8);
        		b.Write(1 + shapeCount);
	        	b.Write(shapeId);
        		
	        	b.Write((ushort)0x0f);
        		b.Write((ushort)0xF003);
	        	indexes.Add((int)b.BaseStream.Position);
        		b.Write(0);
        	}
        	b.Write((ushort)0x0f);

        	b.Write((ushort)0xF004);
        	if (firstOrLast)
        	{
        		// Writes 40 (36 + 4 at this point), which is the size of the 24-byte group record
        		// and 16-byte shape record that follow.
        		b.Write((int)b.BaseStream.Position + 4);
        	}
        	else
        	{
	        	indexes.Add((int)b.BaseStream.Position);
        		// -2 marks a shape container that must also cover the following text box record;
        		// -1 marks one that ends with this record.
        		b.Write(this.currentShape.IsClientTextbox ? -2 : -1);
        	}

        	if (firstOrLast)
        	{
	        	b.Write((ushort)1);
        		b.Write((ushort)0xF009);
        		b.Write(16);
        		for (int i = 0; i < 16; i++)
        		{
        			b.Write((byte)0);
        		}
        		
        		b.Write((ushort)2);
        		b.Write((ushort)0xF00A);
	        	b.Write(8);
	        	// A ushort id, then an int, then a zero ushort, form a 32-bit id whose high word
	        	// is zero and a 32-bit flags value equal to the int shifted right by 16; here id
	        	// 1024 and flags 5.
	        	b.Write((ushort)1024);
	        	b.Write(5 << 16);
        		b.Write((ushort)0);
        		
        		b.Write((ushort)0x0F);
	        	b.Write((ushort)0xF004);
	        	indexes.Add((int)b.BaseStream.Position);
        		b.Write(this.currentShape.IsClientTextbox ? -2 : -1);
        	}

        	// The shape type goes in the instance bits, with version 2.
        	b.Write((ushort)((((ushort)this.currentShape.ShapeType) <<  4) + 2));
        	b.Write((ushort)0xF00A);
        	b.Write(8);
        	// By the same split as above, this writes id 1024|Id and flags 0xA00.
        	b.Write((ushort)(1024 | currentShape.Id));
        	b.Write(0xA00 << 16);
        	b.Write((ushort)0);

			using (MemoryStream propertyStream = new MemoryStream())
			{
				using (BinaryWriter propertyWriter = new BinaryWriter(propertyStream))
				{
					byte[] textData = null;
					SortedList list = new SortedList();
					
					currentShape.WriteProperties(list);
					if (currentShape.LineWidth > 0 && !(currentShape is GenericShape))
					{
						// A shape with a positive line width that is not a GenericShape always
						// gets property 0x1FF set to 0x180018.
						list.Add((ushort)0x1FF, currentShape.LineWidth > 0 ? 0x180018 : 0x180010);
					}
					
					int recordId = 0;
					if (currentShape.Url != string.Empty)
					{
						// recordId totals the extra data bytes. A URL takes 2 bytes per UTF-16
						// character plus a 2-byte terminator, so a 10-character URL takes 22
						// bytes.
						recordId = 2 * (currentShape.Url.Length + 1);
						ushort urlProperty = 896;
						// Bitmap images (type code 7) store the URL under 0x105 instead of 896.
						if (currentShape is ImageShape && ((ImageShape)currentShape).Image != null && GetImageTypeCode(((ImageShape)currentShape).Image.RawFormat) == 7)
						{
							urlProperty = 0x105;
						}
						list.Add(urlProperty, recordId);
					}
					
					if (currentShape.Text != string.Empty)
					{
						textData = HyperlinkRecord.EncodeAddress(currentShape.Text);
						recordId += textData.Length;
						ushort textProperty = 0x382;
						list.Add(textProperty, textData.Length);
						list.Add((ushort)0x3BF, 0x80008);
					}
					
					// Properties go out in ascending key order. Keys that carry extra data get
					// high flag bits added, and the URL bytes come before the text bytes, which is
					// the ascending order of their keys.
					foreach (ushort key in list.Keys)
					{
						switch (key)
						{
							case 0x104:
								propertyWriter.Write((ushort)(key + 0x4000));
								break;
							case 0x105:
							case 0x380:
							case 0x381:
							case 0x382:
								propertyWriter.Write((ushort)(key + 0xC000));
								break;
							default:
								propertyWriter.Write(key);
								break;
						}
						propertyWriter.Write((int)list[key]);
					}
					
					if (currentShape.Url.Length > 0)
					{
						byte[] bytes = System.Text.Encoding.Unicode.GetBytes(currentShape.Url);
						propertyWriter.Write(bytes);
						propertyWriter.Write((ushort)0);
					}
					
					if (textData != null && textData.Length > 0)
					{
						propertyWriter.Write(textData);
					}
					int length = (int)propertyStream.Length;
					// The instance bits count the 6-byte entries, for example (40 - 22) / 6 = 3
					// gives 0x33.
					b.Write((ushort)(((length - recordId) / 6 << 4) + 3));
					b.Write((ushort)0xF00B);
					b.Write(length);
					b.Write(propertyStream.ToArray());
				}
			}

        	// Generic shapes with raw data write a table with one plain entry and one entry whose
        	// extra data is RawData, so the length is RawData.Length + 12; other shapes write a
        	// single 6-byte entry.
        	if (currentShape is GenericShape && ((GenericShape)currentShape).RawData != null)
        	{
	        	b.Write((ushort)35);
	        	b.Write((ushort)0xF122);
	        	b.Write(((GenericShape)currentShape).RawData.Length + 12);
	        	b.Write((short)0x1FF);
	        	b.Write(0x400000);
	        	b.Write((ushort)(currentShape.ShapeType == ShapeType.Line ? 0x83A9 : 0xC3A9));
	        	
	        	b.Write(((GenericShape)currentShape).RawData.Length);
	        	b.Write(((GenericShape)currentShape).RawData);
        	}
        	else
        	{
        		b.Write((ushort)0x13);
        		b.Write((ushort)0xF122);
        		b.Write(6);
        		
        		b.Write((ushort)447);
        		b.Write(0x600000);
        	}

            // Layer and ZOrder serve as the start column and start row.
            short startColumn = (short)currentShape.Layer;
            short startRow = (short)currentShape.ZOrder;
            short startColumnOffset = ToColumnEmu(sheet, startColumn, this.currentShape.StartPoint.X);
            short startRowOffset = ToRowEmu(sheet, startRow, currentShape.StartPoint.Y);
            int endX = currentShape.EndPoint.X;
            int endY = currentShape.EndPoint.Y;
            // When both are 0, or when a start coordinate exceeds the short range, the start point
            // is instead treated as absolute. The cell and remainder come from
            // GetColumnCount/GetRowCount, and the end point is made relative to that cell.
            if ((currentShape.ZOrder == 0 && currentShape.Layer == 0) || currentShape.StartPoint.X > 32767 || currentShape.StartPoint.Y > 32767)
            {
	            int columnOffset;
            	int rowOffset;
            	startColumn = (short)sheet.GetColumnCount(0, this.currentShape.StartPoint.X, out columnOffset);
            	startRow = (short)sheet.GetRowCount(0, currentShape.StartPoint.Y, out rowOffset);
            	startColumnOffset = ToColumnEmu(sheet, startColumn, columnOffset);
            	startRowOffset = ToRowEmu(sheet, startRow, rowOffset);
            	endX -= sheet.GetColumnPosition(startColumn);
            	endY -= sheet.GetRowPosition(startRow);
            }

            int endColumnTwips;
            int endRowTwips;
            // The end cell is found from the start cell and the relative end point.
            short endColumn = (short)sheet.GetColumnCount(startColumn, endX, out endColumnTwips);
            short endRow = (short)sheet.GetRowCount(startRow, endY, out endRowTwips);
            short endColumnOffset = ToColumnEmu(sheet, endColumn, endColumnTwips);
            short endRowOffset = ToRowEmu(sheet, endRow, endRowTwips);
        	
        	b.Write((ushort)0x0000);
        	b.Write((ushort)0xF010);
        	b.Write(18);
        	// The 18-byte anchor starts with a flag word (2 for images), followed by four
        	// column/offset/row/offset shorts for the start and end.
        	b.Write((short)(currentShape is ImageShape ? 2 : 0));
        	
        	b.Write(startColumn);
        	b.Write(startColumnOffset);
        	b.Write(startRow);
        	b.Write(startRowOffset);
        	
        	b.Write(endColumn);
        	b.Write(endColumnOffset);
        	b.Write(endRow);
        	b.Write(endRowOffset);

			b.Write((ushort)0x0000);
			b.Write((ushort)0xF011);
			b.Write(0);
        }
        
        /// <summary>
        /// Scales an offset inside a column to units of 1/1200 of its width, using the default
        /// width when the column's width is -1. Width 1500 and offset 750 give 600.
        /// </summary>
        internal static short ToColumnEmu(Sheet worksheet, int columnIndex, int twipsOffset)
        {
        	int d = worksheet.Columns[columnIndex].Width;
        	if (d == -1)
        	{
        		d = worksheet.DefaultColumnWidth;
        	}
        	return (short) System.Math.Round((float)twipsOffset * 1200/(float)d);
        }

        internal static short ToRowEmu(Sheet worksheet, int rowIndex, int twipsOffset)
        {
        	int d = worksheet.Rows[rowIndex].Height;
        	if (d == -1)
        	{
        		d = worksheet.DefaultRowHeight;
        	}
        	// Row offsets use units of 1/255 of the height. Height 300 and offset 150 give 127.5,
        	// which Math.Round's round-to-even makes 128.
        	return (short) System.Math.Round((float)twipsOffset * 255/(float)d);
        }
        
        /// <summary>
        /// Maps the type codes from GetImageTypeCode to a header word; codes 1 and above 7 throw
        /// ArgumentException.
        /// </summary>
        internal static ushort MapImageTypeCode(byte a)
        {
        	switch (a)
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
        /// ImageFormat has no == operator, so the first checks only match the static instances; an
        /// image's RawFormat is matched by Guid below.
        /// </summary>
        internal static byte GetImageTypeCode(ImageFormat format)
        {
        	if (format == ImageFormat.Emf)
        	{
        		return 2;
        	}
        	else if (format == ImageFormat.Wmf)
        	{
        		return 3;
        	}
        	else if (format == ImageFormat.Jpeg)
        	{
        		return 5;
        	}
        	else if (format == ImageFormat.Png)
        	{
        		return 6;
        	}
        	else if (format == ImageFormat.Bmp)
        	{
        		return 7;
        	}
        	else if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Emf.Guid))
        	{
        		return 2;
        	}
        	else if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Wmf.Guid))
        	{
        		return 3;
        	}
        	else if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Jpeg.Guid))
        	{
        		return 5;
        	}
        	else if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Png.Guid))
        	{
        		return 6;
        	}
        	else if (format.Guid.Equals(System.Drawing.Imaging.ImageFormat.Bmp.Guid))
        	{
        		return 7;
        	}
        	// Any other format falls back to 6, the PNG code.
        	return 6;
        }
        
        /// <summary>
        /// Returns a metafile as it is; any other image is drawn onto a new EMF+ dual metafile
        /// sized to the image in pixels, with the screen as reference device. The device context is
        /// released even when drawing fails.
        /// </summary>
        private static Metafile ToMetafile(Image b)
        {
        	if (b is Metafile)
        	{
        		return (Metafile)b;
        	}
        	System.Drawing.Graphics graphics = Graphics.FromHwnd(IntPtr.Zero);
        	IntPtr hdc = graphics.GetHdc();
        	try
        	{
	        	RectangleF rect = new RectangleF(0, 0, b.Width, b.Height);
	        	Metafile metafile = new Metafile(hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
	        	using (Graphics g = Graphics.FromImage(metafile))
	        	{
					g.DrawImage(b, rect);
	        	}
	        	return metafile;
	        }
	        finally
	        {
	        	graphics.ReleaseHdc(hdc);
	        	graphics.Dispose();
	        }
        }
        
        /// <summary>
        /// Records b into a new EMF+ dual metafile backed by a memory stream and returns its bytes.
        /// The buffer is read only after the metafile and its graphics are disposed and the
        /// reference context is released.
        /// </summary>
        internal static byte[] MetafileToBytes(Metafile b)
        {
        	byte[] buffer;
        	using (MemoryStream memoryStream = new MemoryStream())
        	{
				using (System.Drawing.Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
				{
					IntPtr h = graphics.GetHdc();
					try
					{
					RectangleF rectangle = new RectangleF(0, 0, b.Width, b.Height);
					using (Metafile metafile = new Metafile(memoryStream, h, rectangle, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual))
					{
					using (Graphics g = Graphics.FromImage(metafile))
					{
						g.DrawImage(b, 0, 0);
					}
					}
					}
					finally
					{
					graphics.ReleaseHdc(h);
					}
					memoryStream.Flush();
				}
				buffer = memoryStream.ToArray();
        	}
			return buffer;
        }
        
        /// <summary>
        /// Encodes an image in the format derived from its type code, the same normalisation
        /// WriteDrawingContainer uses.
        /// </summary>
        internal static byte[] ImageToBytes(Image b)
        {
        	return SaveImageBytes(b, ObjectCursor.GetImageFormat(GetImageTypeCode(b.RawFormat)));
        }
        
        internal static byte[] SaveImageBytes(Image b, ImageFormat format)
        {
			// EMF and WMF requests go through the metafile path, which passes b as a Metafile.
			if (format == System.Drawing.Imaging.ImageFormat.Emf || format == System.Drawing.Imaging.ImageFormat.Wmf)
			{
				return MetafileToBytes(b as Metafile);
			}
			using (MemoryStream ms = new MemoryStream())
			{
				b.Save(ms, format);
				byte[] buffer = ms.ToArray();
				// BMP output drops its 14-byte file header, so a 1078-byte file gives 1064 bytes.
				if (format == ImageFormat.Bmp)
				{
					byte[] buf2 = new byte[buffer.Length - 14];
					Array.Copy(buffer, 14, buf2, 0, buf2.Length);
					buffer = buf2;
				}
				return buffer;
			}
        }
		
		#endregion
	}
}
