// Written from the callers in src/ZenraFen (016's internal BIFF8 workbook writer, whose core stands in no built part;
// 086's and 108's Workbook are other generations over other record writers): the workbook globals (fonts, number
// formats, XF styles, sheets, shared strings, images) and their save, the record writer, the cell, the merged
// ranges, the BOF record and the OLE storage interface. Hidden names are the callers' own: iuw the sheets, iux the
// default font, iuz the character width in twips, bcv the font records, bcr the number formats, bct the XF styles,
// bdd the images; RecordWriter's R6/R7 begin/end a record, R8..RD write a byte, bytes, short, int, ushort, uint,
// RF/RG a string with a 16-/8-bit length, bcb the record body's writer; Cell's SA clones, SB reads and SC writes a
// cell, ivc its link; MergedCellCollection's ST adds, SW copies, ivh counts; ComStorage's TJ/TK/TP are IStorage's
// CreateStream/OpenStream/Commit.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace C1.ZenraFen
{
    /// <summary>Writes BIFF8 records: a record's body is collected, then written after its type and length, split
    /// into CONTINUE records past 8224 bytes.</summary>
    internal class RecordWriter
    {
        internal const int MaxRecordData = 8224;
        readonly Stream _out;
        RecordType _type;
        internal BinaryWriter bcb = new BinaryWriter(new MemoryStream());

        internal RecordWriter(Stream stream)
        {
            _out = stream;
        }

        // where the body's CONTINUE records begin (a string's characters continue after an options byte)
        readonly System.Collections.Generic.List<int> _breaks = new System.Collections.Generic.List<int>();

        internal void R6(RecordType type)
        {
            _type = type;
            bcb = new BinaryWriter(new MemoryStream());
            _breaks.Clear();
        }

        int Length { get { bcb.Flush(); return (int)bcb.BaseStream.Length; } }
        int Room { get { return MaxRecordData - (Length - (_breaks.Count > 0 ? _breaks[_breaks.Count - 1] : 0)); } }
        internal void BeginRecord(RecordType type) { R6(type); }

        internal void R7()
        {
            byte[] data = ((MemoryStream)bcb.BaseStream).ToArray();
            BinaryWriter w = new BinaryWriter(_out);
            RecordType type = _type;
            int pos = 0, next = 0;
            do
            {
                int end = next < _breaks.Count ? _breaks[next++] : data.Length;
                int len = Math.Min(MaxRecordData, end - pos);
                if (pos + len < end)
                    next--;
                w.Write((ushort)type);
                w.Write((ushort)len);
                w.Write(data, pos, len);
                pos += len;
                type = RecordType.Continue;
            } while (pos < data.Length);
            w.Flush();
        }
        internal void EndRecord() { R7(); }

        internal void R8(byte value) { bcb.Write(value); }
        internal void R9(byte[] data) { bcb.Write(data); }
        internal void WriteBytes(byte[] data) { bcb.Write(data); }
        internal void RA(short value) { bcb.Write(value); }
        internal void WriteInt16(short value) { bcb.Write(value); }
        internal void RB(int value) { bcb.Write(value); }
        internal void RC(ushort value) { bcb.Write(value); }
        internal void WriteUInt16(ushort value) { bcb.Write(value); }
        internal void RD(uint value) { bcb.Write(value); }
        internal void WriteUInt32(uint value) { bcb.Write(value); }
        internal void WriteDouble(double value) { bcb.Write(value); }

        /// <summary>A string with a 16-bit character count, as uncompressed UTF-16 (the SST's and LABEL's form).</summary>
        internal void RF(string text)
        {
            text = text ?? "";
            if (Room < 5)
                _breaks.Add(Length);    // the header and a first character start the next record
            bcb.Write((ushort)text.Length);
            bcb.Write((byte)1);
            int done = 0;
            while (true)
            {
                int n = Math.Min(text.Length - done, Room / 2);
                bcb.Write(Encoding.Unicode.GetBytes(text.Substring(done, n)));
                done += n;
                if (done >= text.Length)
                    break;
                _breaks.Add(Length);    // the rest in a CONTINUE record, after its own options byte
                bcb.Write((byte)1);
            }
        }
        internal void WriteString(string text) { RF(text); }

        /// <summary>A string with an 8-bit character count (font and sheet names).</summary>
        internal void RG(string text)
        {
            text = text ?? "";
            if (text.Length > 255) text = text.Substring(0, 255);
            bcb.Write((byte)text.Length);
            bcb.Write((byte)1);
            bcb.Write(Encoding.Unicode.GetBytes(text));
        }
    }

    /// <summary>The beginning-of-substream record (BIFF8: version 0x600).</summary>
    internal class BofRecord
    {
        internal BofType iuu;
        internal bool iuv;

        internal BofRecord(BofType type)
        {
            iuu = type;
            iuv = true;
        }

        internal BofRecord(BiffReader reader)
        {
            iuv = reader.ReadUInt16() == 0x600;
            iuu = (BofType)reader.ReadUInt16();
        }

        internal void RI(RecordWriter writer)
        {
            writer.R6(RecordType.BOF);
            writer.RC(0x600);
            writer.RC((ushort)iuu);
            writer.RC(0x0DBB);   // build
            writer.RC(0x07CC);   // year
            writer.RD(0x000100C1);
            writer.RD(0x00000406);
            writer.R7();
        }
    }

    /// <summary>A worksheet cell: its value, style and link.</summary>
    internal class Cell
    {
        object _value;
        SellaRex _style;
        internal string ivc;

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }
        public SellaRex Style
        {
            get { return _style; }
            set { _style = value; }
        }
        public string Hyperlink
        {
            get { return ivc; }
            set { ivc = value; }
        }

        internal Cell SA()
        {
            return (Cell)MemberwiseClone();
        }

        static SellaRex StyleAt(Sheet sheet, int xf)
        {
            return (xf >= 0 && xf < sheet.Workbook.bct.Count) ? sheet.Workbook.bct[xf] as SellaRex : null;
        }

        /// <summary>Reads a cell record (NUMBER, RK, MULRK, LABELSST, LABEL, BOOLERR, BLANK, MULBLANK, FORMULA).</summary>
        internal static void SB(Sheet sheet, BiffReader reader)
        {
            RecordType type = reader.RecordType;
            int row = reader.ReadUInt16();
            int col = reader.ReadUInt16();
            switch (type)
            {
                case RecordType.MULRK:
                case RecordType.MULBLANK:
                    {
                        int each = type == RecordType.MULRK ? 6 : 2;
                        int count = (reader.RecordLength - 6) / each;
                        for (int i = 0; i < count; i++)
                        {
                            Cell c = sheet[row, col + i];
                            c.Style = StyleAt(sheet, reader.ReadUInt16());
                            if (type == RecordType.MULRK)
                                c.Value = reader.ReadRk();
                        }
                        return;
                    }
            }
            Cell cell = sheet[row, col];
            cell.Style = StyleAt(sheet, reader.ReadUInt16());
            switch (type)
            {
                case RecordType.NUMBER:
                    cell.Value = reader.ReadDouble();
                    break;
                case RecordType.RK:
                    cell.Value = reader.ReadRk();
                    break;
                case RecordType.LABELSST:
                    {
                        int index = reader.ReadInt32();
                        SharedStringTable sst = sheet.Workbook.SharedStrings;
                        cell.Value = index >= 0 && index < sst.Count ? sst[index] : null;
                        break;
                    }
                case RecordType.LABEL:
                    cell.Value = reader.ReadByteString();
                    break;
                case RecordType.BOOLERR:
                    {
                        byte v = reader.ReadByte();
                        if (reader.ReadByte() == 0)
                            cell.Value = v != 0;
                        break;
                    }
                case RecordType.FORMULA:
                    {
                        byte[] result = reader.ReadBytes(8);
                        if (result[6] != 0xFF || result[7] != 0xFF)
                            cell.Value = BitConverter.ToDouble(result, 0);
                        break;
                    }
            }
        }

        /// <summary>Writes the cell at (row, col) as a BLANK, NUMBER, BOOLERR or LABELSST record and returns the
        /// number of columns written (one).</summary>
        internal static int SC(Sheet sheet, RecordWriter writer, int row, int col)
        {
            Cell cell = sheet.FindCell(row, col);
            if (cell == null || (cell.Value == null && cell.Style == null))
                return 1;
            Workbook book = sheet.Workbook;
            ushort xf = (ushort)book.GetXFIndex(cell.Style);
            object v = cell.Value;
            if (v is DateTime)
                v = ((DateTime)v).ToOADate();
            if (v == null)
            {
                writer.R6(RecordType.BLANK);
                writer.RC((ushort)row); writer.RC((ushort)col); writer.RC(xf);
            }
            else if (v is bool)
            {
                writer.R6(RecordType.BOOLERR);
                writer.RC((ushort)row); writer.RC((ushort)col); writer.RC(xf);
                writer.R8((bool)v ? (byte)1 : (byte)0);
                writer.R8(0);
            }
            else if (v is IConvertible && !(v is string) && !(v is char))
            {
                writer.R6(RecordType.NUMBER);
                writer.RC((ushort)row); writer.RC((ushort)col); writer.RC(xf);
                writer.WriteDouble(Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                string text = v.ToString();
                book.SharedStrings.AddUnique(text);
                writer.R6(RecordType.LABELSST);
                writer.RC((ushort)row); writer.RC((ushort)col); writer.RC(xf);
                writer.RB(book.SharedStrings.IndexOf(text));
            }
            writer.R7();
            return 1;
        }
    }

    /// <summary>The merged ranges of a sheet.</summary>
    internal class MergedCellCollection : IEnumerable
    {
        readonly Sheet _sheet;
        ArrayList _ranges = new ArrayList();

        internal MergedCellCollection(Sheet sheet)
        {
            _sheet = sheet;
        }

        public int Count { get { return _ranges.Count; } }
        internal int ivh { get { return _ranges.Count; } }
        public CellRange this[int index] { get { return (CellRange)_ranges[index]; } }
        public IEnumerator GetEnumerator() { return _ranges.GetEnumerator(); }

        public CellRange Add(int row, int col, int rowSpan, int colSpan)
        {
            CellRange range = new CellRange(row, row + rowSpan - 1, col, col + colSpan - 1);
            ST(range);
            return range;
        }
        internal void ST(CellRange range)
        {
            _ranges.Add(range);
        }
        public void Remove(CellRange range)
        {
            _ranges.Remove(range);
        }
        internal MergedCellCollection SW(Sheet sheet)
        {
            MergedCellCollection copy = new MergedCellCollection(sheet);
            foreach (CellRange range in _ranges)
                copy._ranges.Add(range.Clone());
            return copy;
        }
    }

    /// <summary>The workbook globals and the save of the whole book as a BIFF8 "Workbook" stream.</summary>
    internal class Workbook
    {
        internal SheetCollection iuw;
        internal Font iux = new Font("Arial", 10);
        internal int iuz;
        internal ArrayList bcv = new ArrayList();
        internal Hashtable bcr = new Hashtable();
        internal ArrayList bct = new ArrayList();
        internal ArrayList bdd = new ArrayList();
        internal SharedStringTable SharedStrings = new SharedStringTable();
        string _fileName;

        // the built-in number formats the format keeps below 164 (a few of the standard ones)
        static readonly object[] BuiltInFormats = {
            (short)0, "General", (short)1, "0", (short)2, "0.00", (short)3, "#,##0", (short)4, "#,##0.00",
            (short)9, "0%", (short)10, "0.00%", (short)11, "0.00E+00", (short)14, "m/d/yy", (short)22, "m/d/yy h:mm",
            (short)49, "@" };

        internal Workbook()
        {
            iuz = (int)(iux.Size * 20f * 0.55f);
            for (int i = 0; i < 5; i++)     // font index 4 is not written: readers skip it
                bcv.Add(new FontRecord(iux, Color.Black));
            for (int i = 0; i < BuiltInFormats.Length; i += 2)
                bcr[(short)BuiltInFormats[i]] = (string)BuiltInFormats[i + 1];
            for (int i = 0; i < 15; i++)    // style XFs, then the default cell XF
                bct.Add(new SellaRex(this, 0, 0, unchecked((short)0xFFF5), 0));
            bct.Add(new SellaRex(this, 0, 0, 1, 0));
            iuw = new SheetCollection(this);
        }

        public SheetCollection Sheets { get { return iuw; } }
        public ArrayList Styles { get { return bct; } }
        public ArrayList Images
        {
            get { return bdd; }
            set { bdd = value; }
        }
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>The XF index of a cell style, the style added to the book's XFs the first time.</summary>
        internal int GetXFIndex(SellaRex style)
        {
            if (style == null)
                return 15;
            int index = bct.IndexOf(style);
            if (index < 0)
            {
                style.ApplyToBook(this);
                index = bct.Add(style);
            }
            return index;
        }

        /// <summary>Saves the book into the "Workbook" stream of an OLE compound file (ole32: Windows only).</summary>
        public void Save(string fileName)
        {
            using (OleStorage storage = OleStorage.CreateStorageFile(fileName))
            using (Stream stream = storage.CreateStream("Workbook"))
                SaveTo(stream);
        }

        /// <summary>Writes the BIFF8 workbook stream: the globals, then each sheet's substream.</summary>
        internal void SaveTo(Stream stream)
        {
            SharedStrings.Clear();
            // the sheets first, each into its own buffer: their cells fill the shared strings, fonts and XFs
            byte[][] sheets = new byte[iuw.SheetCount][];
            for (int i = 0; i < sheets.Length; i++)
            {
                MemoryStream ms = new MemoryStream();
                iuw[i].Save(ms);
                sheets[i] = ms.ToArray();
            }
            // the globals' length does not depend on the sheet offsets: measure, then write
            long globals = WriteGlobals(new MemoryStream(), 0, sheets);
            WriteGlobals(stream, globals, sheets);
            foreach (byte[] data in sheets)
                stream.Write(data, 0, data.Length);
            stream.Flush();
        }

        long WriteGlobals(Stream stream, long globalsLength, byte[][] sheets)
        {
            long start = stream.Position;
            RecordWriter w = new RecordWriter(stream);
            new BofRecord(BofType.WORKBOOK).RI(w);
            w.R6(RecordType.CODEPAGE); w.RC(1200); w.R7();
            w.R6(RecordType.WINDOW1);
            w.RA(0); w.RA(0); w.RA(0x3000); w.RA(0x2000); w.RC(0x38);
            w.RC((ushort)iuw.ActiveSheetIndex); w.RC(0); w.RC(1); w.RC(0x258);
            w.R7();
            w.R6(RecordType.DATEMODE); w.RA(0); w.R7();
            for (int i = 0; i < bcv.Count; i++)
                if (i != 4)
                    ((FontRecord)bcv[i]).WriteTo(w);
            foreach (DictionaryEntry format in bcr)
            {
                if ((short)format.Key < 164)
                    continue;
                w.R6(RecordType.FORMAT);
                w.RA((short)format.Key);
                w.RF((string)format.Value);
                w.R7();
            }
            foreach (SellaRex xf in bct)
                xf.WriteRecord(w);
            w.R6(RecordType.STYLE); w.RC(0x8000); w.R8(0); w.R8(0xFF); w.R7();
            long offset = globalsLength;
            for (int i = 0; i < sheets.Length; i++)
            {
                iuw[i].StreamOffset = (uint)offset;
                iuw[i].WriteBoundSheet(w);
                offset += sheets[i].Length;
            }
            SharedStrings.WriteTo(w);
            w.R6(RecordType.EOF); w.R7();
            return stream.Position - start;
        }
    }

    /// <summary>The OLE structured storage interface (IStorage) that ole32 hands out; the calls made on it by
    /// OleStorage, in the interface's order.</summary>
    [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface ComStorage
    {
        [PreserveSig]
        int TJ([MarshalAs(UnmanagedType.LPWStr)] string name, int mode, int reserved1, int reserved2,
#pragma warning disable 618
            out UCOMIStream stream);
        [PreserveSig]
        int TK([MarshalAs(UnmanagedType.LPWStr)] string name, IntPtr reserved1, int mode, int reserved2,
            out UCOMIStream stream);
#pragma warning restore 618
        [PreserveSig]
        int CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string name, int mode, int reserved1, int reserved2, out ComStorage storage);
        [PreserveSig]
        int OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string name, IntPtr priority, int mode, IntPtr exclude, int reserved, out ComStorage storage);
        [PreserveSig]
        int CopyTo(int count, IntPtr exclude, IntPtr snbExclude, ComStorage destination);
        [PreserveSig]
        int MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string name, ComStorage destination, [MarshalAs(UnmanagedType.LPWStr)] string newName, int flags);
        [PreserveSig]
        int TP(int commitFlags);
    }
}

namespace C1.ZenraFen
{
    /// <summary>The lookup tables of the .NET format letters that SellaRex's format conversion fills once (its
    /// hidden names ijq, the date and time letters, and ijr, the numeric ones).</summary>
    internal static class FormatCodes
    {
        internal static Hashtable ijq;
        internal static Hashtable ijr;
    }
}
