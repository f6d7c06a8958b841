// A table of a document: RtfTable of rows (RtfRow, in RtfRowCollection) of cells (RtfCell, in
// RtfCellCollection), with borders, fills and diagonals (RtfDiagonalObject), cell merges, widths and padding.
// No UWP part declares RtfTable, RtfRow or RtfCell (types.tsv); written from their callers (the row and cell
// collections' RTF reading, RtfParagraph in a cell, the DOCX reader and writer's w:tbl) and from RTF's rows:
// \trowd <row words> <cell words ending with \cellxN> ... <cell content>\cell ... \row, where \cellxN is a
// cell's right edge in twips and \clmgf/\clmrg, \clvmgf/\clvmrg mark horizontal and vertical merges.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
#if WINDOWS_UWP
using Windows.UI;
#else
using System.Drawing;
using Colors = System.Drawing.Color;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// A table: rows of cells.
    /// </summary>
    public class RtfTable : RtfDiagonalObject, IDocumentContent, IContent
    {
        RtfRowCollection _rows;
        readonly List<float> _widths = new List<float>();

        /// <summary>
        /// Initializes a table of empty cells, each column 72 points (one inch) wide.
        /// </summary>
        public RtfTable(int rows, int cols)
        {
            if (rows < 0 || cols < 0)
                throw new ArgumentOutOfRangeException(rows < 0 ? "rows" : "cols");
            Init();
            _rows = new RtfRowCollection(this);
            for (int r = 0; r < rows; r++)
            {
                var row = new RtfRow(_rows);
                for (int c = 0; c < cols; c++)
                    row.Cells.Add(new RtfCell(row.Cells) { Width = 72 });
                _rows.Add(row);
            }
            ColumnCount = cols;
        }

        internal RtfTable(RtfObject owner)
            : base(owner)
        {
            Init();
            _rows = new RtfRowCollection(this);
        }

        void Init()
        {
            Alignment = ContentAlignment.TopLeft;
            Width = -1;
        }

        /// <summary>Gets the table's rows.</summary>
        public RtfRowCollection Rows
        {
            get { return _rows; }
        }

        /// <summary>Gets the number of columns (the most cells of a row).</summary>
        public int ColumnCount { get; internal set; }

        /// <summary>Gets a cell; null past the last row or cell.</summary>
        public RtfCell this[int row, int col]
        {
            get
            {
                if (row < 0 || col < 0 || row >= _rows.Count)
                    return null;
                var cells = _rows[row].Cells;
                return col < cells.Count ? cells[col] : null;
            }
        }

        /// <summary>Gets or sets the table's alignment on the page (its horizontal part).</summary>
        public ContentAlignment Alignment { get; set; }

        /// <summary>Gets or sets the indent of the table's left edge.</summary>
        public float Indent { get; set; }

        /// <summary>Gets or sets the table's preferred width (0: automatic; -1: unset).</summary>
        public float Width { get; set; }

        /// <summary>Gets the widths of the table's grid columns (as the DOCX grid gives them).</summary>
        public List<float> Widths
        {
            get { return _widths; }
        }

        /// <summary>Gets or sets the table's style.</summary>
        public RtfTableStyle Style { get; set; }

        /// <summary>Gets the nesting level: 1 for a table in a section, 2 for a table in a cell, and so on.</summary>
        internal int NestedLevel
        {
            get { return 1 + GetCountOwners(typeof(RtfTable)); }
        }

        public override bool IsEmpty
        {
            get { return _rows.Count == 0; }
        }

        /// <summary>Reads the rows that follow at the reader's \trowd, then merges and completes the cells.</summary>
        internal override void Read(RtfReader reader)
        {
            _rows.Read(reader);
            AfterRead();
        }

        // Cells merged by \clmgf/\clmrg and \clvmgf/\clvmrg become one cell spanning them.
        internal void AfterRead()
        {
            int columns = 0;
            foreach (RtfRow row in _rows)
                columns = Math.Max(columns, row.Cells.Count);
            ColumnCount = columns;
            for (int r = 0; r < _rows.Count; r++)
            {
                var cells = _rows[r].Cells;
                for (int c = 0; c < cells.Count; c++)
                {
                    var cell = cells[c];
                    if (!cell.ReadHorizontalFirst && !cell.ReadVerticalFirst)
                        continue;
                    int cols = 1, rows = 1;
                    if (cell.ReadHorizontalFirst)
                        while (c + cols < cells.Count && cells[c + cols].ReadHorizontalNext)
                            cols++;
                    if (cell.ReadVerticalFirst)
                        while (r + rows < _rows.Count && c < _rows[r + rows].Cells.Count && _rows[r + rows].Cells[c].ReadVerticalNext)
                            rows++;
                    if (rows > 1 || cols > 1)
                        cell.SetMerged(rows, cols, true);
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            foreach (RtfRow row in _rows)
                row.Write(writer);
        }




        internal override void Write(TextWriter writer)
        {
            foreach (RtfRow row in _rows)
                row.Write(writer);
        }

        internal override void Reset()
        {
            base.Reset();
            _rows.Clear();
            _widths.Clear();
            Init();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            base.BeforeWrite(document);
            foreach (RtfRow row in _rows)
                row.BeforeWrite(document);
        }

        public override RtfObject Clone()
        {
            var table = (RtfTable)base.Clone();
            table._rows = new RtfRowCollection(table);
            _rows.Clone(table);
            return table;
        }
    }

    /// <summary>
    /// A row of a table.
    /// </summary>
    public class RtfRow : RtfDiagonalObject
    {
        RtfCellCollection _cells;

        internal RtfRow(RtfObject owner)
            : base(owner)
        {
            _cells = new RtfCellCollection(this);
            Alignment = ContentAlignment.TopLeft;
            WidthPercent = 100;
        }

        /// <summary>Initializes a row with a number of empty cells (a table style's one-cell row).</summary>
        internal RtfRow(RtfObject owner, int cells)
            : this(owner)
        {
            for (int i = 0; i < cells; i++)
                _cells.Add(new RtfCell(_cells));
        }

        /// <summary>
        /// Writes the row's default cell paddings (\trpaddl, \trpaddt, \trpaddr, \trpaddb in twips), those of its
        /// first cell: a table style's cell format.
        /// </summary>
        internal void WriteCellAttributes(RtfWriter writer)
        {
            if (_cells.Count == 0)
                return;
            var cell = (RtfCell)_cells.List[0];
            WriteRowPadding(writer, "l", cell.LeftPadding);
            WriteRowPadding(writer, "t", cell.TopPadding);
            WriteRowPadding(writer, "r", cell.RightPadding);
            WriteRowPadding(writer, "b", cell.BottomPadding);
        }

        static void WriteRowPadding(RtfWriter writer, string side, float padding)
        {
            if (padding <= 0)
                return;
            writer.WriteNumber("trpadd" + side, padding);
            writer.WriteNumber("trpaddf" + side, 3);
        }

        // \trpaddl..b: every cell of the row takes the padding.
        void ReadRowPadding(RtfNumberElement number, char side)
        {
            if (number == null)
                return;
            float padding = number.Number / 20f;
            foreach (RtfCell cell in _cells)
            {
                if (side == 'l') cell.LeftPadding = padding;
                else if (side == 't') cell.TopPadding = padding;
                else if (side == 'r') cell.RightPadding = padding;
                else cell.BottomPadding = padding;
            }
        }

        /// <summary>Gets the row's cells.</summary>
        public RtfCellCollection Cells
        {
            get { return _cells; }
        }

        /// <summary>Gets the table of the row.</summary>
        public RtfTable Table
        {
            get { return Owner != null ? Owner.Owner as RtfTable : null; }
        }

        /// <summary>Gets the row's index in its table.</summary>
        public int Index
        {
            get
            {
                var rows = Owner as RtfRowCollection;
                return rows != null ? rows.IndexOf(this) : -1;
            }
        }

        /// <summary>Gets or sets the row's height (0: automatic; negative: exact).</summary>
        public float Height { get; set; }

        /// <summary>Gets or sets the space above the row's cells.</summary>
        public float TopCellSpacing { get; set; }

        /// <summary>Gets or sets the space below the row's cells.</summary>
        public float BottomCellSpacing { get; set; }

        /// <summary>Gets or sets the space left of the row's cells.</summary>
        public float LeftCellSpacing { get; set; }

        /// <summary>Gets or sets the space right of the row's cells.</summary>
        public float RightCellSpacing { get; set; }

        /// <summary>Gets or sets the row's width as a percentage of the table's.</summary>
        public float WidthPercent { get; set; }

        /// <summary>Gets or sets the row's alignment in its table (its horizontal part).</summary>
        public ContentAlignment Alignment { get; set; }

        /// <summary>Gets the number of cells whose content the reader read to its \cell.</summary>
        internal int CompleteCells
        {
            get
            {
                int count = 0;
                foreach (RtfCell cell in _cells)
                    if (cell.Completed)
                        count++;
                return count;
            }
        }

        /// <summary>Reads a row word; false for any other word.</summary>
        internal bool ReadAttribure(RtfReader reader)
        {
            if (ReadFilling(reader, "tr") || ReadPattern(reader, "tr") || ReadDiagonal(reader, "tr"))
                return true;
            var number = reader.Element as RtfNumberElement;
            switch (reader.Name)
            {
                case "trowd":
                case "trgaph":
                case "trleft":
                case "irow":
                case "irowband":
                case "ltrrow":
                case "trautofit":
                case "tblind":
                case "tblindtype":
                case "trftsWidth":
                case "trwWidth":
                case "trpaddfl":
                case "trpaddft":
                case "trpaddfb":
                case "trpaddfr":
                case "trspdfl":
                case "trspdft":
                case "trspdfb":
                case "trspdfr":
                case "lastrow":
                case "trkeep":
                case "trhdr":
                case "tblrsid":
                    return true;
                case "trpaddl":
                case "trpaddt":
                case "trpaddr":
                case "trpaddb":
                    ReadRowPadding(number, reader.Name[6]);
                    return true;
                case "trql":
                    Alignment = ContentAlignment.TopLeft;
                    return true;
                case "trqc":
                    Alignment = ContentAlignment.TopCenter;
                    return true;
                case "trqr":
                    Alignment = ContentAlignment.TopRight;
                    return true;
                case "trrh":
                    if (number != null)
                        Height = number.Number / 20f;
                    return true;
                case "trspdt":
                    if (number != null)
                        TopCellSpacing = number.Number / 20f;
                    return true;
                case "trspdb":
                    if (number != null)
                        BottomCellSpacing = number.Number / 20f;
                    return true;
                case "trspdl":
                    if (number != null)
                        LeftCellSpacing = number.Number / 20f;
                    return true;
                case "trspdr":
                    if (number != null)
                        RightCellSpacing = number.Number / 20f;
                    return true;
                case "trbrdrt":
                case "trbrdrl":
                case "trbrdrb":
                case "trbrdrr":
                case "trbrdrh":
                case "trbrdrv":
                    ReadBorder(reader, reader.Name);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the row at its \trowd: its words, then its cells' definitions and contents (RtfCellCollection.Read)
        /// up to the last \cell.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            do
            {
                if (reader.IsSpace || reader.ElementType == RtfElementType.NewLine)
                    continue;
                string name = reader.Name;
                if ((name.StartsWith("cl", StringComparison.Ordinal) && name.Length > 2) || name == "cellx")
                {
                    _cells.Read(reader);
                    SkipRowEnd(reader);
                    return;
                }
                if (!ReadAttribure(reader))
                    RtfInnerDocument.RtfFormat(reader);
            }
            while (reader.Read(false));
        }

        // Word repeats a row's definition after its cells, before \row: \pard\plain\intbl{\trowd ... \cellxN\row}.
        // That repeat is passed over, and the reader stops at the row's \row or at what follows.
        static void SkipRowEnd(RtfReader reader)
        {
            do
            {
                if (reader.IsSpace || reader.ElementType == RtfElementType.NewLine)
                    continue;
                var group = reader.Element as RtfGroupElement;
                if (group != null && !group.Closed)
                {
                    if (!reader.Read(true, true))
                        return;
                    if (reader.Name != "trowd")
                    {
                        reader.Repeat();
                        return;
                    }
                    RtfContent.GroupIgnore(reader);
                    continue;
                }
                switch (reader.Name)
                {
                    case "pard":
                    case "plain":
                    case "intbl":
                    case "ltrpar":
                    case "rtlpar":
                        continue;
                    case "row":
                    case "nestrow":
                        return;
                }
                reader.Repeat();
                return;
            }
            while (reader.Read(false));
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteName("trowd");
            writer.WriteNumber("trgaph", 108);
            switch (Alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    writer.WriteName("trqc");
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    writer.WriteName("trqr");
                    break;
            }
            var table = Table;
            if (table != null && table.Indent != 0)
                writer.WriteNumber("trleft", table.Indent);
            if (Height != 0)
                writer.WriteNumber("trrh", Height);
            if (TopCellSpacing > 0)
                writer.WriteNumber("trspdt", TopCellSpacing);
            if (BottomCellSpacing > 0)
                writer.WriteNumber("trspdb", BottomCellSpacing);
            if (LeftCellSpacing > 0)
                writer.WriteNumber("trspdl", LeftCellSpacing);
            if (RightCellSpacing > 0)
                writer.WriteNumber("trspdr", RightCellSpacing);
            WriteBorder(writer, "trbrdrt");
            WriteBorder(writer, "trbrdrl");
            WriteBorder(writer, "trbrdrb");
            WriteBorder(writer, "trbrdrr");
            WriteBorder(writer, "trbrdrh");
            WriteBorder(writer, "trbrdrv");
            WriteDiagonals(writer, "tr");
            WriteFilling(writer, "tr");
            float right = table != null ? table.Indent : 0;
            foreach (RtfCell cell in _cells)
            {
                right += cell.Width;
                cell.WriteDefinition(writer, right);
            }
            foreach (RtfCell cell in _cells)
                cell.Write(writer);
            writer.WriteName("row");
        }




        internal override void Write(TextWriter writer)
        {
            foreach (RtfCell cell in _cells)
                cell.Write(writer);
            writer.WriteLine();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            base.BeforeWrite(document);
            foreach (RtfCell cell in _cells)
                cell.BeforeWrite(document);
        }

        public override RtfObject Clone()
        {
            var row = (RtfRow)base.Clone();
            row._cells = new RtfCellCollection(row);
            _cells.Clone(row);
            return row;
        }
    }

    /// <summary>
    /// A cell of a table row: its content, width, padding, alignment, text flow and merge.
    /// </summary>
    public class RtfCell : RtfDiagonalObject, IRtfContent, IEnumerable
    {
        RtfInnerContent _content;
        RtfCell _mergedCell;

        internal RtfCell(RtfObject owner)
            : base(owner)
        {
            _content = new RtfInnerContent(this);
            Alignment = ContentAlignment.TopLeft;
            TextFlow = RtfTextFlow.LeftToRight;
            DefaultBorder = true;
        }

        /// <summary>Gets the cell's content.</summary>
        public RtfInnerContent Content
        {
            get { return _content; }
        }

        public RtfObject Current => _content.Current;

        public int Count => _content.Count;

        public void Add(RtfObject obj) => _content.Add(obj);

        public IEnumerator GetEnumerator() => _content.GetEnumerator();

        /// <summary>Gets the row of the cell.</summary>
        public RtfRow Row
        {
            get { return Owner != null ? Owner.Owner as RtfRow : null; }
        }

        /// <summary>Gets the table of the cell.</summary>
        public RtfTable Table
        {
            get { return Row != null ? Row.Table : null; }
        }

        /// <summary>Gets the cell's index in its row.</summary>
        public int Index
        {
            get
            {
                var cells = Owner as RtfCellCollection;
                return cells != null ? cells.IndexOf(this) : -1;
            }
        }

        /// <summary>Gets or sets the width of the cell's column (a merge spans the widths of the cells it covers).</summary>
        public float Width { get; set; }

        /// <summary>Gets or sets the alignment of the cell's content.</summary>
        public ContentAlignment Alignment { get; set; }

        /// <summary>Gets or sets the direction of the cell's text.</summary>
        public RtfTextFlow TextFlow { get; set; }

        public float LeftPadding { get; set; }

        public float TopPadding { get; set; }

        public float RightPadding { get; set; }

        public float BottomPadding { get; set; }

        /// <summary>Gets or sets whether the cell takes its borders from its table's style.</summary>
        public bool DefaultBorder { get; set; }

        /// <summary>Gets the cell's part in a merge.</summary>
        public RtfMergeCellType Merge { get; private set; }

        /// <summary>Gets whether the cell is part of a merge.</summary>
        public bool IsMerged
        {
            get { return Merge != RtfMergeCellType.None; }
        }

        /// <summary>Gets whether the cell shows: false for a cell that a merge covers.</summary>
        public bool IsVisible
        {
            get { return _mergedCell == null; }
        }

        /// <summary>Gets the first cell of the merge that covers this one; null when none does.</summary>
        public RtfCell MergedCell
        {
            get { return _mergedCell; }
        }

        /// <summary>Gets the number of columns the merge that this cell begins spans.</summary>
        public int MergedColumns { get; private set; }

        /// <summary>Gets the number of rows the merge that this cell begins spans.</summary>
        public int MergedRows { get; private set; }

        /// <summary>
        /// Makes this cell the first of a merge over <paramref name="rows"/> rows and <paramref name="cols"/> columns
        /// (or, when <paramref name="merge"/> is false, undoes it); the cells it covers stop showing.
        /// </summary>
        public void SetMerged(int rows, int cols, bool merge)
        {
            var table = Table;
            var row = Row;
            if (table == null || row == null)
                throw new InvalidOperationException("The cell is in no table.");
            int r0 = row.Index, c0 = Index;
            rows = Math.Max(1, rows);
            cols = Math.Max(1, cols);
            for (int r = r0; r < r0 + rows && r < table.Rows.Count; r++)
            {
                var cells = table.Rows[r].Cells;
                for (int c = c0; c < c0 + cols && c < cells.Count; c++)
                {
                    var cell = cells[c];
                    if (cell == this)
                        continue;
                    if (merge)
                    {
                        cell._mergedCell = this;
                        cell.Merge = r == r0 ? RtfMergeCellType.HorizontalPrevious
                            : c == c0 ? RtfMergeCellType.VerticalPrevious : RtfMergeCellType.BothPrevious;
                    }
                    else
                    {
                        cell._mergedCell = null;
                        cell.Merge = RtfMergeCellType.None;
                    }
                }
            }
            if (merge && (rows > 1 || cols > 1))
            {
                Merge = rows > 1 && cols > 1 ? RtfMergeCellType.BothFirst
                    : rows > 1 ? RtfMergeCellType.VerticalFirst : RtfMergeCellType.HorizontalFirst;
                MergedRows = rows;
                MergedColumns = cols;
            }
            else
            {
                Merge = RtfMergeCellType.None;
                MergedRows = MergedColumns = 0;
            }
        }

        // The merge words read for the cell, which the table turns into merges once all rows are read.
        internal bool ReadHorizontalFirst { get; private set; }
        internal bool ReadHorizontalNext { get; private set; }
        internal bool ReadVerticalFirst { get; private set; }
        internal bool ReadVerticalNext { get; private set; }

        /// <summary>Gets whether the reader read the cell's content to its \cell.</summary>
        internal bool Completed { get; private set; }

        /// <summary>Reads the cell's definition from its first \cl word to its \cellx.</summary>
        internal override void Read(RtfReader reader)
        {
            float left = 0;
            var cells = Owner as RtfCellCollection;
            int index = cells != null ? cells.IndexOf(this) : -1;
            if (index < 0 && cells != null)
                index = cells.Count;
            for (int i = 0; i < index; i++)
                left = Math.Max(left, cells[i].Right);
            do
            {
                if (reader.IsSpace || reader.ElementType == RtfElementType.NewLine)
                    continue;
                var number = reader.Element as RtfNumberElement;
                string name = reader.Name;
                if (name == "cellx")
                {
                    if (number != null)
                    {
                        Right = number.Number / 20f;
                        Width = Math.Max(0, Right - left);
                    }
                    return;
                }
                if (ReadFilling(reader, "cl") || ReadPattern(reader, "cl") || ReadDiagonal(reader, "cl"))
                    continue;
                switch (name)
                {
                    case "clbrdrt":
                    case "clbrdrl":
                    case "clbrdrb":
                    case "clbrdrr":
                        ReadBorder(reader, name);
                        DefaultBorder = false;
                        break;
                    case "clmgf":
                        ReadHorizontalFirst = true;
                        break;
                    case "clmrg":
                        ReadHorizontalNext = true;
                        break;
                    case "clvmgf":
                        ReadVerticalFirst = true;
                        break;
                    case "clvmrg":
                        ReadVerticalNext = true;
                        break;
                    case "clvertalt":
                        Alignment = WithVertical(Alignment, 0);
                        break;
                    case "clvertalc":
                        Alignment = WithVertical(Alignment, 1);
                        break;
                    case "clvertalb":
                        Alignment = WithVertical(Alignment, 2);
                        break;
                    case "cltxlrtb":
                        TextFlow = RtfTextFlow.LeftToRight;
                        break;
                    case "cltxtbrl":
                        TextFlow = RtfTextFlow.TopToBottom;
                        break;
                    case "cltxbtlr":
                        TextFlow = RtfTextFlow.BottomToTop;
                        break;
                    case "clpadl":
                        if (number != null) LeftPadding = number.Number / 20f;
                        break;
                    case "clpadt":
                        if (number != null) TopPadding = number.Number / 20f;
                        break;
                    case "clpadr":
                        if (number != null) RightPadding = number.Number / 20f;
                        break;
                    case "clpadb":
                        if (number != null) BottomPadding = number.Number / 20f;
                        break;
                    default:
                        RtfInnerDocument.RtfFormat(reader);
                        break;
                }
            }
            while (reader.Read(false));
        }

        // The right edge read from \cellx.
        internal float Right { get; set; }

        // Keeps an alignment's horizontal part and sets its vertical part (0 top, 1 middle, 2 bottom).
        static ContentAlignment WithVertical(ContentAlignment alignment, int vertical)
        {
            int value = (int)alignment;
            int horizontal = (value & 0x111) != 0 ? 0 : (value & 0x222) != 0 ? 1 : 2;
            return (ContentAlignment)((1 << horizontal) << (vertical * 4));
        }

        // The vertical part of the alignment: 0 top, 1 middle, 2 bottom.
        static int GetVertical(ContentAlignment alignment)
        {
            int value = (int)alignment;
            return value >= 0x100 ? 2 : value >= 0x010 ? 1 : 0;
        }

        /// <summary>
        /// Reads the cell's content from the reader's element to the cell's \cell (which stays the reader's element).
        /// </summary>
        internal void ReadContent(RtfReader reader)
        {
            RtfParagraphContent paragraphContent = null;
            do
            {
                if (reader.ElementType == RtfElementType.NameAttribure)
                {
                    string name = reader.Name;
                    if (name == "cell" || name == "nestcell")
                    {
                        Completed = true;
                        return;
                    }
                    if (name == "row" || name == "nestrow")
                    {
                        reader.Repeat();
                        return;
                    }
                }
                if (!RtfContent.Read(reader, this, ref paragraphContent))
                    RtfInnerDocument.RtfFormat(reader);
            }
            while (reader.Read(false));
        }

        /// <summary>Writes the cell's definition words, ending with its right edge.</summary>
        internal void WriteDefinition(RtfWriter writer, float right)
        {
            switch (GetVertical(Alignment))
            {
                case 1:
                    writer.WriteName("clvertalc");
                    break;
                case 2:
                    writer.WriteName("clvertalb");
                    break;
                default:
                    writer.WriteName("clvertalt");
                    break;
            }
            switch (Merge)
            {
                case RtfMergeCellType.HorizontalFirst:
                    writer.WriteName("clmgf");
                    break;
                case RtfMergeCellType.VerticalFirst:
                    writer.WriteName("clvmgf");
                    break;
                case RtfMergeCellType.BothFirst:
                    writer.WriteName("clmgf");
                    writer.WriteName("clvmgf");
                    break;
                case RtfMergeCellType.HorizontalPrevious:
                    writer.WriteName("clmrg");
                    break;
                case RtfMergeCellType.VerticalPrevious:
                    writer.WriteName("clvmrg");
                    if (_mergedCell != null && _mergedCell.MergedColumns > 1 && Index > _mergedCell.Index)
                        writer.WriteName("clmrg");
                    break;
                case RtfMergeCellType.BothPrevious:
                    writer.WriteName("clvmrg");
                    writer.WriteName("clmrg");
                    break;
            }
            if (TextFlow == RtfTextFlow.TopToBottom)
                writer.WriteName("cltxtbrl");
            else if (TextFlow == RtfTextFlow.BottomToTop)
                writer.WriteName("cltxbtlr");
            WritePadding(writer, "clpadl", "clpadfl", LeftPadding);
            WritePadding(writer, "clpadt", "clpadft", TopPadding);
            WritePadding(writer, "clpadr", "clpadfr", RightPadding);
            WritePadding(writer, "clpadb", "clpadfb", BottomPadding);
            WriteBorder(writer, "clbrdrt");
            WriteBorder(writer, "clbrdrl");
            WriteBorder(writer, "clbrdrb");
            WriteBorder(writer, "clbrdrr");
            WriteDiagonals(writer, "cl");
            WriteFilling(writer, "cl");
            writer.WriteNumber("cellx", right);
        }

        static void WritePadding(RtfWriter writer, string name, string unit, float padding)
        {
            if (padding > 0)
            {
                writer.WriteNumber(name, padding);
                writer.WriteNumber(unit, 3);
            }
        }

        /// <summary>Writes the cell's content and its \cell.</summary>
        internal override void Write(RtfWriter writer)
        {
            if (_content.Count == 0)
            {
                writer.WriteName("pard");
                writer.WriteName("intbl");
            }
            _content.Write(writer);
            writer.WriteName("cell");
        }




        internal override void Write(TextWriter writer)
        {
            _content.Write(writer);
            writer.Write('\t');
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            base.BeforeWrite(document);
            foreach (RtfObject obj in _content)
                obj.BeforeWrite(document);
        }

        public override RtfObject Clone()
        {
            var cell = (RtfCell)base.Clone();
            cell._mergedCell = null;
            cell._content = new RtfInnerContent(cell);
            foreach (RtfObject obj in _content)
                cell._content.Add(obj.Clone());
            return cell;
        }
    }
}
