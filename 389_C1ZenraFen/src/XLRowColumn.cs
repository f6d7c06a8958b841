// Rows and columns of a sheet and their collections. Written from their callers (XLSheet, C1XLBook,
// the readers and writers): no part of the library declared them. Heights and widths are in twips,
// -1 meaning the sheet's default; the binary format keeps column widths in 1/256 of a character
// (XLSheet.CHAR_WIDTH), as the sheet's default width.
using System;
using System.Collections.Generic;

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    /// <summary>
    /// Represents a row of a worksheet.
    /// </summary>
    public class XLRow
    {
        internal XLSheet _sheet;
        internal List<XLCell> _cells;
        internal XLStyle _style;
        int _height = -1;
        bool _visible = true;
        int _outlineLevel;
        bool _collapsed;
        bool _pageBreak;
        bool _customHeight;
        bool _subtotal;

        internal XLRow(XLSheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>Gets or sets the height of the row in twips (-1 for the default height).</summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>Gets or sets whether the row is visible.</summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>Gets or sets the style of the row.</summary>
        public XLStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>Gets or sets the outline level of the row.</summary>
        public int OutlineLevel
        {
            get { return _outlineLevel; }
            set { _outlineLevel = value; }
        }

        /// <summary>Gets or sets whether the outline group of the row is collapsed.</summary>
        public bool Collapsed
        {
            get { return _collapsed; }
            set { _collapsed = value; }
        }

        /// <summary>Gets or sets whether a page break follows the row.</summary>
        public bool PageBreak
        {
            get { return _pageBreak; }
            set { _pageBreak = value; }
        }

        internal bool IsCustomHeight
        {
            get { return _customHeight; }
            set { _customHeight = value; }
        }

        internal bool IsSubtotal
        {
            get { return _subtotal; }
            set { _subtotal = value; }
        }

        internal XLRow Clone(XLSheet sheet)
        {
            XLRow row = (XLRow)MemberwiseClone();
            row._sheet = sheet;
            if (_cells != null)
            {
                row._cells = new List<XLCell>(_cells.Count);
                foreach (XLCell cell in _cells)
                {
                    row._cells.Add(cell != null ? cell.Clone() : null);
                }
            }
            return row;
        }
    }

    /// <summary>
    /// Represents a column of a worksheet.
    /// </summary>
    public class XLColumn
    {
        internal XLSheet _sheet;
        internal XLStyle _style;
        internal int _width = -1;        // in 1/256 of a character
        bool _visible = true;
        int _outlineLevel;
        bool _collapsed;
        bool _pageBreak;

        internal XLColumn(XLSheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>Gets or sets the width of the column in twips (-1 for the default width).</summary>
        public int Width
        {
            get
            {
                if (_width < 0 || _sheet == null || _sheet.Book == null) return -1;
                return (int)Math.Round(_width * _sheet.Book.TwipsPerChar / (float)XLSheet.CHAR_WIDTH, 0);
            }
            set
            {
                if (value < 0 || _sheet == null || _sheet.Book == null)
                {
                    _width = -1;
                    return;
                }
                _width = Math.Min(65535, (int)Math.Round(value * XLSheet.CHAR_WIDTH / (float)_sheet.Book.TwipsPerChar, 0));
            }
        }

        /// <summary>Gets or sets whether the column is visible.</summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>Gets or sets the style of the column.</summary>
        public XLStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>Gets or sets the outline level of the column.</summary>
        public int OutlineLevel
        {
            get { return _outlineLevel; }
            set { _outlineLevel = value; }
        }

        /// <summary>Gets or sets whether the outline group of the column is collapsed.</summary>
        public bool Collapsed
        {
            get { return _collapsed; }
            set { _collapsed = value; }
        }

        /// <summary>Gets or sets whether a page break follows the column.</summary>
        public bool PageBreak
        {
            get { return _pageBreak; }
            set { _pageBreak = value; }
        }

        internal XLColumn Clone(XLSheet sheet)
        {
            XLColumn column = (XLColumn)MemberwiseClone();
            column._sheet = sheet;
            return column;
        }
    }

    /// <summary>
    /// Represents the rows of a worksheet. Getting a row past the end adds rows up to it.
    /// </summary>
    public class XLRowCollection : System.Collections.IEnumerable
    {
        XLSheet _sheet;
        List<XLRow> _list = new List<XLRow>();
        int _frozen;

        internal XLRowCollection(XLSheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>Gets the number of rows.</summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>Gets the row at the specified index, adding rows up to it when needed.</summary>
        public XLRow this[int index]
        {
            get
            {
                while (_list.Count <= index) Add();
                return _list[index];
            }
        }

        /// <summary>Gets or sets the number of frozen rows.</summary>
        public int Frozen
        {
            get { return _frozen; }
            set { _frozen = value; }
        }

        /// <summary>Appends a new row.</summary>
        public XLRow Add()
        {
            XLRow row = new XLRow(_sheet);
            _list.Add(row);
            return row;
        }

        /// <summary>Inserts a new row at the index, moving the rows from it down by one.</summary>
        public XLRow Insert(int index)
        {
            while (_list.Count < index) Add();
            XLRow row = new XLRow(_sheet);
            _list.Insert(index, row);
            return row;
        }

        /// <summary>Enumerates the rows in order.</summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        internal XLRowCollection Clone(XLSheet sheet)
        {
            XLRowCollection clone = new XLRowCollection(sheet);
            foreach (XLRow row in _list)
            {
                clone._list.Add(row.Clone(sheet));
            }
            clone._frozen = _frozen;
            return clone;
        }

        // ROW record: row, first column, last column + 1, height (bit 15: default height),
        // two reserved words, option flags, XF index.
        internal void Load(BiffReader br)
        {
            int index = br.ReadUInt16();
            br.ReadUInt16();
            br.ReadUInt16();
            int height = br.ReadUInt16();
            br.ReadUInt16();
            br.ReadUInt16();
            int flags = br.ReadUInt16();
            int ixfe = br.ReadUInt16() & 0x0FFF;

            XLRow row = this[index];
            row.OutlineLevel = flags & 0x07;
            row.Collapsed = (flags & 0x10) != 0;
            row.Visible = (flags & 0x20) == 0;
            row.IsCustomHeight = (flags & 0x40) != 0;
            row.Height = (height & 0x8000) != 0 ? -1 : height;
            if ((flags & 0x80) != 0 && ixfe < _sheet.Book._styles.Count)
            {
                row._style = _sheet.Book._styles[ixfe];
            }
        }

        internal void Save(BiffWriter bw)
        {
            C1XLBook book = _sheet.Book;
            for (int r = 0; r < _list.Count; r++)
            {
                XLRow row = _list[r];
                int cellCount = row._cells != null ? row._cells.Count : 0;
                if (cellCount == 0 && row._style == null && row.Height == -1 && row.Visible && row.OutlineLevel == 0 && !row.Collapsed)
                {
                    continue;
                }
                int first = 0;
                while (first < cellCount && row._cells[first] == null) first++;
                if (first == cellCount) first = 0;

                int flags = row.OutlineLevel & 0x07;
                if (row.Collapsed) flags |= 0x10;
                if (!row.Visible) flags |= 0x20;
                if (row.Height != -1 || row.IsCustomHeight) flags |= 0x40;
                int ixfe = 0x0F;
                if (row._style != null)
                {
                    flags |= 0x80;
                    ixfe = book.GetStyleIndex(row._style);
                }
                flags |= 0x100;

                bw.Open(BiffCode.ROWINFO);
                bw.Write((ushort)r);
                bw.Write((ushort)first);
                bw.Write((ushort)cellCount);
                bw.Write(row.Height == -1 ? (ushort)(0x8000 | _sheet.DefaultRowHeight) : (ushort)row.Height);
                bw.Write((ushort)0);
                bw.Write((ushort)0);
                bw.Write((ushort)flags);
                bw.Write((ushort)ixfe);
                bw.Close();
            }
        }
    }

    /// <summary>
    /// Represents the columns of a worksheet. Getting a column past the end adds columns up to it.
    /// </summary>
    public class XLColumnCollection
    {
        XLSheet _sheet;
        List<XLColumn> _list = new List<XLColumn>();
        int _frozen;

        internal XLColumnCollection(XLSheet sheet)
        {
            _sheet = sheet;
        }

        /// <summary>Gets the number of columns.</summary>
        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>Gets the column at the specified index, adding columns up to it when needed.</summary>
        public XLColumn this[int index]
        {
            get
            {
                while (_list.Count <= index) Add();
                return _list[index];
            }
        }

        /// <summary>Gets or sets the number of frozen columns.</summary>
        public int Frozen
        {
            get { return _frozen; }
            set { _frozen = value; }
        }

        /// <summary>Appends a new column.</summary>
        public XLColumn Add()
        {
            XLColumn column = new XLColumn(_sheet);
            _list.Add(column);
            return column;
        }

        internal XLColumnCollection Clone(XLSheet sheet)
        {
            XLColumnCollection clone = new XLColumnCollection(sheet);
            foreach (XLColumn column in _list)
            {
                clone._list.Add(column.Clone(sheet));
            }
            clone._frozen = _frozen;
            return clone;
        }

        // COLINFO record: first column, last column, width (1/256 char), XF index, option flags.
        internal void Load(BiffReader br)
        {
            int first = br.ReadUInt16();
            int last = Math.Min((int)br.ReadUInt16(), 255);
            int width = br.ReadUInt16();
            int ixfe = br.ReadUInt16();
            int flags = br.ReadUInt16();
            XLStyle style = ixfe > 0x0F && ixfe < _sheet.Book._styles.Count ? _sheet.Book._styles[ixfe] : null;
            for (int c = first; c <= last; c++)
            {
                XLColumn column = this[c];
                column._width = width;
                column._style = style;
                column.Visible = (flags & 0x01) == 0;
                column.OutlineLevel = (flags >> 8) & 0x07;
                column.Collapsed = (flags & 0x1000) != 0;
            }
        }

        internal void Save(BiffWriter bw)
        {
            C1XLBook book = _sheet.Book;
            for (int c = 0; c < _list.Count; c++)
            {
                XLColumn column = _list[c];
                if (column._width < 0 && column._style == null && column.Visible && column.OutlineLevel == 0 && !column.Collapsed)
                {
                    continue;
                }
                int flags = (column.OutlineLevel & 0x07) << 8;
                if (!column.Visible) flags |= 0x01;
                if (column.Collapsed) flags |= 0x1000;

                bw.Open(BiffCode.COLINFO);
                bw.Write((ushort)c);
                bw.Write((ushort)c);
                bw.Write((ushort)(column._width < 0 ? _sheet._defColWidth : column._width));
                bw.Write((ushort)(column._style != null ? book.GetStyleIndex(column._style) : 0x0F));
                bw.Write((ushort)flags);
                bw.Write((ushort)0);
                bw.Close();
            }
        }
    }
}
