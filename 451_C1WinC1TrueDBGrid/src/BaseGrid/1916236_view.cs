/*
 * Manages the grid view's cell combo dropdown, column add/remove, frozen-column geometry, cell
 * data access and the IGridBase members that a filter editor uses. ShowCombo either sizes and
 * fills the column's internal dropdown or passes the column's own DropDown to BeginComboEdit.
 * HideCombo closes it through CloseDropDown and resets the m_comboVisible and m_comboJustHidden
 * flags, which ShowCombo clears again on the next open. FreezeColumn sets _frozenIndex, which
 * ComputeFixedArea and both IsFrozen overloads read. GetUniqueValues builds the filter's value set
 * through GetKeyValueList and the virtual fill hooks, which in this class add nothing and return
 * false. FlatModeHelper tracks the one raised element under the mouse and repaints regions as the
 * mouse moves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.C1TrueDBGrid.Design;
using C1.Win.C1TrueDBGrid.Util;
using System.Globalization;
using C1.Win.C1TrueDBGrid.Util.Localization;

namespace C1.Win.C1TrueDBGrid.BaseGrid
{
    public partial class View : IDisposable, IDropDownConsumer, IGridBase
	{
        #region Combo dropdown

        /// <summary>
        /// Works on the current column and does nothing at design time; openDropDown is passed on
        /// to BeginComboEdit. The internal dropdown is used only when CreateInternalDropdown
        /// returns true; otherwise the column's own DropDown is used, if it has one.
        /// </summary>
        internal void ShowCombo(bool openDropDown = true)
		{
			if (m_owner.m_bDesigner)
				return;


            m_comboJustHidden = false;

            C1DisplayColumn dc = (C1DisplayColumn)m_columns[m_currentColumn];
            C1DataColumn cdc = dc.m_dataCol;

            if (CreateInternalDropdown())
            {
                C1TrueDBDropdown intDropDown = cdc.m_internalDropDown;
                intDropDown?.ThemeChanged(((C1TrueDBGrid)m_owner).Theme);
                // BorderStyle defines the 3d style to use for the Combo's border
                intDropDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                intDropDown.m_views.CurrentView.m_columns[0].Style.Font = dc.Style.Font;
                intDropDown.RowHeight = m_owner.GetRowHeight(dc.Style);
                if (dc.ScaleDropDownHeight)
                {
                    // Caps the list at half the grid's height in rows, using integer division. For
                    // example, a 400 px grid with 20 px rows gives 10 rows. With an active filter,
                    // the count of filter values is used instead but is still capped, so 3 values
                    // give 3 rows and 30 values give 10.
                    int rHeightToFitInDropDownForm = m_owner.Height / 2 / intDropDown.RowHeight;
                    int rowsCount = rHeightToFitInDropDownForm;
                    if ((cdc._filterVals != null) && ((C1TrueDBGrid)m_owner).FilterActive)
                        rowsCount = cdc._filterVals.Length;
                    intDropDown.m_DisplayRows = Math.Min(rowsCount, rHeightToFitInDropDownForm);
                }
                // When the column has value items, they decide the final row count, based on the
                // count computed so far.
                if (cdc.ValueItems.Values.Count > 0)
                {
                    int count = cdc.ValueItems.GetComboBoxDisplayRows(intDropDown.m_DisplayRows);
                    intDropDown.m_DisplayRows = count;
                }
                Rectangle r = GetComboRect();

                intDropDown.m_views.CurrentView.AutoSizeCol(intDropDown.m_views.CurrentView.m_columns[0]);
                // The dropdown is at least as wide as the cell's combo rectangle and is widened if
                // the auto-sized first column needs more room.
                intDropDown.Width = Math.Max(r.Width, intDropDown.m_views.CurrentView.m_columns[0].Width);
                intDropDown.RowDivider.Style = LineStyleEnum.None;
                intDropDown.ColumnHeaders = false;
                // The height is an exact multiple of the row height, for example 10 rows × 20 px =
                // 200 px, so no partial row is shown.
                intDropDown.Height = intDropDown.RowHeight * intDropDown.m_DisplayRows;
                // Multi-select is enabled only while a filter is active and the column allows
                // filter multi-select.
                bool filter = IsFilterActive() ? cdc.FilterMultiSelect : false;
                intDropDown.SetMultiselect(filter);
                intDropDown.m_splits[0].HScrollBar.Style = ScrollBarStyleEnum.None;
                // Intialize columns and rows
                InitDropDisplayColumns(intDropDown, cdc.FilterMultiSelect);
                BeginComboEdit(intDropDown, openDropDown);
                // Scrolls only when the current item lies beyond the first page. For example, with
                // item 12 and 10 display rows, the scroll value becomes 12 × row height.
                if (intDropDown.m_CurrentItem > 0 && intDropDown.m_splits[0].Rows.Count > 0 &&
                    intDropDown.m_CurrentItem >= intDropDown.m_DisplayRows)
                    intDropDown.m_splits[0].VScrollBar.Value = intDropDown._rowHeight * intDropDown.m_CurrentItem;
            }
            //  show custom dropdown
            else if (cdc.DropDown != null)
            {
                // set col's dropdown font
                if (cdc._colStyleInfo._useColumnStyleDrop)
                    cdc.DropDown.Font = dc.Style.Font;

                // Browse and show dropdown if necessary
                BeginComboEdit(cdc.DropDown, openDropDown);
            }
        }


        /// <summary>
        /// The popup is closed only if the dropdown form is visible, and it is told whether the
        /// editor value changed and whether Enter closed it. Whether or not it was visible, the
        /// dropdown returned by getDropDown is then re-parented to the owner's form.
        /// </summary>
        internal void CloseDropDown(bool enterPressed = false)
        {
            if (m_owner.DropDownForm.Visible)
            {
                Form f = m_owner.FindForm();
                m_owner.DropDownForm.ClosePopup(f, EditorModified, enterPressed);
            }

            C1TrueDBDropdown dl = getDropDown();
            if (dl != null)
                dl.Parent = m_owner.FindForm();
        }

        /// <summary>
        /// Closes an open combo once the current cell can no longer be edited, without treating it
        /// as an Enter key press.
        /// </summary>
        void MaybeHideCombo()
		{
			if (!CanEdit() && m_comboVisible)
				HideCombo(false);
		}


        /// <summary>
        /// The flags are reset even when no combo was visible. m_comboJustHidden stays true until
        /// the next ShowCombo clears it.
        /// </summary>
        internal void HideCombo(bool enterPressed = false)
		{
			if (m_comboVisible)
			{
				C1TrueDBDropdown dl = null;

				C1DataColumn dc = m_columns[m_currentColumn].m_dataCol;
                // Uses the same lookup order as ShowCombo, so the dropdown that was opened is the
                // one that gets closed.
                if (HasInternalCombo())
                {
                    dl = dc.m_internalDropDown;
                }
                else if (dc.DropDown != null)
                {
                    dl = dc.DropDown;
                }

                if (dl != null)
				{
					CloseDropDown(enterPressed);
					// return focus to the editor
                    if (m_editActive)
                    {
                        // Focus goes back to the cell editor only while an edit is active.
                        m_editor.Focus();
                    }
					// re-parent an external dropdown back to the form
                    if (!HasInternalCombo())
                        dl.Parent = m_owner.FindForm();
				}
			}

			m_comboVisible = false;
			m_comboJustHidden = true;
		}
        #endregion

        #region col functions
        /// <summary>
        /// A column that is not in the collection (index -1) leaves everything unchanged. Any
        /// exception is swallowed, so a failed removal leaves the view as it was at the point of
        /// failure.
        /// </summary>
        internal void _removeCol(C1DataColumn dc)
		{
			try
			{
				int index = m_columns.IndexOf(dc);
				if (index != -1)
				{
					// make sure the current column is still valid
					int i = -1;
					// When the current column is also the last one, the current column moves left
					// before removal. For example, with 5 columns, current 4 and column 4 removed,
					// PrevColumn(3) is tried, and a negative result is clamped to 0.
					if (index == m_currentColumn && index == m_columns.Count - 1)
					{
						i = PrevColumn(index - 1);
						SetCurrentColumn(Math.Max(0, i), true);
					}
					C1DisplayColumn cdc = (C1DisplayColumn)m_columns[index];

					m_columns.RemoveAt(index);
					cdc.Dispose();

					// Clamps again after removal in case the current index now points past the
					// end.
					if (m_currentColumn > (m_columns.Count - 1))
						SetCurrentColumn(Math.Max(0, PrevColumn(m_currentColumn - 1)), true);

					// The layout must be recomputed and the right-most visible column adjusted
					// before repainting, because the widths of the remaining columns have shifted.
					OnSize(false);
					AdjustRightCol(GetRightCol(false));
					Invalidate(m_clientRect);
				}
			}
			catch (Exception)
			{
				// could be an insert/edit problem
			}
		}

		/// <summary>
		/// Virtual entry point for column removal; the base behaviour is _removeCol.
		/// </summary>
		protected internal virtual void RemoveCol(C1DataColumn dc)
		{
			_removeCol(dc); 
		}

		/// <summary>
		/// The new display column is always appended at the end. In design mode it is made visible
		/// so it shows up at once in the designer.
		/// </summary>
		internal C1DisplayColumn AddColInternal(C1DataColumn dc)
		{
			C1DisplayColumn cdc = CreateDisplayColumn(dc);
			m_columns.Add(cdc);

			if(DesignMode)
				cdc.setVisible(true);
			return cdc;
		}

		/// <summary>
		/// Virtual entry point for adding a column; the created display column is not returned.
		/// </summary>
		protected internal virtual void AddCol(C1DataColumn dc)
		{
			AddColInternal(dc);
		}

        /// <summary>
        /// By default, every cell is exported.
        /// </summary>
        internal virtual bool ShouldExport(int row, int col) {return true;}
        #endregion
		#region group functions
		/// <summary>
		/// Grouping and hierarchy hooks; in this class they do nothing.
		/// </summary>
		public virtual void ExpandGroupRow(int row, bool expandSubRows = false)
		{
		}
		public virtual void CollapseGroupRow(int row)
		{
		}
        public virtual void CollapseHierarchicalRow(int band, int row)
        { 
        }
        public virtual void ExpandHierarchicalRow(int band, int row)
        { 
        }

		protected internal virtual void UpdateGroupList(C1DisplayColumnCollection groupings)
		{
		}

		protected internal virtual void ClearGroupList()
		{
		}
		#endregion
		#region InvalidCell functions


		/// <summary>
		/// Row and column error checks are answered by the owner grid.
		/// </summary>
		protected internal virtual bool HasRowError(int row)
		{
			return m_owner.hasRowError(row);
		}

		protected internal virtual bool HasColError(int row, C1DataColumn dc)
		{
			return m_owner.hasColError(row, dc);
		}
        #endregion
        #region helpers

        /// <summary>
        /// True only when the owner uses the system flat mode and XP theming is available.
        /// </summary>
        internal bool XpTheme
        {
            get
            {
                return (m_owner.m_flatMode == FlatModeEnum.System)
                    && C1XpTheme.Available;
            }
        }

        internal ColumnIndicator ColMoveIndicator
        {
            get
            {
                return m_owner._colMoveIndicator;
            }
        }

        #region Freeze Columns

		/// <summary>
		/// Adds the width and divider width of each visible column from 0 through FrozenIndex. For
		/// example, frozen columns of 80 and 60 px with 1 px dividers give 142, plus the left start
		/// position. When FrozenIndex is -1, or no frozen column is visible, the total stays 0 and
		/// no left offset is added.
		/// </summary>
		protected internal virtual void ComputeFixedArea()
		{
			_frozenTotalWidth = 0;
			for (int i = 0; i <= FrozenIndex; i++)
			{
				C1DisplayColumn col = (C1DisplayColumn)m_columns[i];
				if (col != null && col.Visible)
				{
					_frozenTotalWidth += col.Width + col.ColumnDivider.Width;
				}
			}
			if (_frozenTotalWidth > 0)
			{
				_frozenTotalWidth += GetLeftStartPos();
			}
		}

		/// <summary>
		/// _frozenIndex ends up at the last visible frozen column, or -1 if there is none. For
		/// example, if columns 0 and 2 are frozen, the index is 2, so the frozen area also covers
		/// column 1. Layout and repainting follow at once.
		/// </summary>
		internal void FreezeColumn()
		{
			_frozenIndex = -1;
			if (m_columns != null)
			{
				for (int i = m_columns.Count, j = 0; j < i; j++)
				{
					if (m_columns[j].Visible && m_columns[j]._frozen)
						_frozenIndex = j;
				}
			}
			OnSize(false);
			Invalidate();
		}
        #endregion

        /// <summary>
        /// Returns the raw stored value, while GetEditData and GetData return the owner's display
        /// form of the value.
        /// </summary>
        internal virtual object GetRawEditData(int row, C1DisplayColumn dc)
        {
            return m_owner.GetData(row, dc.DataColumn);
        }

		internal virtual object GetEditData(int row, C1DisplayColumn dc)
		{
			return GetData(row, dc);
		}

        /// <summary>
        /// originalRow defaults to -1 and is passed to the owner unchanged.
        /// </summary>
        internal virtual object GetData(int row, C1DisplayColumn dc, int originalRow = -1)
		{
            return m_owner.GetDisplayData(row, dc.m_dataCol, originalRow);
		}

        internal virtual object GetData(int row, int[] rows, C1DisplayColumn dc)
        {
            return m_owner.GetDisplayData(row, rows, dc.m_dataCol);
        }

        internal virtual bool SetData(int row, C1DisplayColumn dc, object val)
		{
			return m_owner.SetData(dc.m_dataCol, val);
		}
        
        internal virtual bool SetData(int[] rows, C1DisplayColumn dc, object val)
		{
			return m_owner.SetData(rows, dc.m_dataCol, val);
		}
        

        /// <summary>
        /// A read-only request always gets the text editor. The date editor is returned only for
        /// DateTime or nullable DateTime columns that enable it; every other case uses the text
        /// editor.
        /// </summary>
        internal virtual C1EmbeddedEditor GetInternalEditor(bool readOnly = false)
        {
            C1DisplayColumn c = m_columns[m_currentColumn];
            if (readOnly)
            {
                return _internalTextEditor;
            }

            if ((c.DataColumn.DataType == typeof(DateTime) || c.DataColumn.DataType == typeof(DateTime?)))
            {
                if (c.DataColumn.EnableDateTimeEditor)
                {
                    return _internalDateEditor;
                }
            }
            return _internalTextEditor;
        }

        /// <summary>
        /// A column counts as frozen when its index lies in the range 0 to FrozenIndex, inclusive.
        /// </summary>
        private bool IsFrozen(int index)
		{
			if (index > -1 && index <= FrozenIndex)
				return true;
			
			return false;
		}

		/// <summary>
		/// A column not found in the collection gives -1 and is therefore never reported as frozen.
		/// </summary>
		internal bool IsFrozen(C1DisplayColumn dc)
		{
			int index = m_columns.IndexOf(dc);
			if (index > -1 && index <= FrozenIndex)
				return true;
			 
			return false;
		}

		#endregion

		#region FlatMode implementation

		/// <summary>
		/// The Flat and Popup modes draw a flat border; every other mode uses a sunken 3D border.
		/// </summary>
		protected internal virtual void SetFlatMode(FlatModeEnum mode)
		{
			if (mode == FlatModeEnum.Flat || mode == FlatModeEnum.Popup)
				BorderStyle = Border3DStyle.Flat;
			else
				BorderStyle = Border3DStyle.Sunken;
		}

        #endregion

        /// <summary>
        /// Read by ComputeFixedArea and IsFrozen; its value comes from FreezeColumn.
        /// </summary>
        internal virtual int FrozenIndex { get { return _frozenIndex; } }

        #region IGridBase implementation

        void IGridBase.RaiseCustomizeFilterEditor(CustomizeFilterEditorEventArgs e)
        {
            m_owner?.NotifyCustomizeFilterEditor(e);
        }

        int IGridBase.ColCount => m_columns.Count;

        IColumn IGridBase.ColByName(string name)
        {
            return m_columns[name];
        }

        IColumn IGridBase.ColByIndex(int index)
        {
            return m_columns[index];
        }

        RightToLeft IGridBase.RightToLeft
        {
            get { return m_owner.RightToLeft; }
        }

        Font IGridBase.FilterEditorFont
        {
            get { return m_owner.Font; }
        }

        /// <summary>
        /// Uses the grid style's back colour when the owner is a C1TrueDBGrid, and the control's
        /// BackColor otherwise.
        /// </summary>
        Color IGridBase.FilterEditorBackColor
        {
            get
            {
                C1TrueDBGrid grid = m_owner as C1TrueDBGrid;

                if (grid != null)
                {
                    return grid.Style.BackColor;
                }
                else
                {
                    return m_owner.BackColor;
                }
            }
        }

        private delegate void AutoScrollCallback();

        Rectangle IGridBase.GetControlBounds()
        {
            return m_owner.Bounds;
        }

        Control IGridBase.Window
        {
            get { return m_owner; }
        }

        /// <summary>
        /// Any active edit is ended first so that filtering works on committed data. EditorModified
        /// compares the string forms of the initial and current values; Convert.ToString turns null
        /// into an empty string.
        /// </summary>
        void IGridBase.ApplyFilters()
        {
            if (m_editActive)
            {
                //save state col unchanged
                EditorModified = String.Compare(Convert.ToString(_editInitialData), Convert.ToString(m_editor.NormeRelGetValue())) != 0;

                ExitEdit(true, true);
            }
            OnFilterChanged(true, false);
        }

        /// <summary>
        /// Returns true only when the owner is a C1TrueDBGrid with a theme, after applying that
        /// theme to the whole control tree.
        /// </summary>
        bool IGridBase.ApplyThemeToControl(Control control)
        {
            C1TrueDBGrid grid = m_owner as C1TrueDBGrid;

            if (grid != null && grid.ThemeProxy != null)
            {
                C1.Win.C1Themes.C1ThemeController.ApplyThemeToControlTree(control, grid.Theme as C1.Win.C1Themes.C1Theme);

                return true;
            }

            return false;
        }

        void IGridBase.Invalidate()
        {
            Invalidate();
        }

        /// <summary>
        /// Falls back to Language.Default unless the owner is a C1TrueDBGrid.
        /// </summary>
        CultureInfo IGridBase.GetCulture()
        {
            Language language = Language.Default;

            if (m_owner is C1TrueDBGrid)
                language = ((C1TrueDBGrid)this.m_owner).Language;

            return XmlLocalizer.GetCultureInfo(language);
        }

        /// <summary>
        /// While the predicate reports the candidate text as unusable, one leading space is added
        /// and the check runs again. The accepted text is cached in _nullString, which
        /// GetNullString then returns.
        /// </summary>
        string IGridBase.SetNullString(Predicate<string> predicate)
        {
            string nullStr = GetNullString();

            while (predicate(nullStr))
                nullStr = " " + nullStr;

            _nullString = nullStr;

            return nullStr;
        }

        /// <summary>
        /// Scans from the right and returns the index of the last fixed column plus 1, so any
        /// columns before it are counted too. For example, fixed columns 0 and 1 give 2; no fixed
        /// column gives 0.
        /// </summary>
        int IGridBase.FixedCols
        {
            get
            {
                for (int i = m_columns.Count - 1; i >= 0; i--)
                {
                    C1DisplayColumn col = m_columns[i];

                    if (col.Fixed == true)
                    {
                        return i + 1;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// The row is not used; the result is always the heading rectangle of the given column.
        /// </summary>
        Rectangle IGridBase.GetCellRectDisplay(int row, int column)
        {
            return GetColumnHeadingRect(column);
        }

        Rectangle IGridBase.RectangleToScreen(Rectangle value)
        {
            return m_owner.RectangleToScreen(value);
        }

        /// <summary>
        /// For translated columns, when the row count differs from the value item count, each row's
        /// display text is translated first. This is done before the key lists are built.
        /// </summary>
        ValueSet IGridBase.GetUniqueValues(int columnIndex)
        {
            C1DataColumn dataColumn = m_columns[columnIndex].m_dataCol;

            if ((dataColumn.IsTranslated))
            {
                int rows = m_owner.getMaxRows();
                if (rows != dataColumn.ValueItems.Values.Count)
                {
                    for (int i = 0; i < rows; i++)
                    {
                        string data = m_owner.GetDisplayData(i, dataColumn).ToString();
                        dataColumn.ValueItems.TranslateValue(data);

                    }
                }
            }

            bool hasTranslatedNull = false;
            var list = new SortedList<object, string>();
            var checkedList = new SortedList<object, string>();
            GetKeyValueList(dataColumn, list, checkedList, ref hasTranslatedNull);

            var uniqueSet = new ValueSet();

            // Each value is checked when it appears among the checked list's values. A value
            // already in the set is not added again.
            var checkedHash = checkedList != null ? new HashSet<string>(checkedList.Values) : null;
            foreach (string key in list.Values)
            {
                bool checkState = checkedList == null || checkedHash.Contains(key);
                if (!uniqueSet.Contains(key))
                    uniqueSet.Add(key, checkState);
            }

            // A separate null entry is added only if nulls exist and no value item already
            // supplied a display text for null. Its check state follows HasCheckedNulls.
            if (HasNulls && !hasTranslatedNull)
                uniqueSet.Add(null, HasCheckedNulls);

            if (dataColumn.FilterCascade)
                uniqueSet.RemoveNotChecked();

            // Types that are not IComparable keep the order of the sorted key list. Translated
            // columns, and columns not set to sort by data type, are sorted as text; the rest are
            // sorted by their data type.
            if (typeof(IComparable).IsAssignableFrom(dataColumn.DataType))
            {
                if ((dataColumn.FilterSortType != FilterSortType.DataType) || (dataColumn.IsTranslated))
                    uniqueSet.Sort();
                else
                    uniqueSet.Sort(dataColumn.DataType);
            }

            return uniqueSet;
        }

        /// <summary>
        /// For translated columns, each unfiltered raw value is replaced by the display value of
        /// its matching value item, and an unmatched value is kept as is. The ContainsKey checks
        /// are needed because SortedList.Add throws on a duplicate key. This overload stores its
        /// null flags in the HasNulls and HasCheckedNulls properties.
        /// </summary>
        internal void GetKeyValueList(C1DataColumn dataColumn, SortedList<object, string> list, SortedList<object, string> checkedList, ref bool hasTranslatedNull)
        {
            if (dataColumn.IsTranslated)
            {
                HasCheckedNulls = FillSortedList(checkedList, dataColumn, cache: false, filteredOnly: true);

                int valueCount = dataColumn.ValueItems.Values.Count;
                List<string> notFilteredValues = new List<string>();
                HasNulls = GetNotFilteredList(dataColumn, notFilteredValues);

                bool foundItem = false;
                string displayValue = "";
                string savedValue = "";
                foreach (string notFilteredValue in notFilteredValues)
                {
                    foundItem = false;
                    for (int i = 0; i < valueCount && !foundItem; i++)
                    {
                        displayValue = dataColumn.ValueItems.Values[i].DisplayValue.ToString();
                        savedValue = dataColumn.ValueItems.Values[i].Value.ToString();

                        if (string.IsNullOrEmpty(savedValue) && HasNulls)
                            foundItem = true;

                        if (notFilteredValue == savedValue)
                            foundItem = true;
                    }//for

                    if (foundItem)
                    {
                        if (!list.ContainsKey(displayValue))
                            list.Add(displayValue, displayValue);
                    }
                    else
                    {
                        if (!list.ContainsKey(notFilteredValue))
                            list.Add(notFilteredValue, notFilteredValue);
                    }
                }//foreach

                // When nulls are present, the display text of a value item with an empty value is
                // added. hasTranslatedNull is set so that GetUniqueValues does not add a second
                // null entry.
                if (HasNulls)
                {
                    foundItem = false;
                    displayValue = "";
                    for (int i = 0; i < valueCount && !foundItem; i++)
                    {
                        displayValue = dataColumn.ValueItems.Values[i].DisplayValue.ToString();
                        savedValue = dataColumn.ValueItems.Values[i].Value.ToString();
                        if (string.IsNullOrEmpty(savedValue))
                            foundItem = true;
                    }//for

                    if (foundItem)
                    {
                        if (!list.ContainsKey(displayValue))
                        {
                            list.Add(displayValue, displayValue);
                            hasTranslatedNull = true;
                        }
                    }
                }
            }//if translated
            else
            {
                // Untranslated columns fill both lists through the FillFilterLists hook.
                FillFilterLists(dataColumn, list, checkedList);
            }
        }

        /// <summary>
        /// Same logic as the overload above, but the null flags come back through ref parameters,
        /// and the HasNulls and HasCheckedNulls properties are left untouched.
        /// </summary>
        internal void GetKeyValueList(C1DataColumn dataColumn, SortedList<object, string> list, SortedList<object, string> checkedList, ref bool hasNull, ref bool hasCheckedNull, ref bool hasTranslatedNull)
        {
            if (dataColumn.IsTranslated)
            {
                hasCheckedNull = FillSortedList(checkedList, dataColumn, cache: false, filteredOnly: true);

                int valueCount = dataColumn.ValueItems.Values.Count;
                List<string> notFilteredValues = new List<string>();
                hasNull = GetNotFilteredList(dataColumn, notFilteredValues);

                bool foundItem = false;
                string displayValue = "";
                string savedValue = "";
                foreach (string notFilteredValue in notFilteredValues)
                {
                    foundItem = false;
                    for (int i = 0; i < valueCount && !foundItem; i++)
                    {
                        displayValue = dataColumn.ValueItems.Values[i].DisplayValue.ToString();
                        savedValue = dataColumn.ValueItems.Values[i].Value.ToString();

                        if (string.IsNullOrEmpty(savedValue) & hasNull)
                            foundItem = true;

                        if (notFilteredValue == savedValue)
                            foundItem = true;
                    }//for

                    if (foundItem)
                    {
                        if (!list.ContainsKey(displayValue))
                            list.Add(displayValue, displayValue);
                    }
                    else
                    {
                        if (!list.ContainsKey(notFilteredValue))
                            list.Add(notFilteredValue, notFilteredValue);
                    }
                }//foreach

                if (hasNull)
                {
                    foundItem = false;
                    displayValue = "";
                    for (int i = 0; i < valueCount && !foundItem; i++)
                    {
                        displayValue = dataColumn.ValueItems.Values[i].DisplayValue.ToString();
                        savedValue = dataColumn.ValueItems.Values[i].Value.ToString();
                        if (string.IsNullOrEmpty(savedValue))
                            foundItem = true;
                    }//for

                    if (foundItem)
                    {
                        if (!list.ContainsKey(displayValue))
                        {
                            list.Add(displayValue, displayValue);
                            hasTranslatedNull = true;
                        }
                    }
                }
            }//if translated
            else
            {
                FillFilterLists(dataColumn, list, checkedList);
            }
        }

        /// <summary>
        /// Loads the localized null text only while the cache is empty. A value already set through
        /// SetNullString is returned unchanged.
        /// </summary>
        internal string GetNullString()
        {
            if (string.IsNullOrEmpty(_nullString))
            {
                IGridBase gridBase = this;
                gridBase.GetCulture();
                _nullString = Localization.Strings.NullString;
            }
            return _nullString;
        }

        /// <summary>
        /// Base defaults: no filter bar; the fill hooks add nothing and return false, meaning no
        /// nulls were found.
        /// </summary>
        internal virtual bool FilterBarVisible => false;

        internal virtual bool FillList(List<string> list, C1DataColumn dc)
        {
            return false;
        }

        internal virtual bool GetNotFilteredList(C1DataColumn dc, List<string> list)
        {
            return false;
        }

        internal virtual bool FillSortedList(SortedList<object, string> list, C1DataColumn dc, bool cache = true, bool filteredOnly = false)
        {
            return false;
        }

        internal virtual void FillFilterLists(C1DataColumn dc, SortedList<object, string> list, SortedList<object, string> checkedList)
        {           
        }

        /// <summary>
        /// Set by the first GetKeyValueList overload and read by GetUniqueValues when it decides on
        /// the null entry.
        /// </summary>
        internal bool HasNulls { get; set; }
        internal bool HasCheckedNulls { get; set; }

        #endregion
    }

    /// <summary>
    /// Remembers at most one raised element (its type, rectangle, column and row) at a time.
    /// isRaised records it, check repaints as the mouse moves, and remove clears it.
    /// </summary>
    internal class FlatModeHelper
	{


		View m_owner;
		PopupEnum m_popType;
		Rectangle m_raisedRect = Rectangle.Empty;
		int m_col = -1;
		int m_row = -1;

		internal FlatModeHelper(View owner)
		{
			m_owner = owner;
		}

		/// <summary>
		/// Clips the rectangle to the data area's right edge. It also clips to the bottom edge,
		/// except for column footers. For example, a rectangle ending at 520 against a data area
		/// ending at 500 loses 20 px of width. The element is recorded and true returned only when
		/// the mouse lies inside.
		/// </summary>
		internal bool isRaised(PopupEnum pop, Rectangle r, int col, int row)
		{
			bool ret = false;
			Point p = Control.MousePosition;
			p = m_owner.PointToClient(p);

			// limit rectangle at visible area bottom and right
			if (r.Right > m_owner.m_dataRect.Right)
				r.Width = m_owner.m_dataRect.Right - r.Left;
			if (pop != PopupEnum.ColFooter && r.Bottom > m_owner.m_dataRect.Bottom)
				r.Height = m_owner.m_dataRect.Bottom - r.Top;

			if (r.Contains(p))
			{
				ret = true;
				m_raisedRect = r;
				m_popType = pop;
				m_col = col;
				m_row = row;
			}
			return ret;
		}

		/// <summary>
		/// Hit-tests in a fixed order and stops at the first match: record selector, column header,
		/// column footer, then a cell with button text or a clicked button. The matching region is
		/// repainted.
		/// </summary>
		internal void check(Point p)
		{
			// if mouse is already on pop, nothing to do
			if (m_popType != PopupEnum.None && m_raisedRect.Contains(p))
			{
				return;
			}

			// otherwise invalidate old popup rect
			// to clear it
			if (m_popType != PopupEnum.None)
			{
				m_owner.Invalidate(m_raisedRect);
				m_popType = PopupEnum.None;
			}

			int row;
			if (m_owner.ClickedRowSelector(p, out row))
			{
				m_owner.InvalidateRecordSelectors(row);
				return;
			}

			int col;
			if ((col = m_owner.PointInColHeader(p)) >= 0)
			{
				m_owner.InvalidateColHeader(col);
				return;
			}

			if ((col = m_owner.PointInColFooter(p)) >= 0)
			{
				m_owner.InvalidateColFooter(col);
				return;
			}

			if (m_owner.ClickedCell(p, out row, out col))
			{
				C1DisplayColumn dc = (C1DisplayColumn)m_owner.m_columns[col];

				if (dc.ButtonText)
				{
					m_owner.InvalidateCell(row, col);
					return;
				}
				else if (dc.Button && m_owner.ClickButton(p, row, col))
				{
					m_owner.InvalidateCell(row, col);
					return;
				}
			}
		}

		/// <summary>
		/// Repaints the raised rectangle and forgets it; nothing happens when no element is raised.
		/// </summary>
		internal void remove()
		{
			if (m_popType != PopupEnum.None)
			{
				m_owner.Invalidate(m_raisedRect);
				m_popType = PopupEnum.None;
			}
		}
	}
}
