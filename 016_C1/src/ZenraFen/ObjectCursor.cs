/*
 * Walks a sheet's or workbook's list of kept records with a single cursor, turning object records,
 * drawing records and image data into shapes and pictures and removing the records it consumes.
 * ProcessRecords dispatches on record type. ReadBitmapRecord creates, anchors and fills the
 * current shape from nested drawing records, and ReadObjectRecords reads object sub-records. The
 * current shape and the workbook's image list carry state between records, so a picture read later
 * reaches a shape created earlier, and a null placeholder is replaced when its data arrives.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Zip;

namespace C1.ZenraFen {
	//
	// walks a list of opaque records and turns drawing records
	// into shapes and pictures on the owner sheet
	//
	internal class ObjectCursor {
		RecordList _records;				// the record list we're reading
		/// <summary>
		/// Shared by ProcessRecords and both readers; it starts at zero and stays put when the
		/// record under it is removed, so the successor becomes current.
		/// </summary>
		int _index;							// current position in record list above
		Hashtable _properties;				// sub records collected while reading an object
		object _owner;						// owner workbook or sheet
		/// <summary>
		/// Kept from one record to the next so later anchor, property and image data apply to it;
		/// ReadBitmapRecord resets it to null on entry.
		/// </summary>
		GraphicShape _currentShape;			// shape being built

		internal ObjectCursor(RecordList opaqueTable, object owner) {
			_records = opaqueTable;
			_properties = new Hashtable();
			_owner = owner;
		}

		// get current record we're pointing at
		internal BiffRecord CurrentRecord {
			get {
				if (_index >= 0 && _index < _records.Count) {
					return (BiffRecord)_records[_index];
				}
				return null;
			}
		}

		// get owner workbook
		internal Workbook Workbook {
			get {
				if (_owner is Workbook) {
					return (Workbook)_owner;
				}
				if (_owner is Sheet) {
					return ((Sheet)_owner).Workbook;
				}
				return null;
			}
		}

		// get owner sheet (if any)
		internal Sheet Sheet {
			get {
				if (_owner is Sheet) {
					return (Sheet)_owner;
				}
				return null;
			}
		}

		internal GraphicShape CurrentShape {
			get { return _currentShape; }
		}

		// advance record pointer and get record
		internal BiffRecord MoveNext() {
			_index++;
			if (_index < _records.Count) {
				return (BiffRecord)_records[_index];
			}
			return null;
		}

		// remove existing record and get the one that follows
		internal BiffRecord RemoveCurrent() {
			_records.RemoveAt(_index);
			if (_index < _records.Count) {
				return (BiffRecord)_records[_index];
			}
			return null;
		}

		/// <summary>
		/// Each branch either removes the current record, as consumed, or moves past it, so the
		/// loop advances until the cursor runs off the end.
		/// </summary>
		internal void ProcessRecords() {
			if (_records == null || _records.Count == 0) {
				return;
			}
			while (CurrentRecord != null) {
				BiffRecord rec = CurrentRecord;
				using (MemoryStream ms = new MemoryStream(rec.Data)) {
					BiffReader reader = new BiffReader(ms, rec.Code);

					switch (reader.RecordType) {
						case RecordType.Obj:
							if (ReadObjectRecords(reader)) {
								RemoveCurrent();
							} else {
								MoveNext();
							}
							break;

						case RecordType.MsoDrawingSelection:
							RemoveCurrent();
							break;

						case RecordType.MsoDrawingGroup:
						case RecordType.MsoDrawing:
							if (ReadBitmapRecord(reader)) {
								RemoveCurrent();
							} else {
								MoveNext();
							}
							break;

						case RecordType.ImageData:
							reader.ReadInt16();
							reader.ReadInt16();
							int remaining = reader.ReadInt32();
							Image image = null;
							MemoryStream imageStream = new MemoryStream();
							{
								byte[] bytes = reader.ReadBytes((int)ms.Length - 8);
								imageStream.Write(bytes, 0, bytes.Length);
								remaining -= bytes.Length;
								// Two skipped words and a 32-bit total length precede the image
								// bytes. Each RemoveCurrent drops the record under the cursor, the
								// first time the ImageData record itself, and returns the next,
								// whose bytes are appended with the last chunk clipped. Example: a
								// total of 10000 with 8216 bytes here leaves 1784, so a following
								// 8224-byte record adds only 1784.
								while (remaining > 0) {
									rec = RemoveCurrent();
									if (rec == null) {
										break;
									}
									imageStream.Write(rec.Data, 0, Math.Min(rec.Data.Length, remaining));
									remaining -= rec.Data.Length;
								}
								imageStream.Position = 0L;
								image = Image.FromStream(imageStream);
							}
							// Attaches to the picture shape created most recently, so an image
							// arriving after its shape's records still reaches it.
							if (image != null) {
								Workbook.Images.Add(image);
								if (_currentShape is ImageShape) {
									((ImageShape)_currentShape).Picture = image;
									if (!Sheet.Outline.ContainsShape(_currentShape)) {
										Sheet.Outline.Add(_currentShape);
									}
								}
							}
							MoveNext();
							break;

						default:
							MoveNext();
							break;
					}
				}
			}
		}

		/// <summary>
		/// Sub-records are an id, a 16-bit length and data; the position is reset to start plus
		/// length after each, skipping unread bytes. Returns true for a built picture object, or at
		/// End when a Cmo sub-record was seen; LbsData stops with false. True makes ProcessRecords
		/// remove the record.
		/// </summary>
		internal bool ReadObjectRecords(BiffReader reader) {
			bool found = false;
			_properties.Clear();
			try {
				while (true) {
					PropertyId id = (PropertyId)reader.ReadInt16();
					int length = reader.ReadInt16();
					long start = reader.Position;
					switch (id) {
						case PropertyId.Cmo:
							reader.ReadInt16();
							reader.ReadInt16();
							reader.ReadInt16();
							found = true;
							break;

						case PropertyId.Button:
							if (length == 0) {
								ObjectKind kind = (ObjectKind)(byte)reader.ReadInt16();
								reader.ReadInt16();
								reader.ReadInt16();
								short col1 = reader.ReadInt16();
								short dx1 = reader.ReadInt16();
								short row1 = reader.ReadInt16();
								short dy1 = reader.ReadInt16();
								short col2 = reader.ReadInt16();
								short dx2 = reader.ReadInt16();
								short row2 = reader.ReadInt16();
								short dy2 = reader.ReadInt16();
								reader.ReadInt16();
								// Uses the last workbook image, which may still be a null
								// placeholder, and gives the shape an id equal to the outline
								// count before it is added.
								if (kind == ObjectKind.Picture) {
									Sheet sheet = _owner as Sheet;
									int count = Workbook.Images.Count;
									Image image = null;
									if (count > 0) {
										image = (Image)Workbook.Images[count - 1];
									}
									ImageShape picture = new ImageShape(Sheet, image);
									_currentShape = picture;
									_currentShape.ShapeId = Sheet.Outline.Count;
									Sheet.Outline.Add(_currentShape);
									_currentShape.LayerLevel = col1;
									_currentShape.zOrder = row1;
									// Start offsets are stored as read; the end is measured from
									// the start cell. Example: columns at positions 0 and 300 with
									// dx2 of 20 give x = 320.
									_currentShape.StartPoint = new Point((int)dx1, (int)dy1);
									int x = sheet.GetColumnPosition(col2) - sheet.GetColumnPosition(col1);
									int y = sheet.GetRowPosition(row2) - sheet.GetRowPosition(row1);
									x += dx2;
									y += dy2;
									_currentShape.EndPoint = new Point(x, y);
									// After six skipped bytes come two colour indexes converted
									// and discarded, two skipped bytes, then line colour, arrow
									// style and line width.
									reader.Position += 6L;
									SellaRex.ColorFromIndex(reader.ReadByte());
									SellaRex.ColorFromIndex(reader.ReadByte());
									reader.ReadByte();
									reader.ReadByte();
									picture.LineColor = SellaRex.ColorFromIndex(reader.ReadByte());
									picture.ArrowStyle = (ArrowHeadStyle)reader.ReadByte();
									picture.LineWidth = reader.ReadByte();
									reader.ReadByte();
									reader.ReadInt16();
									reader.ReadInt16();
								}
								return true;
							}
							_properties.Add(id, reader.ReadBytes(length));
							break;

						case PropertyId.Macro:
						case PropertyId.Gmo:
						case PropertyId.Cbls:
						case PropertyId.Rbo:
						case PropertyId.Sbs:
						case PropertyId.Notes:
						case PropertyId.SbsFormula:
						case PropertyId.GboData:
						case PropertyId.EdoData:
						case PropertyId.RboData:
						case PropertyId.CblsData:
						case PropertyId.CblsFormula:
							_properties.Add(id, reader.ReadBytes(length));
							break;

						case PropertyId.LbsData:
							return false;

						case PropertyId.End:
							return found;
					}
					reader.Position = start + length;
				}
			} finally {
				// hand unparsed sub records over to the shape
				if (_properties.Count > 0 && _currentShape is GenericShape && ((GenericShape)_currentShape).ExtraProperties.Count == 0) {
					// Runs on every exit, including the returns above; the collected properties go
					// to the shape only if it is a generic shape with none yet.
					foreach (PropertyId key in _properties.Keys) {
						((GenericShape)_currentShape).ExtraProperties.Add(key, _properties[key]);
					}
					_properties.Clear();
				}
			}
		}

		/// <summary>
		/// Each packed drawing record has an 8-byte header: a header word, a type and a 32-bit
		/// length. Remaining counts bytes still to parse. A header whose low four bits are 15 marks
		/// a container, whose children are parsed next. Returns false only for a host-control
		/// shape, leaving the record in the list.
		/// </summary>
		internal bool ReadBitmapRecord(BiffReader reader) {
			int remaining = reader.RecordLength;
			bool result = true;
			ImageFormat format = ImageFormat.Png;
			_currentShape = null;
			while (remaining > 0 && reader.Position < reader.RecordLength) {
				ushort header = reader.ReadUInt16();
				ushort type = reader.ReadUInt16();
				int length = reader.ReadInt32();
				remaining -= 8;

				// Picture data: 16 bytes are skipped. For Emf and Wmf a 34-byte block follows
				// whose compression byte marks the data compressed unless it is 254. Other formats
				// skip one byte.
				if (type >= 0xF018 && type <= 0xF117) {
					// picture data
					bool compressed = false;
					reader.ReadBytes(16);
					int left = length - 16;
					BiffRecord record = CurrentRecord;
					if (format == ImageFormat.Emf || format == ImageFormat.Wmf) {
						reader.ReadInt32();
						reader.Position += 24L;
						reader.ReadInt32();
						byte compression = reader.ReadByte();
						reader.ReadByte();
						if (compression != 254) {
							compressed = true;
						}
						left -= 34;
					} else {
						reader.ReadByte();
						left--;
					}
					MemoryStream imageStream = new MemoryStream();
					int position = (int)reader.Position;
					byte[] bytes = reader.ReadBytes(Math.Max(0, Math.Min(record.Data.Length - position, left)));
					// Prepends a 14-byte bitmap file header: two signature bytes, the file size as
					// picture length plus 14, four zero bytes, and the pixel offset, all
					// little-endian. The offset is info header size plus four bytes per palette
					// colour plus 14, e.g. 40 + 1024 + 14 = 1078.
					if (format == ImageFormat.Bmp && bytes.Length >= 36) {
						// bitmap file header
						imageStream.WriteByte((byte)66);
						imageStream.WriteByte((byte)77);
						int fileSize = left + 14;
						for (int shift = 0; shift < 32; shift += 8) {
							imageStream.WriteByte((byte)(fileSize >> shift & 255));
						}
						for (int i = 0; i < 4; i++) {
							imageStream.WriteByte((byte)0);
						}
						int headerSize = bytes[0] + (bytes[1] << 8) + (bytes[2] << 16) + (bytes[3] << 24);
						int colors = bytes[32] + (bytes[33] << 8) + (bytes[34] << 16) + (bytes[35] << 24);
						int offset = headerSize + 4 * colors + 14;
						for (int shift = 0; shift < 32; shift += 8) {
							imageStream.WriteByte((byte)(offset >> shift & 255));
						}
					}
					imageStream.Write(bytes, 0, bytes.Length);
					left -= bytes.Length;
					// Following records are removed in turn: MsoDrawingGroup records are appended
					// whole, Continue records clipped to what is owed, and any other code dropped.
					while (left > 0) {
						record = RemoveCurrent();
						if (record == null) {
							break;
						}
						if (record.Code == RecordType.MsoDrawingGroup) {
							imageStream.Write(record.Data, 0, record.Data.Length);
							left -= record.Data.Length;
						} else if (record.Code == RecordType.Continue) {
							imageStream.Write(record.Data, 0, Math.Min(record.Data.Length, left));
							left -= record.Data.Length;
						}
					}
					imageStream.Position = 0L;
					Image image = null;
					if (format == ImageFormat.Emf || format == ImageFormat.Wmf) {
						if (compressed) {
							C1ZStreamReader inflater = new C1ZStreamReader(imageStream);
							image = Image.FromStream(inflater);
						} else {
							image = Image.FromStream(imageStream);
						}
					} else {
						image = Image.FromStream(imageStream);
					}
					result = true;
					if (image != null) {
						// Fills the null placeholder from an earlier picture entry when it is the
						// last image; otherwise appends.
						int count = Workbook.Images.Count;
						if (count > 0 && Workbook.Images[count - 1] == null) {
							Workbook.Images[count - 1] = image;
						} else {
							Workbook.Images.Add(image);
						}
						if (_currentShape is ImageShape && ((ImageShape)_currentShape).Image == null) {
							((ImageShape)_currentShape).Picture = image;
						}
					}
					// A negative left means the last record read holds bytes past the picture, so
					// parsing resumes there; a 100-byte record with left at -30 resumes at 70.
					if (left < 0) {
						// the picture ended inside the last record read
						reader = new BiffReader(new MemoryStream(record.Data), record.Code);
						reader.Position = record.Data.Length + left;
					}
				} else {
					// Picture entry: the first byte sets the format for later picture data in this
					// call, which starts as Png. A null placeholder is added for that data. Zero
					// length makes the skip below step over nothing, so the bytes after the fixed
					// fields are read as the next header.
					if (type == 0xF007 && 36 <= remaining && 36 <= length) {
						// picture entry
						long start = reader.Position;
						ImageFormat winFormat = GetImageFormat(reader.ReadByte());
						GetImageFormat(reader.ReadByte());
						format = winFormat;
						reader.ReadBytes(16);
						reader.ReadInt16();
						reader.ReadInt32();
						reader.ReadInt32();
						reader.ReadInt32();
						reader.ReadByte();
						reader.ReadByte();
						reader.ReadByte();
						reader.ReadByte();
						Workbook.Images.Add(null);
						remaining -= (int)(reader.Position - start);
						length = 0;
					} else if (type == 0xF010 && 18 <= remaining && 18 <= length) {
						// client anchor
						long start = reader.Position;
						Sheet sheet = _owner as Sheet;
						short anchorFlags = reader.ReadInt16();
						if (_currentShape is GenericShape) {
							((GenericShape)_currentShape).SetAnchorType((AnchorType)(ushort)anchorFlags);
						}
						int col1 = reader.ReadInt16();
						int dx1 = reader.ReadInt16();
						int row1 = reader.ReadInt16();
						int dy1 = reader.ReadInt16();
						int col2 = reader.ReadInt16();
						int dx2 = reader.ReadInt16();
						int row2 = reader.ReadInt16();
						int dy2 = reader.ReadInt16();
						if (_currentShape != null) {
							_currentShape.LayerLevel = col1;
							_currentShape.zOrder = row1;
							int x = ConvertWidth(sheet, col1, dx1);
							int y = ConvertHeight(sheet, row1, dy1);
							_currentShape.StartPoint = new Point(x, y);
							x = sheet.GetColumnPosition(col2) - sheet.GetColumnPosition(col1);
							y = sheet.GetRowPosition(row2) - sheet.GetRowPosition(row1);
							x += ConvertWidth(sheet, col2, dx2);
							y += ConvertHeight(sheet, row2, dy2);
							_currentShape.EndPoint = new Point(x, y);
						}
						long read = reader.Position - start;
						remaining -= (int)read;
						length -= (int)read;
					} else if (type == 0xF00B || type == 0xF122) {
						// shape properties
						int urlLength = 0;
						int complexLength = 0;
						int linkLength = 0;
						Hashtable props = new Hashtable();
						// Entries are six bytes: an id and a 32-bit value. With bit 15 set the
						// value is the size of extra data stored after all entries, so the loop
						// stops once no entry fits before it. Sizes for ids 261, 896 and 897 add
						// to the URL length; 898 gives the link length.
						while (length >= 6 + complexLength && remaining >= 6 + complexLength) {
							ushort pid = reader.ReadUInt16();
							length -= 6;
							remaining -= 6;
							if ((pid & 0x8000) == 0) {
								props.Add(pid, reader.ReadInt32());
							} else {
								int size = reader.ReadInt32();
								int id = pid & 0x0FFF;
								if (id == 261 || id == 896 || id == 897) {
									urlLength += size;
								} else if (id == 898) {
									linkLength = size;
								}
								complexLength += size;
							}
						}
						if (_currentShape != null && type == 0xF00B) {
							_currentShape.ReadProperties(props);
							result = true;
						}
						// Runs at most once, since size uses up complexLength or remaining. An
						// even size may yield the URL, cut at the first null character, and the
						// link text; type 0xF122 keeps the chunk as raw data.
						while (complexLength > 0 && remaining > 0) {
							int size = complexLength > remaining ? remaining : complexLength;
							long next = reader.Position + size;
							if (size % 2 == 0) {
								if (urlLength > 0 && urlLength <= size && _currentShape != null) {
									string text = reader.ReadStringBytes(true, urlLength / 2);
									string[] parts = text.Split(new char[1]);
									_currentShape.Url = parts[0];
								}
								if (linkLength > 0 && _currentShape != null) {
									_currentShape.Text = HyperlinkRecord.ReadAddress(reader);
								}
							}
							if (_currentShape is GenericShape && type == 0xF122) {
								((GenericShape)_currentShape).RawData = reader.ReadBytes(size);
							}
							reader.Position = next;
							complexLength -= size;
							length -= size;
							remaining -= size;
						}
						if (_currentShape != null && !Sheet.Outline.ContainsShape(_currentShape)) {
							Sheet.Outline.Add(_currentShape);
						}
					} else if (type == 0xF00A) {
						// shape
						ShapeType shapeType = (ShapeType)(ushort)(header >> 4);
						switch (shapeType) {
							case ShapeType.PictureFrame:
								_currentShape = new ImageShape(Sheet, (Image)null);
								break;
							case ShapeType.HostControl:
								return false;
							case ShapeType.NotPrimitive:
								_currentShape = null;
								break;
							default:
								_currentShape = new GenericShape(Sheet);
								((GenericShape)_currentShape).SetShapeType(shapeType);
								// The first TextObject record after the cursor becomes the
								// textbox's Effects and stays in the list.
								if (_currentShape.IsClientTextbox) {
									for (int i = _index + 1; i < _records.Count; i++) {
										if (((BiffRecord)_records[i]).Code == RecordType.TextObject) {
											_currentShape.Effects = (BiffRecord)_records[i];
											break;
										}
									}
								}
								break;
						}
						ushort shapeId = reader.ReadUInt16();
						if (_currentShape != null) {
							_currentShape.ShapeId = 0x03FF & shapeId;
						}
						reader.ReadInt32();
						reader.ReadUInt16();
						length -= 8;
						remaining -= 8;
					} else if (type == 0xF012) {
						length -= 24;
						remaining -= 24;
					}

					// containers are entered, all other records are skipped
					if ((header & 15) != 15 && remaining >= 0) {
						int skip = length > remaining ? remaining : length;
						if (skip > 0) {
							reader.Position += skip;
							remaining -= skip;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Uses the sheet default when the width is -1. For example an offset of 600 in a 2000-wide
		/// column gives 600 × 2000 / 1200 = 1000.
		/// </summary>
		internal static short ConvertWidth(Sheet sheet, int column, int offset) {
			int width = sheet.Columns[column].Width;
			if (width == -1) {
				width = sheet.DefaultColumnWidth;
			}
			return (short)Math.Round((double)((float)offset * (float)width / 1200f));
		}

		/// <summary>
		/// An offset of 128 in a 300-high row gives 128 × 300 / 255 ≈ 150.6, rounded to 151.
		/// </summary>
		internal static short ConvertHeight(Sheet sheet, int row, int offset) {
			int height = sheet.Rows[row].Height;
			if (height == -1) {
				height = sheet.DefaultRowHeight;
			}
			return (short)Math.Round((double)((float)offset * (float)height / 255f));
		}

		internal static ImageFormat GetImageFormat(byte type) {
			switch (type) {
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
				default:
					return ImageFormat.Gif;
			}
		}
	}
}
