/*
 * Reads and writes a BIFF8 workbook kept in a compound storage file. Open loads the "Workbook"
 * stream, and also an "XML" stream when a matching record was seen; Save writes the workbook back.
 * CellFormats (fonts), CustomFormats (number formats), BoundSheets (styles), Palette (style
 * records) and DefinedNames (shared strings) are scratch tables. Each load or save fills them
 * first and clears them afterwards. Loading walks the global records until EOF, keeps global and
 * drawing records in record lists, then lets each sheet read from the same stream. Saving builds a
 * fixed set of fonts, formats and styles, registers sheet styles and cell strings, writes the
 * global section and the sheets, then rewrites the sheet records in place.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using System.Xml;

namespace C1.ZenraFen
{
	internal partial class Workbook
	{
		//------------------------------------------------------------------------
		#region ** constants

		internal const int DefaultFlags		= 8224;
		internal const bool ShowGridlines = true;

		#endregion

		//------------------------------------------------------------------------
		#region ** fields
		
        internal SheetCollection	SheetSet;
        /// <summary>
        /// Maps a short format index to its format string. It is seeded from
        /// JapaneseEraFormat.GetRecordNames and overwritten by FORMAT records on load; only keys of
        /// 164 and above are written on save.
        /// </summary>
        internal System.Collections.Specialized.ListDictionary CustomFormats;
        /// <summary>
        /// Shared string table, filled from SST records on load and, before saving, from each
        /// non-empty string cell value, with each distinct string stored once.
        /// </summary>
        internal SharedStringTable	DefinedNames;
        /// <summary>
        /// Holds XlStyle objects, not sheets; a style's position in this list is the index that
        /// RegisterStyle stores in columns, rows and cells.
        /// </summary>
        internal ArrayList BoundSheets;
        /// <summary>
        /// Holds StyleRecord entries, either read from STYLE records or built by PreProcessSaving.
        /// </summary>
        internal ArrayList Palette;
        /// <summary>
        /// Holds FontInfo entries in record order. Loading stores the fifth font at both index 4
        /// and 5, and Save skips index 4, so fonts at indices 0 to 3 and from 5 up keep their index
        /// across a save and reload.
        /// </summary>
        internal ArrayList CellFormats;
        internal FontInfo DefaultFormat;
        /// <summary>
        /// Width of one character in twips, measured by the DefaultFont setter.
        /// </summary>
        internal int CharWidth;
        internal string UserName;
        /// <summary>
        /// Backing value for KeepUnknownRecords; the constructor sets it to true.
        /// </summary>
        internal bool IsLoaded;
        /// <summary>
        /// Global records of the GLOBAL1 to GLOBAL6 kinds, kept from loading and written back after
        /// the sheet records; null until one is read.
        /// </summary>
        private RecordList _extraRecords;
        /// <summary>
        /// Drawing and XMLDATA records: handed to ObjectLoader after reading and to BiffSerializer
        /// before writing, and set back to null when empty.
        /// </summary>
        private RecordList _drawingRecords;
        /// <summary>
        /// Null when no XML is kept. An XMLDATA record sets it to an empty string, which makes the
        /// storage loader read the "XML" stream and then store that stream's text here.
        /// </summary>
        internal string XmlData;
        internal ArrayList PendingItems;
		#endregion
		//------------------------------------------------------------------------

		#region ** ctor
		public Workbook()
		{
			// ResetState creates fresh collections and Reset then adds one sheet, so a new
			// workbook starts with a single sheet.
			Reset();
			IsLoaded = true;
		}
		#endregion

		//------------------------------------------------------------------------
		#region ** object model

		public SheetCollection Sheets
		{
			get { return SheetSet; }
		}

		public Font DefaultFont
		{
			get { return DefaultFormat.DrawingFont; }
			set
			{
				// A null value falls back to Arial 10, the same font ResetState uses.
				if (value == null)
					value = new Font("Arial", 10);
				// DefaultFormat is also the font that PreProcessSaving puts into the first five
				// CellFormats slots.
				DefaultFormat = new FontInfo(value, Color.Black);
				CharWidth = (int)(value.Size * 20f * 0.55f);
				// A throwaway control supplies a screen Graphics for measuring, and both are
				// disposed by the using blocks.
				using (Control dummy = new Control())
				{
					using (Graphics g = dummy.CreateGraphics())
					{
						string test = new string('0', 10);
						float width = g.MeasureString(test, value, PointF.Empty, StringFormat.GenericTypographic).Width;
						// Ten zeros are measured and averaged. For example, 70 pixels at
						// CurrentScale X = 96 gives 1050 twips, integer division by 10 gives 105,
						// and 105 * 1.085 = 113.9, which truncates to 113.
						CharWidth = (int)(PixelsToTwips(width) / test.Length * 1.085);
					}
				}
			}
		}

		/// <summary>
		/// Save writes the kept global records only while this is true; loading follows the
		/// keepUnknownRecords argument of Open instead.
		/// </summary>
		public bool KeepUnknownRecords
		{
			set
			{
				IsLoaded = value;
			}
			get
			{
				return IsLoaded;
			}
		}

		public void Reset()
		{
			ResetState();
			// AddSheet runs after ResetState so the sheet goes into the newly created
			// SheetCollection.
			Sheets.AddSheet();
		}

		public void Open(string filename)
		{
			// The one-argument overload keeps unknown records.
			Open(filename, true);
		}

		public void Open(string filename, bool keepUnknownRecords)
		{
			try
			{
				using (StorageFile stg = StorageFile.OpenStorage(filename))
				{
					Load(stg, keepUnknownRecords);
				}
			}
			catch (COMException ex)
			{
				// When the storage layer reports this error code for a file that exists, the
				// failure becomes an invalid-format error. Any other COM error, or this code for a
				// missing file, is rethrown unchanged.
				if (ex.ErrorCode == -2147287038 && File.Exists(filename)) // 0x80030002
				{
					throw new ApplicationException("Invalid file format.");
				}

				throw;
			}
		}

		public void Save(string filename)
		{
			SaveFile(filename, false);
		}

		internal void SaveFile(string filename, bool preserveCustomRecords)
		{
			// initialize fonts, formats, etc
			PreProcessSaving();

			// create storage object
			using (StorageFile stgFile = StorageFile.CreateStorage(filename))
			{
				// The BIFF data goes into a stream named "Workbook", the same name Load opens.
				using (Stream stm = stgFile.CreateStream("Workbook"))
				{
					Save(stm);
				}
			}

			// clear the temporary collections
			PostProcessSaving();
		}

		private static PointF _twipsPerPixel = Point.Empty;

		/// <summary>
		/// Multiplies by 1440 and divides by CurrentScale().X, truncating to int; for example 96 at
		/// X = 96 gives 96 * 1440 / 96 = 1440.
		/// </summary>
		public static int PixelsToTwips(double totWidth)
		{
			PointF twipsPerPixel = CurrentScale();
			return (int)(totWidth * 1440f / twipsPerPixel.X);
		}

		/// <summary>
		/// Inverse of PixelsToTwips with truncation: 1440 twips at X = 96 gives 96, while 10 twips
		/// gives 0.667, which becomes 0.
		/// </summary>
		public static int TwipsToPixels(double widthUnits)
		{
			PointF twipsPerPixel = CurrentScale();
			return (int)(widthUnits / 1440f * twipsPerPixel.X);
		}
		#endregion

		//------------------------------------------------------------------------
		#region ** internal code

		/// <summary>
		/// Initializes empty workbook.
		/// </summary>
		internal void ResetState()
		{
			DefinedNames		= new SharedStringTable();
			BoundSheets			= new ArrayList();
			Palette				= new ArrayList();
			PendingItems		= new ArrayList();
			_extraRecords		= null;
			_drawingRecords		= null;
			SheetSet			= new SheetCollection(this); 
			// Setting DefaultFont builds DefaultFormat and CharWidth, so it must run before
			// CellFormats.Add(DefaultFormat) below.
			DefaultFont =		new Font("Arial", 10);

			CustomFormats	= new System.Collections.Specialized.ListDictionary();
			// Seeds the format table with the built-in entries; later FORMAT records with the same
			// key replace them.
			System.Collections.IDictionary d = JapaneseEraFormat.GetRecordNames();
			foreach(short id in d.Keys)
			{
				CustomFormats[id] = d[id];
			}

			CellFormats			= new ArrayList();
			CellFormats.Add(DefaultFormat);
		}

		internal int DefaultCharWidth
		{
			get { return CharWidth; }
		}

		/// <summary>
		/// Load workbook from storage.
		/// </summary>
		private void Load(StorageFile stg, bool keepUnknownRecords)
		{
			// initialize fonts, formats, etc
			PreProcessLoading();

			// PreProcessLoading has emptied the font, style, string and style-record tables, so
			// the records read next become their only contents.
			using (Stream stm = stg.OpenStream("Workbook"))
			{
				Load(stm, keepUnknownRecords);
			}

			// read the XML stream that goes with the workbook, if any
			if (keepUnknownRecords && XmlData != null)
			{
				try
				{
					using (Stream xmlStream = stg.OpenStream("XML"))
					{
						using (StreamReader reader = new StreamReader(xmlStream, Encoding.UTF8))
						{
							StringBuilder sb = new StringBuilder();
							// Lines are collected until the text parses as a complete document.
							// Parse errors are treated as incomplete input. The end of the stream
							// becomes a COMException, which leaves XmlData null.
							while (true)
							{
								string line = reader.ReadLine();
								if (line == null)
									throw new COMException();
								// ReadLine drops line breaks, so the collected lines are joined
								// with no separator between them.
								sb.Append(line);
								XmlDocument doc = new XmlDocument();
								// With no resolver, parsing does not fetch external resources
								// referenced by the text.
								doc.XmlResolver = null;
								try
								{
									doc.LoadXml(sb.ToString());
									break;
								}
								catch (XmlException)
								{
									// incomplete input; read the next line
								}
							}
							XmlData = sb.ToString();
						}
					}
				}
				catch (COMException)
				{
					XmlData = null;
				}
			}

			// restore the rest of styles, if any
			if (keepUnknownRecords)
				PostProcessLoading();
		}

		/// <summary>
		/// Load workbook from stream.
		/// </summary>
		/// <param name="strm">Input source stream.</param>
		private void Load(Stream strm, bool keepUnknownRecords)
		{
			BiffReader brr = new BiffReader(strm);
			brr.ReadNextRecord();
			// The first record must be a BOF of substream type ContentKind.Option0 in BIFF8;
			// anything else fails with an invalid-format ApplicationException.
			if (brr.GetRecordType() != ColorIndex.BOF)
				Fail("Invalid file format.");

			BofRecord bof = new BofRecord(brr);
			if (bof.GetSubstreamType() != ContentKind.Option0 || !bof.IsBiff8())
				Fail("Invalid file format.");

			while (true)
			{
				brr.ReadNextRecord();
				ColorIndex recordType = brr.GetRecordType();
				if (recordType == ColorIndex.EOF)
					break;

				// without unknown records only the sheets are read
				if (!keepUnknownRecords && recordType != ColorIndex.BOUNDSHEET)
					continue;

				if (recordType == ColorIndex.FILEPASS)
				{
					// A FILEPASS record whose first 16-bit value is non-zero stops loading with a
					// FileLoadException.
					short cbHdr = brr.ReadInt16();
					if (cbHdr != 0)
						throw new FileLoadException("This file cannot be read because it is password-protected.");
				}
				else if (recordType == ColorIndex.WRITEACCESS)
				{
					// The user name is read only from a record of exactly 112 bytes whose stated
					// length fits inside it and whose option byte is 0. Save pads names with
					// spaces, and TrimEnd removes that padding.
					if (brr.GetRecordLength() == 112)
					{
						int length = brr.ReadInt16();
						byte option = brr.ReadByte();
						if (length < brr.GetRecordLength() && option == 0)
						{
							// Rewinds to the record start so ReadString reads the length prefix
							// itself.
							brr.SetPosition(0);
							UserName = brr.ReadString().TrimEnd();
						}
					}
				}
				else if (recordType == ColorIndex.FONT)
				{
					FontInfo font = new FontInfo(brr);
					CellFormats.Add(font);
					// Adds the fifth font again so it sits at both index 4 and 5, which matches
					// Save skipping index 4.
					if (CellFormats.Count == 5)
						CellFormats.Add(font);
				}
				else if (recordType == ColorIndex.XF)
				{
					XlStyle style = new XlStyle(this, brr);
					BoundSheets.Add(style);
					// The first XF record also sets the default font.
					if (BoundSheets.Count == 1)
					{
						XlStyle firstStyle = (XlStyle)BoundSheets[0];
						DefaultFont = firstStyle.Font;
					}
				}
				else if (recordType == ColorIndex.STYLE)
				{
					Palette.Add(new StyleRecord(brr));
				}
				else if (recordType == ColorIndex.SST)
				{
					DefinedNames.LoadFrom(brr);
				}
				else if (recordType == ColorIndex.BOUNDSHEET)
				{
					Worksheet sheet = new Worksheet(this, brr);
					// Only BOUNDSHEET entries that are worksheets are kept; entries of other kinds
					// are dropped.
					if (sheet.IsWorksheet())
						SheetSet.AppendSheet(sheet);
				}
				else if (recordType == ColorIndex.FORMAT)
				{
					short formatIndex = brr.ReadInt16();
					string formatString = brr.ReadString();
					// A later FORMAT record with the same index replaces the earlier string.
					CustomFormats[formatIndex] = formatString;
				}
				else if (recordType == ColorIndex.BOF)
				{
					// skip embedded substreams
					while (brr.GetRecordType() != ColorIndex.EOF)
						brr.ReadNextRecord();
				}
				else if (recordType == ColorIndex.GLOBAL1 || recordType == ColorIndex.GLOBAL2 ||
					recordType == ColorIndex.GLOBAL3 || recordType == ColorIndex.GLOBAL4 ||
					recordType == ColorIndex.GLOBAL5 || recordType == ColorIndex.GLOBAL6)
				{
					// Record lists are created on first use, so they stay null when the file has
					// none of these records.
					if (_extraRecords == null)
						_extraRecords = new RecordList();
					_extraRecords.ReadRecords(brr);
				}
				else if (recordType == ColorIndex.DRAWING1 || recordType == ColorIndex.DRAWING2 ||
					recordType == ColorIndex.DRAWING3 || recordType == ColorIndex.DRAWING4 ||
					recordType == ColorIndex.DRAWING5 || recordType == ColorIndex.DRAWING6 ||
					recordType == ColorIndex.XMLDATA)
				{
					if (recordType == ColorIndex.XMLDATA)
						XmlData = string.Empty;
					if (_drawingRecords == null)
						_drawingRecords = new RecordList();
					_drawingRecords.ReadRecords(brr);
				}
			}

			// Drawing records are processed once the whole global section is read, before any
			// sheet loads.
			FlushExtraRecords();

			// Without unknown records sheet.Load is never called, so only the sheet list is read.
			if (keepUnknownRecords)
			{
				foreach (Worksheet sheet in SheetSet)
				{
					sheet.Load(strm);
				}
			}
		}

		/// <summary>
		/// Clears all internal structures and collections.
		/// </summary>
		private void PreProcessLoading()
		{
			ResetState();
			// Removes the DefaultFormat that ResetState added, so CellFormats holds only loaded
			// fonts; CustomFormats keeps its built-in entries.
			CellFormats.Clear();
			DefinedNames.Clear();
			BoundSheets.Clear();
			Palette.Clear();
		}

		/// <summary>
		/// Sets the default font from the first loaded style and clears the temporary collections.
		/// </summary>
		private void PostProcessLoading()
		{
			// Expects at least one XF record to have been loaded, because the first style supplies
			// the default font; the scratch tables, CustomFormats included, are then emptied.
			XlStyle style = (XlStyle)BoundSheets[0];
			DefaultFont = style.Font;
			CellFormats.Clear();
			CustomFormats.Clear();
			DefinedNames.Clear();
			BoundSheets.Clear();
			Palette.Clear();
		}

		internal void FlushNames()
		{
			// The list is created so BiffSerializer always has one to fill, and it is dropped
			// again if it stays empty, which makes Save skip it.
			if (_drawingRecords == null)
				_drawingRecords = new RecordList();
			BiffSerializer serializer = new BiffSerializer(_drawingRecords, this);
			serializer.FinalizeRecords();
			if (_drawingRecords.Count == 0)
				_drawingRecords = null;
		}

		internal void FlushExtraRecords()
		{
			if (_drawingRecords == null || _drawingRecords.Count == 0)
				return;
			ObjectLoader loader = new ObjectLoader(_drawingRecords, this);
			loader.ProcessRecords();
		}

		/// <summary>
		/// Writes Excel-formatted Workbook into a stream.
		/// </summary>
		/// <param name="strm">Output stream.</param>
		private void Save(Stream strm)
		{
			if (Sheets.SheetCount == 0)
				ThrowError("Cannot save empty book (need at least one sheet).", true);

			// prepare data
			foreach(Worksheet sheet in SheetSet)
			{
				// Shapes and images held as cell values are added to the sheet's shape collection
				// with their cell position; the last loop of this method removes them again.
				for (int r=0; r<sheet.GetRows().RowCount; r++)
				{
					for (int c=0; c<sheet.GetColumns().ColumnCount; c++)
					{
						Cell data = sheet.FindCell(r,c);
						if (data == null)
							continue;

						GraphicShape s = data.Value as GraphicShape;
						if (s != null)
						{
							s.RowIndex = r;
							s.ColumnIndex = c;
							sheet.GetSheets().AddShape(s);
						}
						else if (data.Value is Image)
						{
							PictureShape ir = new PictureShape(data.Value as Image);
							ir.RowIndex = r;
							ir.ColumnIndex = c;
							sheet.GetSheets().AddShape(ir);
						}
					}
				}
			}

			// write stream
			BiffWriter brw = new BiffWriter(strm);
			BofRecord bof = new BofRecord(ContentKind.Option0);
			bof.WriteTo(brw);

			const int nHdrHeight = 112;
			// Names shorter than 109 characters (112 minus 3) are padded with spaces, so a
			// 5-character name gets 104 spaces; longer names are written as they are.
			if (UserName != null && UserName.Length > 0)
			{
				brw.BeginRecord(ColorIndex.WRITEACCESS);
				string s = UserName;

				// pad the user name
				if (s.Length < nHdrHeight - 3)
				{
					s += new string(' ', nHdrHeight - 3 - s.Length);
				}

				brw.WriteString(s);
				brw.EndRecord();
			}

			// find visible first tab
			short itabFirst = 0; 
			// The loop stops at the last sheet even if it is hidden, so itabFirst stays in range;
			// with sheets hidden, hidden, visible it becomes 2.
			for (; itabFirst < Sheets.SheetCount-1 && !Sheets.GetSheet(itabFirst).IsVisible(); itabFirst++) ;

			// visibility
			int ixfeMac = Math.Max(itabFirst, Sheets.ActiveIndex);
			// ixfeMac is the larger of itabFirst and the active index; in the example above, with
			// active index 0, it is 2.
			brw.BeginRecord(ColorIndex.WINDOW1);
			brw.WriteInt16((short)100);					// x
			brw.WriteInt16((short)100);					// y
			brw.WriteInt16((short)9000);				// cx
			brw.WriteInt16((short)8000);				// cy
			brw.WriteInt16((short)56);					// grbit
			brw.WriteInt16((short)ixfeMac);
			brw.WriteInt16(itabFirst);
			brw.WriteInt16((short)1);					// ctabSel
			brw.WriteInt16((short)600);					// wTabRatio
			brw.EndRecord();

			// common records
			for (int i=0; i<CellFormats.Count; i++)
			{
				// Skips the slot that loading fills with a duplicate font, so of the five
				// DefaultFormat entries from PreProcessSaving four are written.
				if (i != 4)
					((FontInfo)CellFormats[i]).WriteFontRecord(brw);
			}
			foreach(short key in CustomFormats.Keys)
			{
				// built-in formats have index < 164
				if (key < 164) continue;
				brw.BeginRecord(ColorIndex.FORMAT);
				brw.WriteInt16(key);
				brw.WriteString((string)CustomFormats[key]);
				brw.EndRecord();
			}
			foreach (XlStyle style in BoundSheets)
			{
				// Styles are written in list order, so each index returned by RegisterStyle
				// matches the style's position among the written XF records.
				style.WriteRecord(brw);
			}
			foreach (StyleRecord holder in Palette)
			{
				holder.WriteTo(brw);
			}

			// Marks where the BOUNDSHEET records start. The rewrite below overwrites these same
			// bytes, so both passes must produce records of equal length.
			long pos2boff = strm.Position;

			// write bound sheet records
			foreach (Worksheet sheet in SheetSet)
			{
				sheet.WriteBoundSheetRecord(brw);
			}

			// continue with global section
			if (KeepUnknownRecords && _extraRecords != null)
			{
				_extraRecords.WriteRecords(brw);
			}
			// The serializer's records are finalized here so they are written at this point in the
			// global section.
			FlushNames();
			if (_drawingRecords != null)
			{
				_drawingRecords.WriteRecords(brw);
			}
			// The shared string table is written only if some cell holds a non-empty string.
			if (DefinedNames.Count > 0)
			{
				DefinedNames.WriteTo(brw);
			}
			brw.BeginRecord(ColorIndex.EOF);
			brw.EndRecord();

			// write sheets
			foreach (Worksheet sheet in SheetSet)
			{
				sheet.Save(strm);
			}

			// write bound sheet records again with correct offsets
			strm.Position = pos2boff;
			foreach (Worksheet sheet in SheetSet)
			{
				sheet.WriteBoundSheetRecord(brw);
			}

			foreach (Worksheet sheet in SheetSet)
			{
				int i = 0;
				// Removes the shapes added from cell values in the first pass, so repeated saves
				// do not add them again. i is not advanced after a removal because the next shape
				// moves into position i.
				while (i < sheet.GetSheets().Count)
				{
					GraphicShape r = sheet.GetSheets().GetShape(i);
					if (r != null)
					{
						Cell data = sheet.FindCell(r.GetRowIndex(), r.GetColumnIndex());
						if (data != null)
						{
							if (data.Value as GraphicShape == r || (r is PictureShape && data.Value as Image == ((PictureShape)r).GetPicture()))
							{
								// then this record is saved as part of cell data; remove from worksheet collection
								sheet.GetSheets().RemoveShape(r);
								continue;
							}
						}
					}
					i++;
				}
			}
		}

		/// <summary>
		/// Initializes book, sheets and written data.
		/// </summary>
		private void PreProcessSaving()
		{
			// Saving needs at least one sheet and at least one visible sheet; otherwise an
			// ArgumentException is thrown.
			if (Sheets.SheetCount == 0)
				ThrowError("Cannot save empty book (need at least one sheet).", true);

			bool hasVisible = false;
			foreach (Worksheet sheet in Sheets)
			{
				if (sheet.IsVisible())
				{
					hasVisible = true;
					break;
				}
			}
			if (!hasVisible)
				ThrowError("Cannot save book without any visible sheets.", true);

			CustomFormats.Clear();
			System.Collections.IDictionary d = JapaneseEraFormat.GetRecordNames();
			foreach (short id in d.Keys)
			{
				CustomFormats[id] = d[id];
			}
			// Five copies of DefaultFormat fill the first font slots.
			CellFormats.Clear();
			CellFormats.Add(DefaultFormat);
			CellFormats.Add(DefaultFormat);
			CellFormats.Add(DefaultFormat);
			CellFormats.Add(DefaultFormat);
			CellFormats.Add(DefaultFormat);
			Palette.Clear();
			Palette.Add(new StyleRecord(0xFFFF8010, 3, 0xFF));
			Palette.Add(new StyleRecord(0xFFFF8011, 6, 0xFF));
			Palette.Add(new StyleRecord(0xFFFF8012, 4, 0xFF));
			Palette.Add(new StyleRecord(0xFFFF8013, 7, 0xFF));
			Palette.Add(new StyleRecord(0xFFFF8000, 0, 0xFF));
			Palette.Add(new StyleRecord(0xFFFF8014, 5, 0xFF));
			BoundSheets.Clear();
			// A fixed set of 21 styles comes first: 5, then 10 from the loop over i = 5 to 14,
			// then 1, then 5. Styles registered from sheets therefore get indices from 21 up,
			// unless they equal one of these.
			BoundSheets.Add(new XlStyle(this, 0x00, 0x00, -11, 0xFC));
			BoundSheets.Add(new XlStyle(this, 0x01, 0x00, -11, 0x08));
			BoundSheets.Add(new XlStyle(this, 0x01, 0x00, -11, 0x08));
			BoundSheets.Add(new XlStyle(this, 0x02, 0x00, -11, 0x08));
			BoundSheets.Add(new XlStyle(this, 0x02, 0x00, -11, 0x08));
			for (int i = 5; i <= 0x0E; ++i)
			{
				BoundSheets.Add(new XlStyle(this, 0x00, 0x00, -11, 0x08));
			}
			BoundSheets.Add(new XlStyle(this, 0x00, 0x00, 0x01, 0x00));
			BoundSheets.Add(new XlStyle(this, 0x01, 0x2B, -11, 0x04));
			BoundSheets.Add(new XlStyle(this, 0x01, 0x29, -11, 0x04));
			BoundSheets.Add(new XlStyle(this, 0x01, 0x2C, -11, 0x04));
			BoundSheets.Add(new XlStyle(this, 0x01, 0x2A, -11, 0x04));
			BoundSheets.Add(new XlStyle(this, 0x01, 0x09, -11, 0x04));
			DefinedNames.Clear();
			// Registration must follow the fixed styles and the DefinedNames.Clear above, because
			// it appends to both lists.
			ConvertSellaRexsToIndices();
			int activeSheetIndex = Sheets.ActiveIndex;
			// A hidden active sheet is moved to the first visible sheet. The visibility check
			// above ensures one exists, and return ends the method there.
			if (activeSheetIndex > -1 && activeSheetIndex < Sheets.SheetCount && !Sheets.GetSheet(activeSheetIndex).IsVisible())
			{
				// Active sheet is not visible. Find a visible one.
				for (int i = 0; i < Sheets.SheetCount; ++i)
				{
					if (Sheets.GetSheet(i).IsVisible())
					{
						Sheets.SetActiveIndex(i);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Cleans up when saving completed.
		/// </summary>
		private void PostProcessSaving()
		{
			CellFormats.Clear();
			CustomFormats.Clear();
			DefinedNames.Clear();
			BoundSheets.Clear();
			Palette.Clear();
		}

		/// <summary>
		/// Registers the styles of columns, rows and cells and the strings held in cells.
		/// </summary>
		private void ConvertSellaRexsToIndices()
		{
			int c, r, i;
			foreach(Worksheet sheet in Sheets)
			{
				// Columns, rows and cells each receive the BoundSheets index of their style, and a
				// null style receives index 0.
				for (c = 0; c < sheet.GetColumns().ColumnCount; c++)
				{
					Column column = sheet.GetColumns().GetColumn(c);
					if (column != null)
						column.formatIndex = RegisterStyle(column.GetStyle());
				}
				for (r = 0; r < sheet.GetRows().RowCount; r++)
				{
					Row row = sheet.GetRows().GetRow(r);
					if (row == null)
						continue;
					row.formatIndex = RegisterStyle(row.GetStyle());
					if (row.cells == null)
						continue;
					for (i = 0; i < row.cells.Count; i++)
					{
						Cell data = (Cell)row.cells[i];
						if (data == null)
							continue;
						data.StyleIndex = RegisterStyle(data.Format);
						// Only non-empty strings go into the shared string table, each distinct
						// string once.
						if (data.Value != null && data.Value is string && ((string)data.Value).Length > 0)
							DefinedNames.AddUnique((string)data.Value);
					}
				}
			}				
		}

		private int RegisterStyle(XlStyle style)
		{
			// Returns the index of an equal style if there is one and appends otherwise. A cell
			// style equal to the style at index 3 gets 3, and the first new style after
			// PreProcessSaving gets 21.
			int result = IndexOfStyle(style);
			if (result >= 0)
			{
				return result;
			}

			BoundSheets.Add(style);
			return BoundSheets.Count - 1;
		}

		private int IndexOfStyle(XlStyle style)
		{
			if (style == null)
			{
				return 0;
			}
			// AddToBook runs on each non-null style before the search, whether or not a match is
			// found. Entries are compared in order, so the lowest matching index wins.
			style.AddToBook(this);
			for (int i = 0; i < BoundSheets.Count; i++)
			{
				if (style.Equals2(BoundSheets[i]))
					return i;
			}
			return -1;
		}
		#endregion

		//------------------------------------------------------------------------
		#region ** private stuff

		internal void Fail(string message)
		{
			ThrowError(message, false);
		}

		internal static void ThrowError(string message, bool argument)
		{
			// Save-time checks pass true and get ArgumentException; Fail, used while loading,
			// passes false and gets ApplicationException.
			if (argument)
				throw new ArgumentException(message);
			else
				throw new ApplicationException(message);
		}

		#endregion
    }
    
    /// <summary>
    /// Static helper holding the built-in format table and expanding era tokens in date format
    /// strings.
    /// </summary>
    internal class JapaneseEraFormat
	{
        private static IDictionary _xlsStandardRecordDefinitions;
        private static string[] _gggTable;
        private static string[] _ggTable;
        private static string[] _gTable;
        private static DateTime _greg1900;
        private static Calendar _japaneseCalendar;

        /// <summary>
        /// Returns the shared static dictionary, whose entries ResetState and PreProcessSaving copy
        /// into CustomFormats.
        /// </summary>
        internal static IDictionary GetRecordNames()
        {
            return _xlsStandardRecordDefinitions;
        }

        internal static string FormatDate(string str, System.DateTime date)
		{
			// Dates on or after _greg1900 get Japanese era tokens, and earlier dates fall back to
			// a four-digit year.
			if (date >= _greg1900)
			{
				if (_japaneseCalendar == null)
					_japaneseCalendar = new JapaneseCalendar();

				// GetEra returns a 1-based era number, so era - 1 indexes the name tables.
				int era = _japaneseCalendar.GetEra(date );

				// Longer tokens are replaced first (ggg, gg, g, and ee before e), so a shorter
				// token never takes part of a longer one.
				str = XlStyle.ReplaceUnquoted(str, "ggg", _gggTable[era - 1]);
				str = XlStyle.ReplaceUnquoted(str, "gg", _ggTable[era - 1]);
				str = XlStyle.ReplaceUnquoted(str, "g", _gTable[era - 1]);

				// ee is the era year padded to two digits and e is unpadded, so the second year of
				// an era gives "02" and "2".
				str = XlStyle.ReplaceUnquoted(str, "ee", _japaneseCalendar.GetYear(date).ToString("00"));
				str = XlStyle.ReplaceUnquoted(str, @"e", _japaneseCalendar.GetYear(date).ToString());
				return date.ToString(str);
			}
			else
			{
				// Plain Replace turns both ee and e into yyyy, so "ee/M" becomes "yyyy/M".
				str = str.Replace("ee", "yyyy");
				str = str.Replace(@"e", "yyyy");
				return date.ToString(str);
			}
		}
	}
}
