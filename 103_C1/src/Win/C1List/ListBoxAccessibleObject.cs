/*
 * Exposes the list control to accessibility clients as a tree: the control, one pane per split,
 * one list item per header, footer or data row, and one cell per column plus an optional
 * record-selector cell. Each level builds its child wrappers on demand from the live split, row
 * and column collections instead of caching them, so queries reflect current state. Rows use -1
 * for the column header and -2 for the footer, and cells use column -1 for the record selector.
 * Hit testing takes screen coordinates and descends level by level.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Win.C1List.ListBase;


namespace C1.Win.C1List
{
    /// <summary>
    /// Root accessible object: its children are the splits of the control, each wrapped in a new
    /// ViewAccessibleObject per request.
    /// </summary>
    internal class ListBoxAccessibleObject : Control.ControlAccessibleObject
    {
        public ListBoxAccessibleObject(C1List c1list)
            : base(c1list)
            
        {
        }
        internal C1List C1List
        {
            // Null if the owning control is not a C1List, in which case every member below that
            // dereferences it throws.
            get { return Owner as C1List; }
        }

        #region AccessibleObject overrides
        public override int GetChildCount()
        {
            return C1List.m_splits.Count;
        }

        /// <summary>
        /// Only negative indices are rejected here; any other index goes straight to the split
        /// collection's indexer.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            if (index < 0)
                return null;
            View view = C1List.m_splits[index];
            return new ViewAccessibleObject(this, view);
        }        

        /// <summary>
        /// The view lookup needs client coordinates, but the original screen x and y are passed on
        /// because the view's HitTest converts them itself.
        /// </summary>
        public override AccessibleObject HitTest(int x, int y)
        {
            Point pt = new Point(x, y);
            pt = C1List.PointToClient(pt);
            View view = C1List.m_views._viewContaining(pt);
            if (view != null)
            {
                ViewAccessibleObject vao = new ViewAccessibleObject(this, view);
                return vao.HitTest(x, y);
            }
            return base.HitTest(x, y);
        }

        /// <summary>
        /// Reports a child only while the control has input focus, and then only the current view;
        /// otherwise null.
        /// </summary>
        public override AccessibleObject GetFocused()
        {
            if(C1List.Focused)
            {
                View view = C1List.m_views.CurrentView;
                if(view != null)
                    return new ViewAccessibleObject(this, view);
            }
            return null;
        }
       

        /// <summary>
        /// Selection among splits is treated as the same thing as focus, so the current view is
        /// also the selected one.
        /// </summary>
        public override AccessibleObject GetSelected()
        {
            return GetFocused();
        }

        /// <summary>
        /// Only FirstChild and LastChild are answered, and only when at least one split exists;
        /// sibling directions return null.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            if (C1List.m_splits.Count > 0)
            {
                switch (navDir)
                {
                    case AccessibleNavigation.FirstChild:
                        return new ViewAccessibleObject(this, C1List.m_splits[0]);
                    case AccessibleNavigation.LastChild:
                        return new ViewAccessibleObject(this, C1List.m_splits[C1List.m_splits.Count-1]);
                 
                }              
 
            }
            
           return null;
        } 
        #endregion
    }

    /// <summary>
    /// Pane wrapper for one split; its children are the optional header row, the optional footer
    /// row, then the data rows, in that order.
    /// </summary>
    internal class ViewAccessibleObject : AccessibleObject
    {
        internal ListBoxAccessibleObject _parent;
        internal View _view;

        internal ViewAccessibleObject(ListBoxAccessibleObject parent, View view)
        {
            _parent = parent;
            _view = view;
        }

        internal C1List C1List
        {
            get { return _view.m_owner as C1List; }
        }

        internal View View
        {
            get{return _view;}
        }

        #region overrides
        public override AccessibleObject Parent
        {
            get
            {
                return _parent;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.Pane;
            }
        }

        /// <summary>
        /// Focusable and Selectable follow the split's m_allowFocus flag; Selected is added only
        /// for the control's current view.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                AccessibleStates res = AccessibleStates.Default;
                if (_view.m_allowFocus)
                {
                    res |= (AccessibleStates.Focusable | AccessibleStates.Selectable);
                }
                if (_view == C1List.m_views.CurrentView)
                {
                    res |=  AccessibleStates.Selected;
                }
                return res;
            }
        }

        public override Rectangle Bounds
        {
            get 
            {
                Rectangle rc = _view.ClientRect;
                return C1List.RectangleToScreen(rc);
            }
        }

        public override string Name
        {
            get 
            {
                // Both Name and Value come from the split's internal name.
                return _view.m_internalName;                
            }
        }

        public override string Value
        {
            get 
            {
                return this.Name;                
            }
        }        

        /// <summary>
        /// Forcing m_tabAcrossSplits to true lets tabNextSplit move to a split in the same row, and
        /// the saved value is put back right after. A result equal to this view, as when there is
        /// only one split, is reported as null so navigation does not loop onto itself.
        /// </summary>
        private View GetNextView()
        {
            //return view even if it's in the same row
            bool tas = C1List.m_tabAcrossSplits;
            C1List.m_tabAcrossSplits = true;
            View view = C1List.m_views.tabNextSplit(_view);
            C1List.m_tabAcrossSplits = tas;
            if(view == null || view == this._view)
                return null;
            return view;
        }

        private View GetPrevView()
        {
            //return view even if it's in the same row
            bool tas = C1List.m_tabAcrossSplits;
            C1List.m_tabAcrossSplits = true;
            View view = C1List.m_views.tabPrevSplit(_view);
            C1List.m_tabAcrossSplits = tas;
            if(view == null || view == this._view)
                return null;
            return view;
        }

        /// <summary>
        /// Finds this view's row r and column c in the split grid by scanning. It then returns the
        /// split at r-1, c only if that split allows focus, so navigation stops at a non-focusable
        /// split instead of skipping past it.
        /// </summary>
        private View GetUpView()
        {
            for(int r=0; r<C1List.m_splits.m_rowCount; r++)
            {
                for(int c=0; c<C1List.m_splits.m_colCount; c++)
                {
                    if(_view == C1List.m_splits[r, c])
                    {
                        if(r == 0)
                            return null;
                        if(C1List.m_splits[r-1, c].m_allowFocus)
                            return C1List.m_splits[r-1, c];
                        else
                            return null;//don't go further up
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of GetUpView, looking at r+1, c and stopping at the last grid row.
        /// </summary>
        private View GetDownView()
        {
            for(int r=0; r<C1List.m_splits.m_rowCount; r++)
            {
                for(int c=0; c<C1List.m_splits.m_colCount; c++)
                {
                    if(_view == C1List.m_splits[r, c])
                    {
                        if(r == C1List.m_splits.m_rowCount-1)
                            return null;
                        if(C1List.m_splits[r+1, c].m_allowFocus)
                            return C1List.m_splits[r+1, c];
                        else
                            return null;//don't go further down
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps -1 to the header row and -2 to the footer row when shown, and 0..m_rows.Count-1 to
        /// data rows; anything else gives null. Header and footer here need only the show flags,
        /// while hasColHeaders and hasColFooters also require at least one visible column.
        /// </summary>
        internal RowAccessibleObject GetRow(int row)
        {
            if(row == -1 && View._bShowColHeaders) 
                return new RowAccessibleObject(this, -1);            
            else if(row == -2 && View._bShowColFooters) 
                return new RowAccessibleObject(this, -2);
            else if(row >=0 && row < View.m_rows.Count) 
                return new RowAccessibleObject(this, row);
            return null;
        }

        internal CellAccessibleObject GetCell(int row, int col)
        {
            RowAccessibleObject ro = GetRow(row);
            if(ro != null) 
                return ro.GetCell(col); 
            return null;
        }

        /// <summary>
        /// A header or footer row counts as a child only if it is shown and there is at least one
        /// visible column.
        /// </summary>
        private bool hasColHeaders 
        {
            get { return View._bShowColHeaders && View.VisibleCols > 0; }
        }

        private bool hasColFooters
        {
            get { return View._bShowColFooters && View.VisibleCols > 0; }
        }

        /// <summary>
        /// Example: header shown, footer shown and 10 data rows give 12 children.
        /// </summary>
        public override int GetChildCount()
        {           
            int count = hasColHeaders ? 1 : 0;
            count += hasColFooters ? 1 : 0;
            count += View.m_rows.Count;
            return count;
        }

        /// <summary>
        /// With both header and footer present, index 0 is the header, 1 the footer, and index 2
        /// becomes data row 0 after both decrements below. With only a footer, index 0 is the
        /// footer and index 1 becomes data row 0.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            if(index == 0 )
            {
                if(hasColHeaders)
                    return new RowAccessibleObject(this, -1);
                if (hasColFooters)
                    return new RowAccessibleObject(this, -2);
            }
            else if(index == 1 && hasColHeaders && hasColFooters)
                return new RowAccessibleObject(this, -2);

            if (hasColHeaders)
                --index;
            if(hasColFooters)
                --index;
            if (index >= 0 && index < View.m_rows.Count)
                return new RowAccessibleObject(this, index);
            return null;
        }

        /// <summary>
        /// The counter cnt tracks how many header and footer children precede the data rows, so a
        /// data row found by rowAt maps to child rowIndex + cnt. Example: header and footer shown
        /// and data row 3 under the point give child 5. Points that hit nothing return this pane.
        /// </summary>
        public override AccessibleObject HitTest(int x, int y)
        {
            Point pt = new Point(x, y);
            pt = C1List.PointToClient(pt);
            AccessibleObject ao = null;
            int cnt = 0;
            if (hasColHeaders)
            {
                if (_view.m_headerRect.Contains(pt))
                    ao = GetChild(cnt);
                cnt++;
            }

            if (hasColFooters)
            {
                if (ao == null && _view.m_footerRect.Contains(pt))
                    ao = GetChild(cnt);
                cnt++;
            }

            if (ao == null)
            {
                int rowIndex = -1;
                // rowAt reports whether the point lies on a row; negative row indices are not
                // mapped to a data row child.
                if (_view.rowAt(pt, out rowIndex) && rowIndex >= 0 )
                    ao = GetChild(rowIndex+cnt);
            }

            if (ao != null)
                return ao;
            return this;
        }

        /// <summary>
        /// Up and Down move within the split grid's columns, and Left/Right and Previous/Next
        /// follow tab order across splits. New sibling wrappers share this object's parent, so they
        /// sit under the same root.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            View view = null;
            switch (navDir)
            {
                case AccessibleNavigation.Down:
                    view = GetDownView();
                    if (view != null)
                        return new ViewAccessibleObject(this._parent, view);
                    break;
                case AccessibleNavigation.Up:
                    view = GetUpView();
                    if (view != null)
                        return new ViewAccessibleObject(this._parent, view);
                    break;
                case AccessibleNavigation.Right:
                case AccessibleNavigation.Next:
                    view = GetNextView();
                    if (view != null)
                        return new ViewAccessibleObject(this._parent, view);
                    break;
                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
                    view = GetPrevView();
                    if (view != null)
                        return new ViewAccessibleObject(this._parent, view);
                    break;
                case AccessibleNavigation.FirstChild:
                    return GetChild(0);
                case AccessibleNavigation.LastChild:
                    if (GetChildCount() > 0)
                        return GetChild(GetChildCount() - 1);
                    break;
            }
            return null;
        }

        /// <summary>
        /// The flag checks run in order, so when RemoveSelection comes together with TakeSelection
        /// or TakeFocus, the view ends up current again.
        /// </summary>
        public override void Select(AccessibleSelection flags)
        {
            if (((flags & AccessibleSelection.AddSelection) != 0)
                || ((flags & AccessibleSelection.ExtendSelection) != 0))
            {
                this.C1List.m_views.SetCurrentView(this._view);
            }

            if ((flags & AccessibleSelection.RemoveSelection) != 0)
            {
                C1List.m_views.SetCurrentView(null);
            }

            if (((flags & AccessibleSelection.TakeSelection) != 0)
                || ((flags & AccessibleSelection.TakeFocus) != 0))
            {
                this.C1List.m_views.SetCurrentView(_view);
            }
        }

        #endregion
    }

    /// <summary>
    /// List-item wrapper for one row of a split: -1 is the column header row, -2 the footer row,
    /// and 0 or more is an index into the split's m_rows.
    /// </summary>
    internal class RowAccessibleObject : AccessibleObject
    {
        internal ViewAccessibleObject _parent;
        internal int _row;

        internal RowAccessibleObject(ViewAccessibleObject parent, int row)
        {
            _parent = parent;
            _row = row;
        }

        internal C1List C1List
        {
            get { return _parent.C1List; }
        }

        internal View View
        {
            get { return _parent._view; }
        }
        #region overrides

        public override AccessibleObject Parent
        {
            get
            {
                return _parent;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.ListItem;
            }
        }

        /// <summary>
        /// Header and footer rows carry only the Default state; a data row is Selectable and adds
        /// Selected or Invisible from its ViewRow.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                AccessibleStates res = AccessibleStates.Default;
                if (_row >= 0)
                {
                    res |= AccessibleStates.Selectable;
                    ViewRow row = View.m_rows[_row];
                    if(row.Selected)
                        res |= AccessibleStates.Selected;
                    if(!row.Visible)
                        res |=AccessibleStates.Invisible;
                }
                return res;
            }
        }

        /// <summary>
        /// Column -1 means the record-selector cell and is returned only while the selector is
        /// visible; other indices must fall inside the split's columns.
        /// </summary>
        internal CellAccessibleObject GetCell(int col)
        {
            if (col < 0 && View.m_recordSelectorVisible)
                return new CellAccessibleObject(this, _row, -1);
            if (col >= 0 && col < View.m_columns.Count)
                return new CellAccessibleObject(this, _row, col);
            return null;
        }

        public override int GetChildCount()
        {
            int count = View.m_recordSelectorVisible ? 1 : 0;
            count += View.m_columns.Count;
            return count;
        }

        /// <summary>
        /// When the record selector is visible, it takes child index 0 and column i moves to child
        /// index i + 1.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            if (index == 0 && View.m_recordSelectorVisible)
                return new CellAccessibleObject(this, _row, -1);
            if(View.m_recordSelectorVisible)
                --index;
            if (index >= 0 && index < View.m_columns.Count)
                return new CellAccessibleObject(this, _row, index);
            return null;
        }

        public override Rectangle Bounds
        {
            get 
            {
                // Header and footer rectangles are widened to the left by the record-selector
                // width so they also cover the selector cell. Example: a header at X = 20, width
                // 100, with a 20-pixel selector gives X = 0, width 120. A hidden or out-of-range
                // data row keeps Rectangle.Empty.
                Rectangle rc = Rectangle.Empty;
                if (_row == -1)
                {
                    rc = View.m_headerRect;
                    if (View.m_recordSelectorVisible)
                    {
                        rc.Width += View.m_recordSelectorWidth;
                        rc.Offset(-View.m_recordSelectorWidth, 0);
                    }
                }
                else if (_row == -2)
                {
                    rc = View.m_footerRect;
                    if (View.m_recordSelectorVisible)
                    {
                        rc.Width += View.m_recordSelectorWidth;
                        rc.Offset(-View.m_recordSelectorWidth, 0);
                    }
                }
                else if (_row >= 0 && _row < View.m_rows.Count && View.m_rows[_row].Visible)
                {
                    // A data row spans from the client rectangle's left edge, which includes the
                    // selector area, to the right edge of the data area, with the row's top and
                    // height taken from the view.
                    rc = View.m_dataRect;
                    rc.Y = View.getRowTop(_row);
                    rc.Height = View.getRowHeight(_row);
                    rc.X = View.m_clientRect.Left;
                    rc.Width = View.m_dataRect.Right - rc.X;
                }
                return C1List.RectangleToScreen(rc);                
            }
        }


        public override string Name
        {
            get 
            {
                if (_row == -1)
                    return "Column Header Row";
                if (_row == -2)
                    return "Column Footer Row";
                
                return String.Format("Item{0}", _row);
            }
        }

        public override string Value
        {
            get
            {
                if (_row == -1)
                    return "Column Header Row";
                if (_row == -2)
                    return "Column Footer Row";
                // Data rows report the control's display text for that row index.
                return C1List.GetDisplayText(_row);
            }
        }

        /// <summary>
        /// Only header and footer rows resolve to a cell; a column index from the hit test is
        /// shifted by one when the selector is present, and a point inside the selector width gives
        /// child 0. Data rows return themselves rather than a cell.
        /// </summary>
        public override AccessibleObject HitTest(int x, int y)
        {
            Point pt = new Point(x, y);
            pt = C1List.PointToClient(pt);
            if(_row == -1)
            {
                int cellIndex = View.PointInColHeader(pt);
                if (cellIndex >= 0)
                    return this.GetChild(cellIndex + (View.m_recordSelectorVisible ? 1 : 0));
                else if(View.m_recordSelectorVisible && pt.X >= 0 && pt.X < View.m_recordSelectorWidth)
                    return this.GetChild(0);                 
            }
            else if(_row == -2)
            {
                int cellIndex = View.PointInColFooter(pt);
                if (cellIndex >= 0)
                    return this.GetChild(cellIndex + (View.m_recordSelectorVisible ? 1 : 0));
                else if(View.m_recordSelectorVisible && pt.X >= 0 && pt.X < View.m_recordSelectorWidth)
                    return this.GetChild(0);
            }
            return this;
        }

        /// <summary>
        /// Rows move only up and down; Left and Right return null. Down from the header starts the
        /// search at data row 0, and when nextRow reports -1 past the last row, the footer is
        /// returned. GetRow gives null there if no footer is shown.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            int count = GetChildCount();
            if(count <= 0)
                return null;
            int row = _row;
            switch (navDir)
            {
                case AccessibleNavigation.FirstChild:
                    return this.GetChild(0);                    
                case AccessibleNavigation.LastChild:
                    return this.GetChild(count-1);
                case AccessibleNavigation.Left:
                case AccessibleNavigation.Right:
                    return null;
                case AccessibleNavigation.Down:
                    case AccessibleNavigation.Next:
                    if (row == -2)
                        return null; // do not go further
                    row++;
                    row = View.nextRow(row);
                    if (row == -1)
                        return _parent.GetRow(-2);// return footer row   
                    return _parent.GetRow(row);
                case AccessibleNavigation.Up:
                case AccessibleNavigation.Previous:
                    if (row == -1)
                        return null; // do not go further;
                    // Up from the footer jumps to the last row found by prevRow from MaxRows - 1,
                    // while Up from data row 0 reaches -1, the header row, if it is shown.
                    if (row == -2)
                        row = View.prevRow(View.MaxRows - 1);
                    else
                        row--;
                    return _parent.GetRow(row);
            }
            return this;
        }

        /// <summary>
        /// Header and footer rows cannot be selected. RemoveSelection clears the selected rows
        /// before any add flag sets SelectedIndex, so combined flags replace the selection with
        /// this row.
        /// </summary>
        public override void Select(AccessibleSelection flags)
        {
            if (_row == -1 || _row == -2)
                return;
            
            if ((flags & AccessibleSelection.RemoveSelection) != 0)
            {
                 C1List.m_selRows.Clear(true);            
            }

            if (((flags & AccessibleSelection.AddSelection) != 0)
                || ((flags & AccessibleSelection.ExtendSelection) != 0)               
                || ((flags & AccessibleSelection.TakeSelection) != 0))               
            {
                this.C1List.SelectedIndex = _row;
            }
        }

        public override string DefaultAction
        {
            get
            {
                if (_row == -1 || _row == -2)
                    return null;
                else
                    return "Press to select the item";
            }
        }

        /// <summary>
        /// Selecting the row through SelectedIndex is the default action for data rows; header and
        /// footer rows do nothing.
        /// </summary>
        public override void DoDefaultAction()
        {
            if (_row == -1 || _row == -2)
                return;
            this.C1List.SelectedIndex = _row;
        }
        #endregion
    }

    /// <summary>
    /// Cell wrapper addressed by the parent row's index and a column index, where column -1 is the
    /// record-selector cell.
    /// </summary>
    internal class CellAccessibleObject : AccessibleObject
    {
        internal RowAccessibleObject _parent;
        internal int _row;
        internal int _col;

        internal CellAccessibleObject(RowAccessibleObject parent, int row, int col)
        {
            _parent = parent;
            _row = row;
            _col = col;
        }

        internal C1List C1List
        {
            get { return _parent.C1List; }
        }

        internal View View
        {
            get { return _parent.View;}
        }

        #region overrides
        public override AccessibleObject Parent
        {
            get
            {
                return _parent;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                // Any cell in the header or footer row, including the selector corner, reports
                // ColumnHeader; selector cells of data rows report RowHeader.
                if (_row < 0)
                    return AccessibleRole.ColumnHeader;
                if (_col < 0)
                    return AccessibleRole.RowHeader;
                return AccessibleRole.Cell;
            }
        }

        /// <summary>
        /// Cells are always reported ReadOnly; a column that is not visible adds Invisible.
        /// </summary>
        public override AccessibleStates State
        {
            get
            {
                AccessibleStates res = AccessibleStates.ReadOnly;
                if (CanSelect)
                {
                    res |= AccessibleStates.Selectable;
                }
                if (_col >= 0 && _col < View.m_columns.Count)
                {
                    C1DisplayColumn dc = View.m_columns[_col];
                    if (!dc.Visible)
                        return res | AccessibleStates.Invisible;
                }
                    
                return res;
            }
        }

        public override Rectangle Bounds
        {
            get 
            {
                // The selector, header and footer cells each get their rectangle from a dedicated
                // view method, and data cells from cellRect; the result is converted to screen
                // coordinates.
                Rectangle rc = Rectangle.Empty;
                //if we have a row sel...
                if (_col < 0)
                    rc = View.getRecordSelectorRect(_row);
                //1st row...
                else if (_row == -1)
                    rc = View.getColumnHeadingRect(_col);
                //last row...
                else if (_row == -2)
                    rc = View.getColumnFooterRect(_col);
                else
                    rc = View.cellRect(_row, _col);

                return C1List.RectangleToScreen(rc);
            }
        }


        public override string Name
        {
            get 
            {
                // Column -1 names come first because m_columns cannot be indexed with -1.
                if (_col < 0)
                {
                    if (_row == -1)
                        return "Top Left Corner";
                    if (_row == -2)
                        return "Footer Row";
                    return String.Format("Item{0}", _row);
                }
                C1DisplayColumn dc = View.m_columns[_col];
                if (_row == -1)
                    return dc.Name + "[Column Header]";
                if (_row == -2)
                    return dc.Name + "[Column Footer]";
                string res = dc.Name + String.Format(" Item{0}", _row);
                return res;
            }
        }

        public override string Value
        {
            get
            {
                if (_col < 0)
                {
                    if (_row == -1)
                        return "Top Left Corner";
                    if (_row == -2)
                        return "Footer Row";
                    return String.Format("Item{0}", _row);
                }
                C1DisplayColumn dc = View.m_columns[_col];
                if (_row == -1)
                    return dc.Name + "[Column Header]";
                if (_row == -2)
                    return dc.Name + "[Column Footer]";
                // A data cell's value is the ToString of the data the view holds for that row and
                // column.
                string res = View.getData(_row, dc).ToString();
                return res;
            }
        }

        public override int GetChildCount()
        {
            			return 0;
        }

        /// <summary>
        /// Only header cells of existing columns are selectable, and only while m_allowColSelect is
        /// false.
        /// </summary>
        private bool CanSelect
        {
            get
            {
                return _row == -1 && _col >= 0 && _col < View.m_columns.Count && !View.m_allowColSelect;
            }
        }

        /// <summary>
        /// A default action exists only for column header cells, and only while the control allows
        /// sorting.
        /// </summary>
        public override string DefaultAction
        {
            get
            {
                if (_col < 0)
                {
                    return null;
                }
                if (_row == -1)
                {
                    if (!C1List.canSort())
                        return null;
                    return "Press to sort column";
                }
                if (_row == -2)
                {
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Sorting is requested only for a header cell whose column is bound to a non-empty
        /// DataField; footer, selector and data cells do nothing.
        /// </summary>
        public override void DoDefaultAction()
        {
            if (_col < 0)
            {
                return;
            }
            if (_row == -1) // header
            {
                if (!C1List.canSort())
                    return;
                C1DisplayColumn dc = View.m_columns[_col];
                if(dc.DataColumn.DataField.Length > 0)
                    View.sortOn(_col);
                return;
            }
            if (_row == -2)//footer
            {
                return;
            }
        }

        /// <summary>
        /// Vertical moves follow the same rules as row navigation but keep the column. Each result
        /// is looked up through the pane, so a target row or cell that is not shown yields null.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navDir)
        {
            int row = _row;
            int col = _col;
            switch (navDir)
            {
                case AccessibleNavigation.Down:
                    if (row == -2)
                        return null; // do not go further
                    row++;
                    row = View.nextRow(row);
                    if (row == -1)
                        return _parent._parent.GetCell(-2, col);//return footer row   
                    return _parent._parent.GetCell(row, col);
                case AccessibleNavigation.Up:
                    {
                        if (row == -1)
                            return null; // do not go further;
                        if (row == -2)// move to last row
                            row = View.prevRow(View.MaxRows - 1);
                        else
                            row--;
                        return _parent._parent.GetCell(row, col);
                    }
                case AccessibleNavigation.Left:
                case AccessibleNavigation.Previous:
 
                    if (col == -1)
                        return null;// do not go further

                    // PrevColumn gives the column to step from, and the decrement then moves one
                    // further left; reaching -1 targets the record-selector cell.
                    col = View.PrevColumn(col);
                    col --;
                    return _parent._parent.GetCell(row, col);
                case AccessibleNavigation.Right:
                case AccessibleNavigation.Next:                
                    // Starting from col + 1, nextColumn finds the next column; -1 from it means
                    // the end was passed, so the record-selector cell of the same row is returned.
                    col++;
                    col = View.nextColumn(col);
                    if (col == -1)
                        return _parent._parent.GetCell(row, -1); // return row header
                    return _parent._parent.GetCell(row, col);
                case AccessibleNavigation.LastChild:
                    break;
            }
            return null;
        }
        #endregion
    }
}
