/*
 * Keeps a workbook's defined names and converts each name between a list of cell ranges and a
 * formula token stack. The collection holds the names in order, finds them by name without regard
 * to case, and on insert rejects a second name with the same scope. Before it removes names, it
 * drops or renumbers the name references inside cell formulas. Each XLNamedRange builds its token
 * stack from ranges with GetDefinition, or rebuilds its ranges from tokens with ParseDefinition.
 * Built-in names are stored as a numeric code instead of text. Row, column and sheet changes are
 * passed on to the ranges, and each affected name's cached raw definition is discarded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using C1.Xaml.Excel.Tokens;

namespace C1.Xaml.Excel
{
    #region XLNamedRangeCollection

    /// <summary>
    /// Ordered collection of a workbook's names; a name's position matters because formula
    /// NameTokens refer to it by position plus one.
    /// </summary>
    public class XLNamedRangeCollection : IEnumerable
    {
        /// <summary>
        /// Owning workbook, given to every range and name added here so they resolve sheets against
        /// it.
        /// </summary>
        internal C1XLBook _book;
        /// <summary>
        /// Backing list; the order of items here is the order UpdateBeforeRemove uses to match
        /// NameToken indexes.
        /// </summary>
        private List<XLNamedRange> _list;

        internal XLNamedRangeCollection(C1XLBook book)
        {
            _list = new List<XLNamedRange>();
            _book = book;
        }

        #region Interface Implementation
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Enumerates the backing list directly, so the collection must not be changed inside a
            // foreach over it; RemoveUncorrected uses an index loop for this reason.
            return (_list.GetEnumerator() as IEnumerator);
        }
        #endregion

        #region Public Members

        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        public C1XLBook Book
        {
            get
            {
                return _book;
            }
        }

        public void Clear()
        {
            // Formulas are updated before the list empties; with no items, end is -1, so
            // UpdateBeforeRemove returns at once.
            UpdateBeforeRemove(0, _list.Count - 1);
            _list.Clear();
        }

        public bool Contains(XLNamedRange namedRange)
        {
            return _list.Contains(namedRange);
        }

        public bool Contains(string name)
        {
            return (IndexOf(name) != -1);
        }

        public int IndexOf(XLNamedRange nr)
        {
            return _list.IndexOf(nr);
        }

        public int IndexOf(string name)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                // Comparison is case-insensitive: both sides are upper-cased, so "total" finds
                // "Total". The name passed in must not be null.
                if (_list[i].Name.ToUpper().Equals(name.ToUpper()))
                {
                    return i;
                }
            }
            return -1;
        }

        public bool Remove(XLNamedRange nr)
        {
            // Matches by reference through List.IndexOf, unlike the string overload, which matches
            // by name.
            int i = _list.IndexOf(nr);
            if (i != -1)
            {
                RemoveAt(i);
                return true;
            }
            return false;
        }

        public void Remove(string name)
        {
            int i = IndexOf(name);
            // Unlike Remove(XLNamedRange), which returns false, a missing name here is an error.
            if (i < 0)
            {
                throw new IndexOutOfRangeException(string.Format("Named range '{0}' not found.", name));
            }
            RemoveAt(i);
        }

        public void RemoveAt(int index)
        {
            // Cell formulas that reference this position are handled before the item leaves the
            // list, while the indexes still line up.
            UpdateBeforeRemove(index, index);
            _list.RemoveAt(index);
        }

        public XLNamedRange Add(XLNamedRange namedRange)
        {
            // Appends at the end, so the duplicate and emptiness checks in Insert still apply.
            return Insert(Count, namedRange);
        }

        public XLNamedRange Add(string name, XLCellRange cellRange)
        {
            return Add(name, new XLCellRange[] { cellRange });
        }

        public XLNamedRange Add(string name, XLCellRange[] cellRanges)
        {
            // A missing name or an empty range list yields null instead of an exception.
            if (string.IsNullOrEmpty(name) || cellRanges == null || cellRanges.Length == 0)
            {
                return null;
            }
            foreach (XLCellRange cr in cellRanges)
            {
                // A zero range is still accepted; any other empty range, or a null range, rejects
                // the whole name with null.
                if (cr == null || (cr.IsEmpty && !cr.IsZero))
                {
                    return null;
                }
                cr.Book = _book;
                // A range with no sheet (SheetFrom -1) is widened to every sheet: with 3 sheets it
                // becomes sheets 0 through 2.
                if (_book != null && cr.SheetFrom == -1 && !cr.IsZero)
                {
                    cr.SheetFrom = 0;
                    cr.SheetTo = _book.Sheets.Count - 1;
                }
            }
            return Add(new XLNamedRange(_book, name, cellRanges));
        }

        internal XLNamedRange Add(string name, Stack<Token> tokens)
        {
            // Token-based names skip range validation; the constructor derives the ranges by
            // parsing the tokens.
            if (string.IsNullOrEmpty(name) || tokens == null || tokens.Count == 0)
            {
                return null;
            }
            return Add(new XLNamedRange(_book, name, tokens));
        }

        public XLNamedRange Add(string name, XLSheet sheet, int rowIndex, int colIndex)
        {
            return Add(name, new XLCellRange(sheet, rowIndex, rowIndex, colIndex, colIndex));
        }

        public XLNamedRange Add(string name, int firstSheetIndex, int lastSheetIndex, int rowIndex, int colIndex)
        {
            return Add(name, new XLCellRange(firstSheetIndex, lastSheetIndex, rowIndex, rowIndex, colIndex, colIndex));
        }

        public XLNamedRange Add(string name, XLSheet sheet, int rowIndex, int colIndex, int rowCount, int colCount)
        {
            // Counts become inclusive end indexes: rowIndex 2 with rowCount 3 covers rows 2 to 4.
            return Add(name, new XLCellRange(sheet, rowIndex, rowIndex + rowCount - 1, colIndex, colIndex + colCount - 1));
        }

        public XLNamedRange Insert(int index, XLNamedRange namedRange)
        {
            // An empty name is dropped with null unless it is built in or a name-only entry, both
            // of which may lack a usable range.
            if (namedRange.IsEmpty && !namedRange.IsBuiltInName && !namedRange.IsNameOnly)
            {
                return null;
            }
            if (IsExist(namedRange))
            {
                // IsExist only reports a clash for names that are not built in, that have a sheet
                // scope of 0 or more, and that match the scope of any entry with the same name.
                throw new ArgumentException(Strings.NamedRangeAlreadyInBook);
            }
            // The name is bound to this workbook before it joins the list.
            namedRange._book = _book;
            _list.Insert(index, namedRange);
            return namedRange;
        }

        public XLNamedRange this[int index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing.
                if (index < 0 || index >= Count)
                {
                    return null;
                }
                return _list[index];
            }
        }

        public XLNamedRange this[string name]
        {
            get
            {
                // Same case-insensitive lookup as IndexOf(string); an unknown name gives null.
                int i = IndexOf(name);
                if (i != -1)
                {
                    return _list[i];
                }
                return null;
            }
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// True only when the candidate belongs to a workbook, is not built in, has a scope of 0 or
        /// more, and some entry with the same name (any case) has the same non-negative scope. For
        /// example, two "Total" names both with scope 0 clash, while scopes 1 and 2 do not.
        /// </summary>
        internal bool IsExist(XLNamedRange namedRange)
        {
            if (namedRange.Book != null)
            {
                if (!namedRange.IsBuiltInName && namedRange._tabSheet >= 0)
                {
                    for (int i = 0; i < _list.Count; i++)
                    {
                        XLNamedRange item = _list[i];
                        if (!item.Name.ToUpper().Equals(namedRange.Name.ToUpper()))
                            continue;
                        if (item._tabSheet >= 0 && namedRange._tabSheet >= 0 && item._tabSheet == namedRange._tabSheet)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        internal XLNamedRangeCollection Clone(C1XLBook book)
        {
            // Items are added straight to the new list, so Insert's checks and formula updates do
            // not run; each name is deep-cloned against the target workbook.
            XLNamedRangeCollection xlArray = new XLNamedRangeCollection(book);
            foreach (XLNamedRange xl in this)
            {
                xlArray._list.Add(xl.Clone(book));
            }
            return xlArray;
        }

        internal void RemoveUncorrected()
        {
            // Drops every name that fails Corrected.
            for (int i = 0; i < Count; i++)
            {
                if (this[i] == null || !this[i].Corrected)
                {
                    this.RemoveAt(i);
                    // Removal shifts the next item into slot i, so the index steps back to check
                    // that item too.
                    i--;
                }
            }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Before names at positions begin..end (inclusive, 0-based) leave the list, every cell
        /// formula in every sheet is scanned. Formulas that reference a removed name are set to
        /// null. References to later names are moved down by the size of the removed block. This
        /// happens only when the workbook keeps formulas; bad bounds make it do nothing.
        /// </summary>
        private void UpdateBeforeRemove(int begin, int end)
        {
            if (_book == null || begin > end || begin < 0 || end >= _list.Count)
            {
                return;
            }

            if (_book.KeepFormulas) 
            {
                foreach (XLSheet sheet in _book.Sheets)
                {
                    // Gathers, per sheet, the shared formulas that have been dropped, so later
                    // cells sharing one of them are dropped too.
                    SharedFormulaCollection sharedFormulas = new SharedFormulaCollection(sheet);
                    for (int i = 0; i < sheet.Rows.Count; i++)
                    {
                        XLRow row = sheet.Rows[i];
                        if (row._cells != null)
                        {
                            for (int j = 0; j < row._cells.Count; j++)
                            {
                                XLCell cell = row._cells[j];
                                if (cell != null && cell._formula != null)
                                {
                                    // A cell whose shared formula is already in the dropped set
                                    // loses its formula without its tokens being checked.
                                    if (cell._formula.IsShared)
                                    {
                                        foreach (BiffFormula sharedFormula in sharedFormulas)
                                        {
                                            if (cell._formula.IsSharedFormula(sharedFormula))
                                            {
                                                cell._formula = null;
                                                break;
                                            }
                                        }
                                    }
                                    if (cell._formula != null)
                                    {
                                        // Formulas whose parent is shared keep their tokens in
                                        // SharedTokens, so that list is scanned instead of Tokens.
                                        bool parenthasShared = cell._formula.IsParentShared;
                                        foreach (Token token in
                                            parenthasShared ? cell._formula.SharedTokens : cell._formula.Tokens)
                                        {
                                            if (token is NameToken)
                                            {
                                                // NameToken indexes are 1-based, so Index 1 refers
                                                // to list position 0.
                                                int index = ((NameToken) token).Index - 1;
                                                if (begin <= index && end >= index)
                                                {
                                                    if (parenthasShared)
                                                    {
                                                        // Recording the dropped shared formula lets the
                                                        // check above clear the other cells that share it.
                                                        sharedFormulas.Add(cell._formula);
                                                    }
                                                    cell._formula = null;
                                                    break;
                                                }
                                                // Names after the removed block move down by its
                                                // size: removing positions 2..3 turns Index 5
                                                // (position 4) into Index 3.
                                                if (index > end)
                                                {
                                                    ((NameToken) token).Index -= end - begin + 1;
                                                    // The encoded bytes no longer match the changed
                                                    // tokens, so both cached byte arrays are discarded.
                                                    cell._formula.Data = cell._formula.SharedData = null;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Internal Members

        internal void SheetCorrect(XLSheet sheet, int delta)
        {
            for (int i = 0; i < Count; i++)
            {
                // Every name whose workbook holds the sheet loses its cached raw definition, so it
                // is encoded again from its current state.
                if (this[i].Book.Sheets.Contains(sheet))
                {
                    this[i]._rawDefinition = null;
                }
            }
        }

        /// <summary>
        /// Passes a row insert or delete to every range of each name in the sheet's workbook, then
        /// drops the cached raw bytes, which no longer match.
        /// </summary>
        internal void RowCorrect(XLSheet sheet, int row, int delta)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Book.Sheets.Contains(sheet))
                {
                    foreach (XLCellRange cellRange in this[i].CellRanges)
                    {
                        cellRange.RowCorrect(sheet, row, delta);
                    }
                    this[i]._rawDefinition = null;
                }
            }
        }

        /// <summary>
        /// Column counterpart of RowCorrect: ranges adjust their columns and the cached raw
        /// definition is discarded.
        /// </summary>
        internal void ColumnCorrect(XLSheet sheet, int col, int delta)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Book.Sheets.Contains(sheet))
                {
                    foreach (XLCellRange cellRange in this[i].CellRanges)
                    {
                        cellRange.ColumnCorrect(sheet, col, delta);
                    }
                    this[i]._rawDefinition = null;
                }
            }
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// A single defined name. It keeps a formula token stack and the cell ranges parsed from it;
    /// each constructor fills one and derives the other.
    /// </summary>
    public class XLNamedRange : ICloneable
    {
        #region Declares

        internal C1XLBook _book;
        /// <summary>
        /// Token form of the name's formula; the Definition setter keeps _cellRanges in step with
        /// it.
        /// </summary>
        private Stack<Token> _definition;
        /// <summary>
        /// Ranges the name refers to, either supplied or parsed from _definition.
        /// </summary>
        private List<XLCellRange> _cellRanges;
        /// <summary>
        /// Flags such as BuiltIn and CommandName, which change how Name, IsBuiltInName and
        /// Corrected behave.
        /// </summary>
        private NamedRangeFlags _options;
        private string _name;
        private string _menu;
        private string _description;
        private string _helpTopic;
        private string _status;
        private string _comment;
        /// <summary>
        /// Sheet scope of the name; IsExist compares it for duplicates only when it is 0 or more.
        /// </summary>
        internal int _tabSheet;
        /// <summary>
        /// Built-in code 1 to 13, used instead of _name while the BuiltIn flag is set.
        /// </summary>
        internal byte _builtInName;
        /// <summary>
        /// Cached encoded definition, set to null whenever ranges or sheet positions change.
        /// </summary>
        internal byte[] _rawDefinition;

        #endregion

        #region Create

        internal XLNamedRange(C1XLBook book, string name, XLCellRange[] crs)
        {
            _book = book;
            // Name is set first so that IsBuiltInName is already correct inside the loop below.
            Name = name;
            _cellRanges = new List<XLCellRange>();
            foreach (XLCellRange cr in crs)
            {
                // Non-zero ranges are forced to absolute rows and columns, so the name keeps
                // pointing at fixed cells.
                if (!cr.IsZero)
                {
                    cr.RowFromRef = XLReferenceType.Absolute;
                    cr.RowToRef = XLReferenceType.Absolute;
                    cr.ColumnFromRef = XLReferenceType.Absolute;
                    cr.ColumnToRef = XLReferenceType.Absolute;
                }
                cr.Book = book;
                // A built-in name over a single sheet takes that sheet's 1-based position as its
                // scope, so sheet 0 gives TabSheet 1.
                if (IsBuiltInName && cr.Sheets.Length == 1)
                {
                    int i = book.Sheets.IndexOf(cr.Sheets[0]);
                    if (i != -1)
                    {
                        TabSheet = i + 1;
                    }
                }
                _cellRanges.Add(cr);
            }
            // The token stack is built from the finished range list, so both forms describe the
            // same ranges.
            _definition = GetDefinition(book, _cellRanges);
        }

        internal XLNamedRange(C1XLBook book, string name, Stack<Token> tokens)
        {
            _book = book;
            Name = name;
            // The list must exist before Definition is set, because the setter clears it and
            // refills it from the tokens.
            _cellRanges = new List<XLCellRange>();
            Definition = tokens;
        }

        #endregion

        #region ICloneable
        object ICloneable.Clone()
        {
            return (object)Clone();
        }

        public XLNamedRange Clone()
        {
            return Clone(null);
        }

        internal XLNamedRange Clone(C1XLBook book)
        {
            // MemberwiseClone copies the scalar fields; the token stack and ranges are rebuilt
            // below so the copy shares no token or range objects with the source.
            XLNamedRange item = (XLNamedRange) MemberwiseClone();
            if (_definition != null)
            {
                item._definition = new Stack<Token>();
                // ToArray lists the tokens from the top of the stack down, so they are reversed
                // before pushing to keep the copy in the source's order.
                Token[] tokens = _definition.ToArray();
                Array.Reverse(tokens);
                foreach (Token token in tokens)
                {
                    item._definition.Push(token.Clone(book));
                }
            }
            // Each range is cloned against the target workbook, which is null when called through
            // the public Clone().
            item._cellRanges = new List<XLCellRange>();
            foreach (XLCellRange cellRange in _cellRanges)
            {
                item._cellRanges.Add(cellRange.Clone(book));
            }
            // A clone made by Clone() has no workbook until it is added to a collection.
            item._book = book;
            return item;
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Gets a value indicates whether the XLNamedRange may refer to an XLCell or XLCellRange.
        /// </summary>
        public bool IsEmpty 
        {
            get
            {
                return Name == string.Empty || IsEmptyRanges();
            }
        }

        public bool IsNameOnly
        {
            get
            {
                // True only for a non-empty name with at least one range where every range is
                // zero; a name with no ranges is not name-only.
                return Name != string.Empty && IsZeroRanges();
            }
        }

        public bool IsBuiltInName
        {
            get
            {
                // Set by the Name setter when the name is Print_Area or Print_Titles.
                return ((_options & NamedRangeFlags.BuiltIn) != 0);
            }
        }

        public C1XLBook Book
        {
            get
            {
                return _book;
            }
            internal set
            {
                _book = value;
            }
        }

        internal Stack<Token> Definition
        {
            get
            {
                return _definition;
            }
            set
            {
                // Replacement is checked by reference; a new stack re-derives the ranges, while
                // setting the same stack object again leaves them as they are.
                if (_definition != value)
                {
                    _definition = value;
                    _cellRanges.Clear();
                    _cellRanges.AddRange(ParseDefinition(_definition));
                }
            }
        }

        /// <summary>
        /// Gets the first item in the CellRanges array (if any item exist).
        /// </summary>
        public XLCellRange CellRange
        {
            get
            {
                // Returns after the first item, stamping the current workbook on that range before
                // handing it out.
                foreach (XLCellRange cellRange in _cellRanges)
                {
                    cellRange.Book = _book;
                    return cellRange;
                }
                return null;                
            }
        }

        /// <summary>
        /// Gets all cell ranges referenced by this named range.
        /// </summary>
        public XLCellRange[] CellRanges
        {
            get
            {
                foreach (XLCellRange cellRange in _cellRanges)
                {
                    // Every range is stamped with the current workbook; List.ToArray returns a new
                    // array that holds the same range objects.
                    cellRange.Book = _book;
                }
                return _cellRanges.ToArray();
            }
        }

        public string Name
        {
            get
            {
                // Built-in names are generated from the code and a sheet suffix; otherwise a null
                // name reads as an empty string.
                return IsBuiltInName ? GetBuiltInName() : ((_name == null) ? string.Empty : _name);
            }
            set
            {
                // Only a new, non-null value is checked against the built-in names.
                if (_name != value && value != null)
                {
                    _name = null;
                    // Gives 6 or 7 for Print_Area or Print_Titles, 0 for other built-in names, and
                    // -1 for any other name; only a positive code marks the name as built in.
                    int code = GetBuiltInCode(value);
                    if (code > 0)
                    {
                        _options |= NamedRangeFlags.BuiltIn;
                        _builtInName = (byte) code;
                        // A built-in name keeps _name null; the getter rebuilds the text from
                        // _builtInName.
                        return;
                    }
                }
               // Reached for ordinary names, for a value equal to the current name, and for null.
               _name = value;
            }
        }

        internal string MenuText
        {
            get
            {
                return (_menu == null) ? string.Empty : _menu;
            }
            set
            {
                _menu = value;
            }
        }

        internal string Description
        {
            get
            {
                return (_description == null) ? string.Empty : _description;
            }
            set
            {
                _description = value;
            }
        }

        internal string HelpTopic
        {
            get
            {
                return (_helpTopic == null) ? string.Empty : _helpTopic;
            }
            set
            {
                _helpTopic = value;
            }
        }

        internal string StatusText
        {
            get
            {
                return (_status == null) ? string.Empty : _status;
            }
            set
            {
               _status = value;
            }
        }

        /// <summary>
        /// Gets or sets a comment associatd with the named range.
        /// </summary>
        /// <remarks>
        /// The comment can only be associated with non built-in names.
        /// </remarks>
        public string Comment
        {
            get
            {
                return (_comment == null) ? string.Empty : _comment;
            }
            set
            {
                _comment = value;
            }
        }

        public string Refers
        {
            get
            {
                // Joins each range's text with commas; a name with no ranges gives an empty
                // string.
                StringBuilder refers = new StringBuilder();
                foreach (XLCellRange cellRange in CellRanges)
                {
                    if (refers.Length > 0)
                    {
                        refers.Append(',');
                    }
                    string cellRef = cellRange.ToString();
                    refers.Append(cellRef);
                }
                return refers.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicates whether the <see cref="XLNamedRange"/> includes a cell.
        /// </summary>
        /// <param name="sheet">
        /// Sheet object.
        /// </param>
        /// <param name="row">
        /// Row index.
        /// </param>
        /// <param name="col">
        /// Column index.
        /// </param>
        /// <returns>
        /// Returns a value indicates whether the cell is defined by the <see cref="XLNamedRange"/>.
        /// </returns>
        public bool Contains(XLSheet sheet, int row, int col)
        {
            // True if any one range holds the cell.
            foreach (XLCellRange cr in _cellRanges)
            {
                if (cr.Contains(sheet, row, col))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Internal Members

        internal NamedRangeFlags Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
            }
        }

        internal int TabSheet
        {
            get
            {
                // While a positive scope is set, the result comes from the ranges instead: the
                // last non-empty range's SheetFrom plus one, never below 0. For example, SheetFrom
                // 2 gives 3.
                if (_tabSheet > 0 && _cellRanges.Count > 0)
                {
                    int sheet = Int32.MinValue;
                    foreach (XLCellRange cellRange in _cellRanges)
                    {
                        if (!cellRange.IsEmpty)
                        {
                            sheet = Math.Max(0, cellRange.SheetFrom + 1);
                        }
                    }
                    // If every range is empty, sheet stays at Int32.MinValue and the stored scope
                    // is returned.
                    if (sheet >= 0)
                    {
                        return sheet;
                    }
                }
                return _tabSheet;
            }
            set
            {
                _tabSheet = value;
            }
        }

        internal bool Corrected
        {
            get
            {
                // Decides which names RemoveUncorrected keeps; an unnamed entry is never kept.
                if (Name == string.Empty) return false;
                // Not all named ranges have table names set.
                if (_cellRanges.Count > 0 && (Options & NamedRangeFlags.CommandName) != 0)
                {
                    return true;
                }
                // handle name only
                if (IsNameOnly)
                {
                    return true;
                }
                // check empty
                if (IsEmptyRanges()) return false;
                // check refer
                foreach (XLCellRange cellRange in _cellRanges)
                {
                    // Each range must start and end on an existing sheet: with 3 sheets, a SheetTo
                    // of 3 fails.
                    if (cellRange.SheetFrom < 0 || cellRange.SheetFrom >= _book.Sheets.Count)
                    {
                        return false;
                    }
                    if (cellRange.SheetTo < 0 || cellRange.SheetTo >= _book.Sheets.Count)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal void ReplaceCellRanges(XLCellRange[] crs)
        {
            // Only the range list is replaced; _definition and the cached raw bytes are left
            // unchanged.
            _cellRanges.Clear();
            _cellRanges.AddRange(crs);
        }

        internal bool IsEmptyRanges()
        {
            // Also true when there are no ranges at all, which IsEmpty relies on.
            foreach (XLCellRange cellRange in _cellRanges)
            {
                if (!cellRange.IsEmpty) return false;
            }

            return true;
        }

        internal bool IsZeroRanges()
        {
            // An empty list is not zero, so IsNameOnly needs at least one range.
            if (_cellRanges.Count == 0) return false;
            foreach (XLCellRange cellRange in _cellRanges)
            {
                if (!cellRange.IsZero) return false;
            }

            return true;
        }

        /// <summary>
        /// The return value is true only when the sheet being removed is the one sheet of a range,
        /// which means the name loses its target.
        /// </summary>
        internal bool OnRemovingSheet(XLSheet sheet)
        {
            // A sheet from another workbook, or no sheet, changes nothing.
            if (sheet == null || sheet.Book != _book) return false;
            int shIndex = _book.Sheets.IndexOf(sheet);
            foreach (XLCellRange cellRange in _cellRanges)
            {
                // Ranges that end before the removed sheet are unaffected.
                if (shIndex > cellRange.SheetTo) continue;
                // Ranges that start after the removed sheet move down by one sheet.
                if (shIndex < cellRange.SheetFrom) 
                {
                    cellRange.SheetFrom--;
                    cellRange.SheetTo--;
                    continue;
                }
                // Otherwise the range includes the sheet: a one-sheet range loses its target, and
                // a wider range shrinks, so sheets 1 to 3 become 1 to 2 when sheet 2 is removed.
                if (cellRange.SheetCount == 1) return true;
                cellRange.SheetTo--;
            }
            return false;
        }

        internal string GetBuiltInName()
        {
            string sheetName = String.Empty;
            foreach (XLCellRange cellRange in _cellRanges)
            {
                // The first range that covers a single sheet adds its 0-based sheet index as a
                // suffix: code 6 on sheet 0 gives "Print_Area0".
                if (cellRange != null && cellRange.SheetCount == 1)
                {
                    sheetName = cellRange.SheetFrom.ToString();
                    break;
                }
            }
            return (GetBuiltInName(_builtInName) + sheetName);
        }

        #endregion

        #region Internal Static

        /// <summary>
        /// Parse a refers string.
        /// </summary>
        /// <param name="book">
        /// XLBook object.
        /// </param>
        /// <param name="refers">
        /// A refers string to parse.
        /// </param>
        /// <returns>
        /// An array <see cref="XLCellRange"/> which parsed from refers.
        /// </returns>
        public static XLCellRange[] ParseRefers(C1XLBook book, string refers)
        {
            try
            {
                // Parses the text as a named-range formula and then turns the tokens into ranges;
                // any parse exception yields null.
                return ParseDefinition(BiffFormula.ToStack(book, refers, FormulaType.NamedRange));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Encodes ranges as a token stack in which all rows and columns are absolute. Multi-sheet,
        /// multi-row or multi-column ranges become Area3DTokens and single cells become
        /// Reference3DTokens; the shared fields are set through the Reference3DToken cast.
        /// </summary>
        internal static Stack<Token> GetDefinition(C1XLBook book, IEnumerable<XLCellRange> cellRanges)
        {
            Token token = null;
            Stack<Token> stack = new Stack<Token>();
            foreach (XLCellRange cr in cellRanges)
            {
                // A single-sheet area still needs a last sheet index, so it repeats SheetFrom.
                if (cr.SheetCount > 1 || cr.RowCount > 1 || cr.ColumnCount > 1)
                {
                    token = new Area3DToken(book);
                    ((Area3DToken)token).SheetIndexLast = cr.SheetCount > 1 ? cr.SheetTo : cr.SheetFrom;
                    ((Area3DToken)token).RowLast = cr.RowTo;
                    ((Area3DToken)token).RowLastRef = XLReferenceType.Absolute;
                    ((Area3DToken)token).ColumnLast = cr.ColumnTo;
                    ((Area3DToken)token).ColumnLastRef = XLReferenceType.Absolute;
                }
                else
                {
                    token = new Reference3DToken(book);
                }
                ((Reference3DToken)token).SheetIndex = cr.SheetFrom;
                ((Reference3DToken)token).Row = cr.RowFrom;
                ((Reference3DToken)token).RowRef = XLReferenceType.Absolute;
                ((Reference3DToken)token).Column = cr.ColumnFrom;
                ((Reference3DToken)token).ColumnRef = XLReferenceType.Absolute;
                ((Reference3DToken)token).ExtSheetIndex = cr.ExtSheetIndex;

                // An indirect range is stored as the volatile attribute, the reference, then
                // INDIRECT with one argument, and no further ranges are encoded.
                if (cr.RangeType == XLRangeType.Indirect)
                {
                    stack.Push(new AttributeToken(book, TokenAttributes.Volatile, 0));
                    stack.Push(token);
                    stack.Push(new FunctionVariableToken(book, "INDIRECT", 1));
                    break;
                }

                // An offset range is stored as the reference, then one integer and one union token
                // for each parameter, then OFFSET with the parameter count, and no further ranges
                // are encoded.
                if (cr.RangeType == XLRangeType.Offset)
                {
                    stack.Push(token);
                    for (int i = 0; i < cr.Parameters.Length; i++)
                    {
                        stack.Push(new IntergerToken(book, cr.Parameters[i]));
                        stack.Push(new UnionToken(book));
                    }
                    stack.Push(new FunctionVariableToken(book, "OFFSET", cr.Parameters.Length));
                    break;
                }

                stack.Push(token);

                // From the second range on, a union token joins the new reference to the earlier
                // ones, and ToMemoryToken is then called on the stack.
                if (stack.Count > 1)
                {
                    stack.Push(new UnionToken(book));
                    BiffFormula.ToMemoryToken(book, stack, 0, ParamClassType.Ref);
                }
                // For a range whose value is a DateTime, the top token is marked as a reference
                // parameter.
                if (cr.Value is DateTime)
                {
                    stack.Peek().ParamClass = ParamClassType.Ref;
                }
            }

            return stack;
        }

        /// <summary>
        /// Rebuilds ranges from a token stack, reading from the top down. A function token is read
        /// before its arguments, so its range type applies to the reference that follows. For
        /// pushes of A, B and a union, ToArray gives union, B, A, and inserting each range at the
        /// front gives A, B.
        /// </summary>
        internal static XLCellRange[] ParseDefinition(Stack<Token> definition)
        {
            List<XLCellRange> crs = new List<XLCellRange>();
            XLRangeType rangeType = XLRangeType.Formula;
            List<int> parameters = new List<int>();
            foreach (Token token in definition.ToArray())
            {
                // A string constant means the name holds text instead of a reference, so no ranges
                // are returned.
                if (token is StringToken)
                {
                    rangeType = XLRangeType.Text;
                    return new XLCellRange[0];
                }

                if (token is IntergerToken)
                {
                    // Integers are read in reverse order, so inserting each at the front restores
                    // the order they were pushed in.
                    parameters.Insert(0, ((IntergerToken)token).Value);
                    continue;
                }

                if (token is FunctionVariableToken && ((FunctionVariableToken)token).Name.Equals("INDIRECT"))
                {
                    rangeType = XLRangeType.Indirect;
                    continue;
                }

                if (token is FunctionVariableToken && ((FunctionVariableToken)token).Name.Equals("OFFSET"))
                {
                    rangeType = XLRangeType.Offset;
                    continue;
                }


                // Any function other than INDIRECT or OFFSET makes the definition a formula with
                // no ranges.
                if (token is FunctionVariableToken)
                {
                    rangeType = XLRangeType.Formula;
                    return new XLCellRange[0];
                }

                if (token is Area3DToken)
                {
                    int sheetFrom = ((Area3DToken)token).SheetIndex;
                    int sheetTo = ((Area3DToken)token).SheetIndexLast;
                    int rowFrom = ((Area3DToken)token).Row;
                    int columnFrom = ((Area3DToken)token).Column;
                    int rowTo = ((Area3DToken)token).RowLast;
                    int columnTo = ((Area3DToken)token).ColumnLast;
                    XLCellRange cr = new XLCellRange(sheetFrom, sheetTo, rowFrom, rowTo, columnFrom, columnTo);
                    cr.Parameters = parameters.ToArray();
                    cr.RangeType = rangeType;
                    cr.Book = token.Book;
                    crs.Insert(0, cr);
                    // Once a range is read, the type is reset so it does not carry over to the
                    // next reference.
                    rangeType = XLRangeType.Default;
                    continue;
                }

                if (token is Reference3DToken)
                {
                    int sheetIndex = ((Reference3DToken)token).SheetIndex;
                    int row = ((Reference3DToken)token).Row;
                    int column = ((Reference3DToken)token).Column;
                    XLCellRange cr = new XLCellRange(sheetIndex, sheetIndex, row, row, column, column);
                    cr.Parameters = parameters.ToArray();
                    cr.RangeType = rangeType;
                    cr.Book = token.Book;
                    crs.Insert(0, cr);
                    rangeType = XLRangeType.Default;
                    continue;
                }
            }
            return crs.ToArray();
        }

        #region BuiltinNames

        /// <summary>
        /// Maps codes 1 to 13 to the built-in names; any other code gives "Unknown".
        /// </summary>
        internal static string GetBuiltInName(int builtInName)
        {
            switch (builtInName)
            {
                case 1: return "Consolidate_Area";
                case 2: return "Auto_Open";
                case 3: return "Auto_Close";
                case 4: return "Database";
                case 5: return "Criteria";
                case 6: return "Print_Area";
                case 7: return "Print_Titles";
                case 8: return "Recorder";
                case 9: return "Data_Form";
                case 10: return "Auto_Activate";
                case 11: return "Auto_Deactivate";
                case 12: return "Sheet_Title";
                case 13: return "_FilterDatabase";
            }
            return "Unknown";
        }

        internal static int GetBuiltInCode(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                string[] sa = name.Split('.');
                // A qualified name such as "Sheet1.Print_Area" is matched on the part after the
                // dot.
                string n = (sa.Length > 1) ? sa[1] : sa[0];
                if (!string.IsNullOrEmpty(n))
                {
                    for (int i = 1; i <= 13; i++)
                    {
                        // Matching is by prefix and is case-sensitive, so "Print_Titles2" gives 7,
                        // while "print_area" matches nothing and gives -1.
                        if (n.StartsWith(GetBuiltInName(i)))
                        {
                            // Only Print_Area (6) and Print_Titles (7) are stored as built-in
                            // codes; a match on any other built-in name gives 0, and the name is
                            // then kept as ordinary text.
                            return (i == 6 || i == 7) ? i : 0;
                        }
                    }
                }
            }
            return -1;
        }

        #endregion
        #endregion
    }
}
