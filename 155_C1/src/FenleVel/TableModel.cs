// In no part: the newer engine's table model under 015's RenderTable, TableCell and 017's UserCellGroup, written
// from their callers (RenderTable, TableCell, UserCellGroup, the RDL importer and tablix, the HTML, RTF and XLS
// exporters, the script engines): a table's rows and columns (TableVector, TableRow, TableCol and their
// collections, made on first use by ordinal), its cells (TableCellCollection, kept in row then column order),
// its row and column groups (TableVectorGroup: a run of vectors with a style and a data binding, nested, and
// their collection), the table's resolved layout state (TableResolvedInfo) and the vectors' page break rule.
using System;
using System.Collections;
using System.Collections.Generic;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>Where the layout may break the page at a table's row or column.</summary>
    public enum PageBreakBehaviorEnum
    {
        Default,
        MustBreak,
        PreferredBreak,
        NoBreak,
    }

    /// <summary>The two styles of a table's row, column or group (its cells' content's and the cells' own), made
    /// on first use; their unset values come from the table's.</summary>
    internal sealed class TableElementStyles : IStyleOwner
    {
        private readonly Func<RenderTable> _table;
        private Style _style;
        private Style _sellaRex;

        public TableElementStyles(Func<RenderTable> table)
        {
            _table = table;
        }

        public Style Style
        {
            get
            {
                if (_style == null)
                    _style = Style.CreateInlineStyle(this);
                return _style;
            }
        }

        public Style SellaRex
        {
            get
            {
                if (_sellaRex == null)
                    _sellaRex = Style.CreateInlineStyle(this);
                return _sellaRex;
            }
        }

        public void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
            if (_style != null)
                fonts.AddStyle(_style);
            if (_sellaRex != null)
                fonts.AddStyle(_sellaRex);
        }

        public void AssignFrom(TableElementStyles source)
        {
            if (source._style != null)
                Style.AssignNonInheritedFrom(source._style);
            else
                _style = null;
            if (source._sellaRex != null)
                SellaRex.AssignNonInheritedFrom(source._sellaRex);
            else
                _sellaRex = null;
        }

        #region IStyleOwner: the styles look up into the table's
        object IStyleOwner.GetProp(int propKey, IScriptContext context)
        {
            return null;
        }

        object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
        {
            return null;
        }

        object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
        {
            return null;
        }

        Style IStyleOwner.Style
        {
            get { return Style; }
        }

        bool IStyleOwner.HasStyle
        {
            get { return _style != null; }
        }

        IStyleOwner IStyleOwner.AmbientParent
        {
            get { return _table(); }
        }

        Dictionary IStyleOwner.Dictionary
        {
            get
            {
                RenderTable table = _table();
                return table != null ? ((IStyleOwner)table).Dictionary : null;
            }
        }

        EmbeddedFontCollection IStyleOwner.EmbeddedFonts
        {
            get
            {
                RenderTable table = _table();
                return table != null ? ((IStyleOwner)table).EmbeddedFonts : null;
            }
        }
        #endregion
    }

    /// <summary>A row or a column of a table: its size, visibility, page break rule and styles.</summary>
    public abstract partial class TableVector
    {
        // the C1d form: 104's TableVector names (its visibility an attribute of its own), the styles as a cell's
        private TableVectorCollection _owner;
        [System.Xml.Serialization.XmlAttribute("Number")]
        private int _ordinal;
        [System.Xml.Serialization.XmlAttribute("Size")]
        private Unit _size = Unit.Auto;
        [System.Xml.Serialization.XmlAttribute("Visible"), System.ComponentModel.DefaultValue(true)]
        private bool _visible = true;
        [System.Xml.Serialization.XmlAttribute("PageBreakBehavior")]
        private PageBreakBehaviorEnum _pageBreakBehavior;
        [System.Xml.Serialization.XmlAttribute("SizingMode")]
        private TableSizingModeEnum _sizingMode;
        private readonly TableElementStyles _styles;

        internal TableVector(TableVectorCollection owner, int ordinal)
        {
            _owner = owner;
            _ordinal = ordinal;
            _styles = new TableElementStyles(() => Table);
        }

        public TableVectorCollection Owner
        {
            get { return _owner; }
        }

        public RenderTable Table
        {
            get { return _owner != null ? _owner.Owner : null; }
        }

        /// <summary>The vector's index in the table.</summary>
        public int Ordinal
        {
            get { return _ordinal; }
            internal set { _ordinal = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public PageBreakBehaviorEnum PageBreakBehavior
        {
            get { return _pageBreakBehavior; }
            set { _pageBreakBehavior = value; }
        }

        /// <summary>How the layout sizes the vector (Default: as the table's RowSizingMode or ColumnSizingMode).</summary>
        public TableSizingModeEnum SizingMode
        {
            get { return _sizingMode; }
            set { _sizingMode = value; }
        }

        /// <summary>The row's height or the column's width (auto: from the content).</summary>
        internal Unit SizeInt
        {
            get { return _size; }
            set { _size = value; }
        }

        private bool ShouldSerializeStyle()
        {
            return Style.ShouldSerialize();
        }

        private bool ShouldSerializeSellaRex()
        {
            return SellaRex.ShouldSerialize();
        }

        /// <summary>The style of the vector's cells' content.</summary>
        [System.Xml.Serialization.XmlElement("Style"), C1.FenleVel.Serialization.C1ReferenceDest]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
        public Style Style
        {
            get { return _styles.Style; }
        }

        /// <summary>The style of the vector's cells themselves (borders, back colour).</summary>
        [System.Xml.Serialization.XmlElement("SellaRex"), C1.FenleVel.Serialization.C1ReferenceDest]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
        public Style SellaRex
        {
            get { return _styles.SellaRex; }
        }

        /// <summary>The cell of the vector at <paramref name="index"/> across it, made when there is none.</summary>
        public abstract TableCell GetCell(int index);

        internal void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
            _styles.GetFonts(fonts);
        }

        public void AssignFrom(TableVector source)
        {
            _size = source._size;
            _visible = source._visible;
            _pageBreakBehavior = source._pageBreakBehavior;
            _sizingMode = source._sizingMode;
            _styles.AssignFrom(source._styles);
        }
    }

    public class TableRow : TableVector
    {
        internal TableRow(TableVectorCollection owner, int ordinal)
            : base(owner, ordinal)
        {
        }

        // a row read from the C1d form (its number read with it)
        internal TableRow(TableVectorCollection owner)
            : base(owner, 0)
        {
        }

        public Unit Height
        {
            get { return SizeInt; }
            set { SizeInt = value; }
        }

        public override TableCell GetCell(int col)
        {
            return Table.Cells[Ordinal, col];
        }
    }

    public class TableCol : TableVector
    {
        internal TableCol(TableVectorCollection owner, int ordinal)
            : base(owner, ordinal)
        {
        }

        // a column read from the C1d form (its number read with it)
        internal TableCol(TableVectorCollection owner)
            : base(owner, 0)
        {
        }

        public Unit Width
        {
            get { return SizeInt; }
            set { SizeInt = value; }
        }

        public override TableCell GetCell(int row)
        {
            return Table.Cells[row, Ordinal];
        }
    }

    /// <summary>A table's rows or columns: a vector is made the first time its ordinal is asked for; the count
    /// is the one set or the vectors' extent.</summary>
    public abstract class TableVectorCollection : IEnumerable
    {
        private readonly RenderTable _owner;
        private readonly SortedList<int, TableVector> _vectors = new SortedList<int, TableVector>();
        private int _count = -1;
        private TableVectorGroupCollection _groups;

        internal TableVectorCollection(RenderTable owner)
        {
            _owner = owner;
        }

        public RenderTable Owner
        {
            get { return _owner; }
        }

        /// <summary>A row or column read from the C1d form, put at its number.</summary>
        internal void AddWhenDeserialize(TableVector vector)
        {
            _vectors[vector.Ordinal] = vector;
        }

        /// <summary>The groups of these vectors (the table's RowGroups or ColGroups).</summary>
        public TableVectorGroupCollection Groups
        {
            get { return _groups; }
            internal set { _groups = value; }
        }

        internal abstract bool IsRows { get; }

        protected abstract TableVector CreateVector(int ordinal);

        /// <summary>The count set, -1 when none was.</summary>
        internal int CountInt
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>The number of vectors: the count set, or one past the last vector made; setting it drops the
        /// vectors past it.</summary>
        public int Count
        {
            get { return Math.Max(_count, GetMaxVectorOrdinal()); }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                _count = value;
                for (int i = _vectors.Count - 1; i >= 0 && _vectors.Keys[i] >= value; i--)
                    _vectors.RemoveAt(i);
            }
        }

        internal TableVector FindVector(int ordinal)
        {
            TableVector vector;
            return _vectors.TryGetValue(ordinal, out vector) ? vector : null;
        }

        public TableVector FindOrCreateVector(int ordinal)
        {
            if (ordinal < 0)
                throw new ArgumentOutOfRangeException("ordinal");
            TableVector vector = FindVector(ordinal);
            if (vector == null)
            {
                vector = CreateVector(ordinal);
                _vectors.Add(ordinal, vector);
            }
            return vector;
        }

        /// <summary>Inserts an empty vector at <paramref name="ordinal"/>: the vectors, cells, cell groups and
        /// groups from there on move by one; a group running across the place grows.</summary>
        public void Insert(int ordinal)
        {
            List<TableVector> moved = new List<TableVector>();
            for (int i = _vectors.Count - 1; i >= 0 && _vectors.Keys[i] >= ordinal; i--)
            {
                moved.Add(_vectors.Values[i]);
                _vectors.RemoveAt(i);
            }
            foreach (TableVector vector in moved)
            {
                vector.Ordinal++;
                _vectors.Add(vector.Ordinal, vector);
            }
            if (_count > ordinal)
                _count++;
            if (_owner != null)
            {
                _owner.Cells.Shift(IsRows, ordinal, 1);
                if (IsRows)
                    _owner.UserCellGroups.Insert(int.MaxValue, 0, ordinal, 1);
                else
                    _owner.UserCellGroups.Insert(ordinal, 1, int.MaxValue, 0);
            }
            if (_groups != null)
                _groups.Shift(ordinal, 1);
        }

        /// <summary>Whether the vector at <paramref name="ordinal"/> shows (one not made does).</summary>
        internal bool GetVectorVisible(int ordinal)
        {
            TableVector vector = FindVector(ordinal);
            return vector == null || vector.Visible;
        }

        /// <summary>The ordinals of the hidden vectors, in order.</summary>
        internal List<int> GetNotVisibleOrdinals()
        {
            List<int> result = new List<int>();
            foreach (TableVector vector in _vectors.Values)
                if (!vector.Visible)
                    result.Add(vector.Ordinal);
            return result;
        }

        /// <summary>One past the last vector made (the count the made vectors need), 0 when none was.</summary>
        internal int GetMaxVectorOrdinal()
        {
            return _vectors.Count > 0 ? _vectors.Keys[_vectors.Count - 1] + 1 : 0;
        }

        internal void AssignFrom(TableVectorCollection source)
        {
            _vectors.Clear();
            _count = source._count;
            foreach (TableVector vector in source._vectors.Values)
                FindOrCreateVector(vector.Ordinal).AssignFrom(vector);
        }

        /// <summary>The vectors made, in ordinal order.</summary>
        public IEnumerator GetEnumerator()
        {
            return _vectors.Values.GetEnumerator();
        }
    }

    public class TableRowCollection : TableVectorCollection
    {
        internal TableRowCollection(RenderTable owner)
            : base(owner)
        {
        }

        internal override bool IsRows
        {
            get { return true; }
        }

        protected override TableVector CreateVector(int ordinal)
        {
            return new TableRow(this, ordinal);
        }

        /// <summary>The row of the index, made when there is none.</summary>
        public TableRow this[int index]
        {
            get { return (TableRow)FindOrCreateVector(index); }
        }

        /// <summary>The row of the index if it was made, or null.</summary>
        public TableRow FindRow(int index)
        {
            return (TableRow)FindVector(index);
        }
    }

    public class TableColCollection : TableVectorCollection
    {
        internal TableColCollection(RenderTable owner)
            : base(owner)
        {
        }

        internal override bool IsRows
        {
            get { return false; }
        }

        protected override TableVector CreateVector(int ordinal)
        {
            return new TableCol(this, ordinal);
        }

        public TableCol this[int index]
        {
            get { return (TableCol)FindOrCreateVector(index); }
        }

        public TableCol FindCol(int index)
        {
            return (TableCol)FindVector(index);
        }
    }

    /// <summary>A table's cells, kept in row then column order; a cell is made the first time its place is asked
    /// for. MaxRow and MaxCol are the last row and column any cell reaches (-1 with none).</summary>
    public class TableCellCollection : IEnumerable
    {
        private readonly RenderTable _owner;
        private readonly List<TableCell> _cells = new List<TableCell>();
        private int _maxRow = -1;
        private int _maxCol = -1;

        internal TableCellCollection(RenderTable owner)
        {
            _owner = owner;
        }

        public RenderTable Owner
        {
            get { return _owner; }
        }

        public int Count
        {
            get { return _cells.Count; }
        }

        public int MaxRow
        {
            get { return _maxRow; }
            internal set { _maxRow = value; }
        }

        public int MaxCol
        {
            get { return _maxCol; }
            internal set { _maxCol = value; }
        }

        /// <summary>The cell at the row and column, made when there is none.</summary>
        public TableCell this[int row, int col]
        {
            get
            {
                if (row < 0 || col < 0)
                    throw new ArgumentOutOfRangeException(row < 0 ? "row" : "col");
                int index = Search(row, col);
                if (index >= 0)
                    return _cells[index];
                TableCell cell = new TableCell(this, row, col);
                _cells.Insert(~index, cell);
                return cell;
            }
        }

        /// <summary>A cell read from the C1d form (its owner, row and column read with it), put at its place.</summary>
        internal void AddWhenDeserialize(TableCell cell)
        {
            int index = Search(cell.Row, cell.Col);
            if (index >= 0)
                _cells[index] = cell;
            else
                _cells.Insert(~index, cell);
            _maxRow = Math.Max(_maxRow, cell.LastRow);
            _maxCol = Math.Max(_maxCol, cell.LastCol);
        }

        /// <summary>The cell that starts at the row and column, or null.</summary>
        public TableCell FindCell(int row, int col)
        {
            int index = Search(row, col);
            return index >= 0 ? _cells[index] : null;
        }

        /// <summary>The index of the cell at the place, or the complement of where it would go.</summary>
        private int Search(int row, int col)
        {
            int lo = 0, hi = _cells.Count - 1;
            while (lo <= hi)
            {
                int mid = (lo + hi) / 2;
                TableCell cell = _cells[mid];
                int cmp = cell.Row != row ? cell.Row.CompareTo(row) : cell.Col.CompareTo(col);
                if (cmp == 0)
                    return mid;
                if (cmp < 0)
                    lo = mid + 1;
                else
                    hi = mid - 1;
            }
            return ~lo;
        }

        /// <summary>The cells that show (in a shown row and column), in order; the map marks, over the rows and
        /// columns the cells reach, the places a cell of more than one row or column covers (null when no cell
        /// spans).</summary>
        internal List<TableCell> BuildVisibleCellsList(out bool[,] multiRowColumnMap)
        {
            List<TableCell> result = new List<TableCell>();
            multiRowColumnMap = null;
            foreach (TableCell cell in _cells)
            {
                if (!cell.IsVisible())
                    continue;
                result.Add(cell);
                if (cell.SpanRows > 1 || cell.SpanCols > 1)
                {
                    if (multiRowColumnMap == null)
                        multiRowColumnMap = new bool[_maxRow + 1, _maxCol + 1];
                    for (int r = cell.Row; r <= cell.LastRow && r <= _maxRow; r++)
                        for (int c = cell.Col; c <= cell.LastCol && c <= _maxCol; c++)
                            multiRowColumnMap[r, c] = true;
                }
            }
            return result;
        }

        /// <summary>Moves the cells from a row (or column) on by <paramref name="count"/>.</summary>
        internal void Shift(bool rows, int from, int count)
        {
            List<TableCell> moved = new List<TableCell>();
            for (int i = _cells.Count - 1; i >= 0; i--)
            {
                TableCell cell = _cells[i];
                if ((rows ? cell.Row : cell.Col) >= from)
                {
                    moved.Add(cell);
                    _cells.RemoveAt(i);
                }
            }
            foreach (TableCell cell in moved)
            {
                if (rows)
                    cell.RowInt += count;
                else
                    cell.ColInt += count;
                _cells.Insert(~Search(cell.Row, cell.Col), cell);
                if (cell.LastRow > _maxRow)
                    _maxRow = cell.LastRow;
                if (cell.LastCol > _maxCol)
                    _maxCol = cell.LastCol;
            }
        }

        internal void AssignFrom(TableCellCollection source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink)
        {
            _cells.Clear();
            _maxRow = -1;
            _maxCol = -1;
            foreach (TableCell cell in source._cells)
                this[cell.Row, cell.Col].AssignFrom(cell, assignDataBinding, assignChildren, assignAnchors, assignHyperlink);
        }

        public IEnumerator GetEnumerator()
        {
            return _cells.GetEnumerator();
        }
    }

    /// <summary>A run of a table's rows or columns (Position to LastPosition) with its own styles and data
    /// binding: with a data source the layout repeats the run for each record. Groups nest.</summary>
    public class TableVectorGroup
    {
        private TableVectorGroupCollection _owner;
        private int _position;
        private int _count;
        private readonly TableElementStyles _styles;
        private C1DataBinding _dataBinding;
        private GroupPageBreakBehavior _pageBreakBehavior;
        private int[] _spanVectors;
        private SplitBehaviorEnum _splitBehavior;
        private int _minVectorsBefore;
        private int _minVectorsAfter;
        private TableHeaderEnum _header;

        internal TableVectorGroup(TableVectorGroupCollection owner, int position, int count)
        {
            _owner = owner;
            _position = position;
            _count = count;
            _styles = new TableElementStyles(() => Table);
        }

        public TableVectorGroupCollection Owner
        {
            get { return _owner; }
        }

        public RenderTable Table
        {
            get { return _owner != null ? _owner.Table : null; }
        }

        public int Position
        {
            get { return _position; }
            internal set { _position = value; }
        }

        public int Count
        {
            get { return _count; }
            internal set { _count = value; }
        }

        public int LastPosition
        {
            get { return _position + _count - 1; }
        }

        public Style Style
        {
            get { return _styles.Style; }
        }

        public Style SellaRex
        {
            get { return _styles.SellaRex; }
        }

        /// <summary>The group's data binding, made on first use.</summary>
        public C1DataBinding DataBinding
        {
            get
            {
                if (_dataBinding == null)
                    _dataBinding = new C1DataBinding();
                return _dataBinding;
            }
        }

        /// <summary>Whether the group is bound to data.</summary>
        public bool DataBindingDefined
        {
            get { return _dataBinding != null && _dataBinding.Defined; }
        }

        public DataBindingModeEnum DataBindingMode
        {
            get { return DataBindingDefined ? _dataBinding.Mode : DataBindingModeEnum.None; }
        }

        public GroupPageBreakBehavior PageBreakBehavior
        {
            get { return _pageBreakBehavior; }
            set { _pageBreakBehavior = value; }
        }

        /// <summary>Whether a row group is the table's header, repeated atop each part of the table that goes on
        /// to a new page (Page) or to the next column of the same page (Column); a table has one group of each.</summary>
        public TableHeaderEnum Header
        {
            get { return _header; }
            set
            {
                if (_owner != null)
                    foreach (TableVectorGroup group in _owner)
                        if (group != this && (group._header & value) != TableHeaderEnum.None)
                            throw new InvalidOperationException(string.Format("The group [{0}..{1}] is the table's header already.", group.Position, group.LastPosition));
                _header = value;
            }
        }

        /// <summary>Whether the layout may split the group across pages.</summary>
        public SplitBehaviorEnum SplitBehavior
        {
            get { return _splitBehavior; }
            set { _splitBehavior = value; }
        }

        /// <summary>How many of the table's vectors must stay on the page before the group (keeps a header with it).</summary>
        public int MinVectorsBefore
        {
            get { return _minVectorsBefore; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                _minVectorsBefore = value;
            }
        }

        /// <summary>How many of the table's vectors must stay on the page after the group (keeps a footer with it).</summary>
        public int MinVectorsAfter
        {
            get { return _minVectorsAfter; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                _minVectorsAfter = value;
            }
        }

        /// <summary>The vectors across the group (columns of a row group, rows of a column group) its data
        /// repeats, or null for all.</summary>
        public int[] SpanVectors
        {
            get { return _spanVectors; }
            set { _spanVectors = value; }
        }

        public bool Contains(int position)
        {
            return position >= _position && position <= LastPosition;
        }

        /// <summary>The smallest other group of the collection that holds this one, or null.</summary>
        public TableVectorGroup GetParent()
        {
            if (_owner == null)
                return null;
            TableVectorGroup result = null;
            foreach (TableVectorGroup group in _owner)
            {
                if (group == this || group._position > _position || group.LastPosition < LastPosition)
                    continue;
                if (group._count == _count && group._position == _position)
                    continue;
                if (result == null || group._count < result._count)
                    result = group;
            }
            return result;
        }

        internal void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
            _styles.GetFonts(fonts);
        }

        public void AssignFrom(TableVectorGroup source)
        {
            _pageBreakBehavior = source._pageBreakBehavior;
            _splitBehavior = source._splitBehavior;
            _minVectorsBefore = source._minVectorsBefore;
            _minVectorsAfter = source._minVectorsAfter;
            _header = source._header;
            _spanVectors = source._spanVectors != null ? (int[])source._spanVectors.Clone() : null;
            _dataBinding = source._dataBinding;
            _styles.AssignFrom(source._styles);
        }
    }

    /// <summary>The groups of a table's rows or columns, outer groups before the groups they hold; lookups by
    /// position give the innermost group first.</summary>
    public class TableVectorGroupCollection : IEnumerable
    {
        private readonly TableVectorCollection _vectors;
        private readonly List<TableVectorGroup> _groups = new List<TableVectorGroup>();

        public TableVectorGroupCollection(TableVectorCollection vectors)
        {
            _vectors = vectors;
            if (vectors != null)
                vectors.Groups = this;
        }

        public TableVectorCollection Vectors
        {
            get { return _vectors; }
        }

        public RenderTable Table
        {
            get { return _vectors != null ? _vectors.Owner : null; }
        }

        public int Count
        {
            get { return _groups.Count; }
        }

        public TableVectorGroup this[int index]
        {
            get { return _groups[index]; }
        }

        /// <summary>The group of the run, made when there is none; a run that crosses another group's edge
        /// cannot be a group.</summary>
        public TableVectorGroup this[int position, int count]
        {
            get
            {
                TableVectorGroup group = FindGroup(position, count);
                if (group != null)
                    return group;
                if (position < 0 || count <= 0)
                    throw new ArgumentOutOfRangeException(position < 0 ? "position" : "count");
                int last = position + count - 1;
                foreach (TableVectorGroup g in _groups)
                {
                    bool overlaps = g.Position <= last && position <= g.LastPosition;
                    bool nested = (g.Position <= position && g.LastPosition >= last) || (position <= g.Position && last >= g.LastPosition);
                    if (overlaps && !nested)
                        throw new ArgumentException(string.Format("The group [{0}..{1}] crosses the group [{2}..{3}].", position, last, g.Position, g.LastPosition));
                }
                group = new TableVectorGroup(this, position, count);
                int index = 0;
                while (index < _groups.Count && (_groups[index].Position < position || (_groups[index].Position == position && _groups[index].Count > count)))
                    index++;
                _groups.Insert(index, group);
                return group;
            }
        }

        public TableVectorGroup FindGroup(int position, int count)
        {
            foreach (TableVectorGroup group in _groups)
                if (group.Position == position && group.Count == count)
                    return group;
            return null;
        }

        public void Remove(TableVectorGroup group)
        {
            _groups.Remove(group);
        }

        public void Clear()
        {
            _groups.Clear();
        }

        /// <summary>The groups that hold the position, innermost first; null when none does.</summary>
        internal ArrayList FindGroupsAtPos(int position)
        {
            ArrayList result = null;
            foreach (TableVectorGroup group in _groups)
            {
                if (!group.Contains(position))
                    continue;
                if (result == null)
                    result = new ArrayList();
                // outer groups come first in the list, so each later one is inside those before it
                result.Insert(0, group);
            }
            return result;
        }

        /// <summary>A style property as the groups holding the position set it (the innermost first).</summary>
        internal object GetPropValueNoDefTable(int position, int propKey)
        {
            ArrayList groups = FindGroupsAtPos(position);
            if (groups != null)
                foreach (TableVectorGroup group in groups)
                {
                    object value = group.Style.GetPropValueNoDefTable(propKey);
                    if (value != null)
                        return value;
                }
            return null;
        }

        internal object GetPropValueNoDefTableFromSellaRex(int position, int propKey)
        {
            ArrayList groups = FindGroupsAtPos(position);
            if (groups != null)
                foreach (TableVectorGroup group in groups)
                {
                    object value = group.SellaRex.GetPropValueNoDefTable(propKey);
                    if (value != null)
                        return value;
                }
            return null;
        }

        /// <summary>The data binding of the innermost bound group holding the position, or null.</summary>
        internal C1DataBinding GetDataBinding(int position)
        {
            ArrayList groups = FindGroupsAtPos(position);
            if (groups != null)
                foreach (TableVectorGroup group in groups)
                    if (group.DataBindingDefined)
                        return group.DataBinding;
            return null;
        }

        /// <summary>One past the last vector any group reaches (0 with no groups).</summary>
        internal int GetBound()
        {
            int bound = 0;
            foreach (TableVectorGroup group in _groups)
                bound = Math.Max(bound, group.LastPosition + 1);
            return bound;
        }

        /// <summary>The binding modes of the groups together.</summary>
        public DataBindingModeEnum DataBindingMode
        {
            get
            {
                DataBindingModeEnum result = DataBindingModeEnum.None;
                foreach (TableVectorGroup group in _groups)
                    result |= group.DataBindingMode;
                return result;
            }
        }

        /// <summary>Moves the groups from a position on by <paramref name="count"/>; a group running across the
        /// position grows.</summary>
        internal void Shift(int position, int count)
        {
            foreach (TableVectorGroup group in _groups)
            {
                if (group.Position >= position)
                    group.Position += count;
                else if (group.LastPosition >= position)
                    group.Count += count;
            }
        }

        internal void AssignFrom(TableVectorGroupCollection source)
        {
            _groups.Clear();
            foreach (TableVectorGroup group in source._groups)
                this[group.Position, group.Count].AssignFrom(group);
        }

        public IEnumerator GetEnumerator()
        {
            return _groups.GetEnumerator();
        }
    }

    /// <summary>A table's layout state: which of its dimensions and headers are resolved, and the rows and
    /// columns whose grid lines repeat where the table splits.</summary>
    internal class TableResolvedInfo : FragmentResolvedInfo
    {
        internal TableResolvedInfo()
            : base(null)
        {
        }

        internal bool GridLinesResolved;
        internal bool ColsResolved;
        internal bool RowsResolved;
        internal bool VertHeadersResolved;
        internal bool HorzHeadersResolved;
        internal List<int> RepeatGridLinesCols;
        internal List<int> RepeatGridLinesRows;
    }
}
