using System;
using System.Data;
using System.ComponentModel;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
#if ASPNET40
using WebGridCell = System.Web.UI.WebControls.TableCell;
using WebGridRow = System.Web.UI.WebControls.TableRow;
using WebGridCellCollection = System.Web.UI.WebControls.TableCellCollection;
using WebGridRowCollection = System.Web.UI.WebControls.GridViewRowCollection;
#endif
using System.Collections;
using System.Globalization;
using C1.Web.UI.Controls.C1GridView;
using System.Collections.Generic;
using System.Diagnostics;

    namespace C1.Web.UI.Controls.C1GridView
    {
        #region GroupRows

        /// <summary>
        /// Helper class processes the rendered C1GridView table.
        /// Makes adding and updating group rows quick and easy.
        /// </summary>
        internal class GroupRows
        {
            #region Struct

            struct _ExpandInfo
            {
                internal GroupInfo _groupInfo;
                internal Hashtable _ranges;
                internal _ExpandInfo(GroupInfo gi)
                {
                    _groupInfo = gi;
                    _ranges = new Hashtable();
                }
            }
            #endregion

            #region Fields
            private C1GridView _grid;
            private C1Table _table;
            private List<C1BaseField> _leaves;
            private int _groupIdx;
            private int _footerIdx;
            private bool _saveState;
            private ArrayList _expandInfos = new ArrayList();
            #endregion

            #region public
            /// <summary>
            ///
            /// </summary>
            /// <param name="grid"></param>
            /// <param name="table"></param>
            internal GroupRows(C1GridView grid, C1Table table)
            {
                _grid = grid;
                _table = table;
                _leaves = grid._leaves;
            }
            /// <summary>
            ///
            /// </summary>
            /// <param name="grid"></param>
            /// <param name="table"></param>
            /// <param name="savestate"></param>
            internal GroupRows(C1GridView grid, C1Table table, bool savestate)
            {
                _grid = grid;
                _table = table;
                _leaves = grid._leaves;
                _saveState = savestate;
            }
            /// <summary>
            ///
            /// </summary>
            internal void processGrouping()
            {
                int level = 1;

                // do Group merging
                if (!_grid.AutoGenerateColumns)
                {
                    for (int ig = 0; ig < _grid.GroupedColumns.Count; ig++)
                    {
                        C1Field col = _grid.GroupedColumns[ig];
                        GroupInfo gi = col.GroupInfo;
                        _ExpandInfo ei = new _ExpandInfo(gi);
                        _expandInfos.Add(ei);
                        int leafIdx = _leaves.IndexOf(col);

                        gi.Level = level;
                        this.processRowGroup(leafIdx, level++);
                    }
                }

                // do Row Group merging
                for (int ig = 0; ig < _leaves.Count; ig++)
                {
                    C1Field col = _leaves[ig] as C1Field;
                    if (col != null && col._groupInfo != null && !col.Grouped && col._groupInfo.Position != GroupPosition.None)
                    {
                        GroupInfo gi = col._groupInfo;
                        _ExpandInfo ei = new _ExpandInfo(gi);
                        _expandInfos.Add(ei);

                        col.GroupInfo.Level = level;
                        this.processRowGroup(ig, level++);
                    }
                }
            }

            internal void RestoreGroupingExpandInfos()
            {
                int level = 1;
                for (int i = 0; i < _grid.GroupedColumns.Count; i++)
                {
                    GroupInfo gi = _grid.GroupedColumns[i].GroupInfo;
                    if (gi.ExpandInfo.Count == 0)
                    {
                        _ExpandInfo ei = new _ExpandInfo(gi);
                        _expandInfos.Add(ei);
                        this.processRowGroup(_leaves.IndexOf(_grid.GroupedColumns[i]), level++);
                    }
                }
            }
            #endregion

            #region private

            /// <summary>
            ///
            /// </summary>
            /// <param name="cell"></param>
            /// <param name="level"></param>
            private void addIndent(TableCell cell, int level)
            {
                if (level > 0 && _grid.GroupIndent != Unit.Empty)
                {
                    double n = _grid.GroupIndent.Value * level;
                    Unit indent = new Unit(n, _grid.GroupIndent.Type);
                    cell.Style.Add((_grid.isRTL ? "padding-right" : "padding-left"), indent.ToString());
                }
            }
            /// <summary>
            ///
            /// </summary>
            /// <returns></returns>
            private int getFirstVisible()
            {
                int cols = _leaves.Count;
                if (_grid.GroupedColumns.Count > 0)
                {
                    for (int i = 0; i < cols; i++)
                    {
                        C1Field col = _leaves[i] as C1Field;
                        if (col != null && col.ParentVisibility)
                        {
                            if (_grid.GroupedColumns.IndexOf(col) < 0)
                                return i;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < cols; i++)
                    {
                        C1Field col = _leaves[i] as C1Field;
                        if (col != null && col.ParentVisibility)
                            return i;
                    }

                }
                return 0;
            }
            /// <summary>
            ///
            /// </summary>
            /// <param name="item"></param>
            private void hideRow(TableRow item)
            {
                if (!_grid.CallbackExpanding)
                    item.Style.Add("display", "none");
                else
                {
                    item.Visible = false;
                }
            }
            /// <summary>
            /// 分组核心代码
            /// </summary>
            /// <param name="col"></param>
            /// <param name="level"></param>
            private void processRowGroup(int col, int level)
            {
                _groupIdx = 0;
                _footerIdx = 0;
                if (col == -1)
                {
                    return;
                }

                GroupInfo gi = ((C1Field)_leaves[col]).GroupInfo;
                if (gi == null || gi.Position == GroupPosition.None)
                {
                    // no grouping specified on this column.
                    return;
                }

                TableRowCollection trc = _table.Rows;
                for (int i = 0; i < _table.Rows.Count; i++)
                {
                    C1GridViewRow row = (C1GridViewRow)_table.Rows[i];
                    if (row.RowType == C1GridViewRowType.DataRow)
                    {
                        CellRange cr = this.getGroupRange(i, col, level);

                        bool isRowShow = true;
                        bool isCollapsed = gi.OutlineMode == OutlineMode.StartCollapsed;
                        string key = C1GridViewRow.makeID(_groupIdx, C1GridViewRowType.GroupHeader, level);
                        if (gi.ExpandInfo.ContainsKey(key))
                        {
                            isCollapsed = !gi.ExpandInfo[key].IsExpanded;
                        }
                        if (isCollapsed || this._isParentCollapsed(cr, level))
                        {
                            if (!gi.GroupSingleRow && cr.r1 == cr.r2)
                            {
                                continue;
                            }
                            isRowShow = false;
                        }
                        if (!_saveState)
                        {
                            if (level > 0 && _grid.GroupIndent != Unit.Empty)
                            {
                                int firstVisCol = getFirstVisible();
                                for (int ir = cr.r1; ir <= cr.r2; ir++)
                                {
                                    TableCell cell = trc[ir].Cells[firstVisCol];
                                    addIndent(cell, level);
                                }
                            }
                            if (!gi.GroupSingleRow && cr.r1 == cr.r2)
                            {
                                continue;
                            }

                            C1GridViewRow newHdrRow;
                            C1GridViewRow newFtrRow;
                            //deal with footer
                            switch (gi.Position)
                            {
                                case GroupPosition.Header:
                                    {
                                        string key1 = C1GridViewRow.makeID(_groupIdx, C1GridViewRowType.GroupHeader, level);
                                        GroupRange groupRange1 = GroupRangeHelper.AddRange(gi, key1, cr, GroupPosition.Header);
                                        GroupRangeHelper.UpdateByRange(_leaves, groupRange1, level);

                                        Trace.WriteLine("Created state key: " + key1);
                                        if (gi.ExpandInfo.ContainsKey(key1))
                                        {
                                            Trace.WriteLine("Saving key");
                                            isRowShow = gi.ExpandInfo[key1].IsExpanded;
                                        }
                                        bool isParentCollapsed1 = _isParentCollapsed(cr, level);
                                        newHdrRow = buildGroupRow(gi, cr, true, level, isRowShow, isParentCollapsed1, key1);
                                        if (!isRowShow)
                                        {
                                            for (int y = cr.r1; y <= cr.r2; y++)
                                            {
                                                hideRow(trc[y]);
                                            }
                                        }
                                        else
                                        {
                                            if (this._grid.Page.IsCallback)
                                            {
                                                if (!isParentCollapsed1)
                                                {
                                                    for (int y = cr.r1; y <= cr.r2; y++)
                                                    {
                                                        trc[y].Visible = true;
                                                    }
                                                }
                                            }
                                        }
                                        trc.AddAt(cr.r1, newHdrRow);
                                        if (isParentCollapsed1)
                                        {
                                            hideRow(newHdrRow);
                                        }
                                        i = cr.r2 + 1;
                                    }
                                    break;
                                case GroupPosition.Footer:
                                    {
                                        string key1 = C1GridViewRow.makeID(_footerIdx, C1GridViewRowType.GroupFooter, level);
                                        GroupRange groupRange1 = GroupRangeHelper.AddRange(gi, key1, cr, GroupPosition.Footer);
                                        GroupRangeHelper.UpdateByRange(_leaves, groupRange1, level);
                                        newFtrRow = buildGroupRow(gi, cr, false, level, false, false, key1);
                                        trc.AddAt(cr.r2 + 1, newFtrRow);
                                        i = cr.r2 + 1;
                                        bool parentHide = false;
                                        for (int k = level; k > 0 && !parentHide; k--)
                                        {
                                            parentHide = this._isParentCollapsed(cr, k);
                                        }
                                        if (!parentHide)
                                            continue;
                                        hideRow(newFtrRow);
                                    }

                                    break;
                                case GroupPosition.HeaderAndFooter:
                                    {
                                        string key1 = C1GridViewRow.makeID(_groupIdx, C1GridViewRowType.GroupHeader, level);
                                        GroupRange groupRange1 = GroupRangeHelper.AddRange(gi, key1, cr, GroupPosition.HeaderAndFooter);
                                        GroupRangeHelper.UpdateByRange(_leaves, groupRange1, level);
                                        if (gi.ExpandInfo.ContainsKey(key1))
                                        {
                                            isRowShow = gi.ExpandInfo[key1].IsExpanded;
                                        }
                                        bool isParentCollapsed1 = this._isParentCollapsed(cr, level);
                                        newHdrRow = buildGroupRow(gi, cr, true, level, isRowShow, isParentCollapsed1, key1);
                                        newFtrRow = buildGroupRow(gi, cr, false, level, false, false, key1);
                                        if (!isRowShow)
                                        {
                                            for (int y = cr.r1; y <= cr.r2; y++)
                                            {
                                                hideRow(trc[y]);
                                            }
                                        }
                                        else
                                        {
                                            if (this._grid.Page.IsCallback)
                                            {
                                                if (!isParentCollapsed1)
                                                {
                                                    for (int y = cr.r1; y <= cr.r2; y++)
                                                    {
                                                        trc[y].Visible = true;
                                                    }
                                                }
                                            }
                                        }
                                        trc.AddAt(cr.r2 + 1, newFtrRow);
                                        if (isParentCollapsed1 || !isRowShow)
                                        {
                                            hideRow(newFtrRow);
                                        }
                                        trc.AddAt(cr.r1, newHdrRow);
                                        if (isParentCollapsed1)
                                        {
                                            hideRow(newHdrRow);
                                        }
                                        i = cr.r2 + 2;
                                    }
                                    break;
                                default:
                                    {
                                    }
                                    break;
                            }
                            continue;
                        }
                        else
                        {
                            if (!gi.GroupSingleRow && cr.r1 == cr.r2)
                            {
                                continue;
                            }

                            //deal with footer
                            switch (gi.Position)
                            {
                                case GroupPosition.Header:
                                    {
                                        _updateExpandedState(gi, cr, level, isRowShow);
                                        i = cr.r2;
                                        continue;
                                    }

                                case GroupPosition.Footer:
                                    {
                                        i = cr.r2;
                                        continue;
                                    }

                                case GroupPosition.HeaderAndFooter:
                                    {
                                        _updateExpandedState(gi, cr, level, isRowShow);
                                        i = cr.r2;
                                        continue;
                                    }

                                default:
                                    {
                                        continue;
                                    }
                            }
                        }
                    }
                }
            }


            /// <summary>
            ///
            /// </summary>
            /// <param name="cr"></param>
            /// <param name="level"></param>
            /// <returns></returns>
            private bool _isParentCollapsed(CellRange cr, int level)
            {
                if (_saveState)
                {
                    level -= 2;
                    if (level < 0)
                    {
                        return false;
                    }
                    _ExpandInfo lastInfo = ((_ExpandInfo)_expandInfos[level]);

                    foreach (DictionaryEntry kv in lastInfo._ranges)
                    {
                        CellRange cr1 = (CellRange)kv.Value;
                        if (cr.r1 >= cr1.r1 && cr.r1 <= cr1.r2)
                        {
                            string key = (string)kv.Key;
                            if (lastInfo._groupInfo.ExpandInfo.ContainsKey(key))
                            {
                                bool isExpanded = lastInfo._groupInfo.ExpandInfo[key].IsExpanded;
                                if (isExpanded)
                                {
                                    return this._isParentCollapsed(cr, level);
                                }
                                else
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (level > 1)
                    {
                        for (int i = cr.r1; i >= 0; i--)
                        {
                            C1GridViewRow row = (C1GridViewRow)_table.Rows[i];
                            if (row.RowType != C1GridViewRowType.DataRow && row._nodeLevel < level)
                            {
                                string key = row.ID;
                                bool isExpanded = true;
                                _ExpandInfo lastInfo = ((_ExpandInfo)_expandInfos[level - 2]);
                                if (key != null && lastInfo._groupInfo.ExpandInfo.ContainsKey(key))
                                {
                                    isExpanded = lastInfo._groupInfo.ExpandInfo[key].IsExpanded;
                                }
                                return !isExpanded;
                            }
                        }
                    }
                }
                return false;
            }

            /// <summary>
            ///
            /// </summary>
            /// <param name="group"></param>
            /// <param name="cr"></param>
            /// <param name="level"></param>
            /// <param name="isExpanded"></param>
            private void _updateExpandedState(GroupInfo group, CellRange cr, int level, bool isExpanded)
            {
                level -= 1;
                string key = C1GridViewRow.makeID(_groupIdx++, C1GridViewRowType.GroupHeader, level + 1);
                // add new group info
                if (!group.ExpandInfo.ContainsKey(key))
                {
                    group.ExpandInfo.Add(key, new GroupRange(isExpanded));
                }
                else
                {
                    group.ExpandInfo[key].IsExpanded = isExpanded;
                }

                // add cell  range, to mapping addition relation with parent
                _ExpandInfo lastInfo = ((_ExpandInfo)_expandInfos[level]);
                lastInfo._ranges.Add(key, cr);
            }

            /// <summary>
            /// find parent cr
            /// </summary>
            /// <param name="row"></param>
            /// <param name="level"></param>
            /// <returns></returns>
            private CellRange _getParentCellRange(int row, int level)
            {
                level -= 2;
                if (!_saveState || level < 0)
                {
                    return null;
                }
                _ExpandInfo lastInfo = ((_ExpandInfo)_expandInfos[level]);
                foreach (DictionaryEntry kv in lastInfo._ranges)
                {
                    CellRange cr = (CellRange)kv.Value;
                    if (row >= cr.r1 && row <= cr.r2)
                    {
                        return cr;
                    }
                }
                return null;
            }

            /// <summary>
            ///
            /// </summary>
            /// <param name="row"></param>
            /// <param name="col"></param>
            /// <param name="level"></param>
            /// <returns></returns>
            private CellRange getGroupRange(int row, int col, int level)
            {
                CellRange parentCR = this._getParentCellRange(row, level);

                TableRowCollection trc = _table.Rows;
                CellRange cr = new CellRange(row, col);
                C1GridViewRow r = (C1GridViewRow)trc[row];
                if (r.RowType != C1GridViewRowType.DataRow)
                {
                    return cr;
                }
                string ms = MergeRows.getMergeString(_leaves[col], trc[row].Cells[col]);
                cr.r2 = row;
                while (cr.r2 < trc.Count - 1)
                {
                    r = (C1GridViewRow)trc[cr.r2 + 1];
                    if (r.RowType != C1GridViewRowType.DataRow || (parentCR != null && cr.r2 + 1 > parentCR.r2) ||
                        MergeRows.getMergeString(_leaves[col], trc[cr.r2 + 1].Cells[col]) != ms)
                        break;
                    cr.r2++;
                }
                return cr;
            }
            /// <summary>
            ///
            /// </summary>
            /// <param name="col">用于计合计的列</param>
            /// <param name="colIndex">用于计合计的列索引</param>
            /// <param name="text">要分组的内容</param>
            /// <param name="cr"></param>
            /// <param name="trc"></param>
            /// <param name="groupCol">进行分组合计的列</param>
            /// <param name="rowType">行类型</param>
            /// <param name="rowState">行状态</param>
            /// <param name="key"></param>
            /// <returns></returns>
            private string getAggregate(C1BaseField col, C1Field groupCol, int colIndex, C1GridViewRowType rowType, C1GridViewRowState rowState, string text, CellRange cr, TableRowCollection trc, string key)
            {
                string r = string.Empty;
                if (col is C1Field && (col as C1Field).Aggregate == AggregateEnum.Custom)
                {
                    C1GridViewRow startGvr = (C1GridViewRow)trc[cr.r1];
                    C1GridViewRow endGvr = (C1GridViewRow)trc[cr.r2];
                    C1GroupTextEventArgs e = new C1GroupTextEventArgs(
                        (C1Field)col,
                        groupCol,
                        rowType,
                        text,
                        "&nbsp;",
                        startGvr.RowIndex,
                        endGvr.RowIndex
                        );
                    _grid.OnGroupAggregate(e);
                    r = e.Text;
                }
                else
                {
                    r = this.getAggregate(cr, colIndex, key);
                }
                return r;
            }

            /// <summary>
            ///
            /// </summary>
            /// <param name="group"></param>
            /// <param name="cr"></param>
            /// <param name="header"></param>
            /// <param name="level"></param>
            /// <param name="isExpanded"></param>
            /// <param name="isParentCollapsed"></param>
            /// <param name="key"></param>
            /// <returns></returns>
            private C1GridViewRow buildGroupRow(GroupInfo group, CellRange cr, bool header, int level, bool isExpanded, bool isParentCollapsed, string key)
            {

                C1Field col;
                TableRowCollection trc = _table.Rows;
                bool rowGroup = true;
                string text = cr.c1 > -1 ? MergeRows.getMergeString(_leaves[cr.c1], trc[cr.r1].Cells[cr.c1]) : "";

                string format = header ? group.HeaderText : group.FooterText;
                if (header && format.Length == 0 && group.Owner != null)
                {
                    format = group.Owner.HeaderText + ": {0}";
                }
                C1GridViewRowType rowtype = (header ? C1GridViewRowType.GroupHeader : C1GridViewRowType.GroupFooter);

                if (format == "Custom")
                {
                    C1GridViewRow startGvr = (C1GridViewRow)trc[cr.r1];
                    C1GridViewRow endGvr = (C1GridViewRow)trc[cr.r2];
                    col = (C1Field)_leaves[cr.c1];
                    C1GroupTextEventArgs e = new C1GroupTextEventArgs(
                        col,
                        group.Owner,
                        rowtype,
                        text,
                        "&nbsp;",
                        startGvr.RowIndex,
                        endGvr.RowIndex
                        );
                    _grid.OnGroupText(e);
                    format = e.Text;
                }
                else if (format != null && format.IndexOf("{0}") > -1)
                {
                    format = string.Format(format, text, _leaves[cr.c1].HeaderText, "{2}");
                }
                TableItemStyle style = header ? group._hdrStyle : group._ftrStyle;
                C1GridViewRow row;
                if (!header)
                {
                    row = new C1GridViewRow(_footerIdx++, -1, rowtype, C1GridViewRowState.Normal, style);
                }
                else
                {
                    row = new C1GridViewRow(_groupIdx++, -1, rowtype, C1GridViewRowState.Normal, style);
                }
                if (_grid.RowHeader.Visible)
                {
                    TableCell cell = new TableCell();
                    cell.Text = "&nbsp;";
                    row.Cells.Add(cell);
                }

                int c = (level > 0 ? level : cr.c1);
                row.ID += string.Format("-{0}", c);
                row._nodeLevel = c;

                int idx = 0;
                if (!rowGroup)
                {
                    for (; idx < cr.c1; idx++)
                    {
                        row.Cells.Add(new TableCell());
                    }
                    for (; idx < _leaves.Count && !_leaves[idx].ParentVisibility; idx++)
                    {
                        C1Field col1 = _leaves[idx] as C1Field;
                        if (col1 != null && col1.Aggregate != AggregateEnum.None)
                        {
                            break;
                        }
                        else
                        {
                            row.Cells.Add(new TableCell());
                        }
                    }
                }

                TableCell cell1 = new TableCell();
                row.Cells.Add(cell1);
                idx++;
                if (!_leaves[cr.c1].ParentVisibility)
                {
                    cell1.HorizontalAlign = (_grid.isRTL ? HorizontalAlign.Right : HorizontalAlign.Left);
                }

                if (header && group.OutlineMode != OutlineMode.None)
                {
                    bool bCollapsed = !isExpanded || isParentCollapsed;
                    string imgurl = string.Empty;
                    string cssname = string.Empty;
                    if (bCollapsed)
                    {
                        imgurl = group.CollapsedImageUrl;
                        cssname = "C1ImageGroupExpand";
                    }
                    else
                    {
                        imgurl = group.ExpandedImageUrl;
                        cssname = "C1ImageGroupCollapse";
                    }
                    if (!string.IsNullOrEmpty(imgurl))
                    {
                        imgurl = this._grid.ResolveClientUrl(imgurl);
                    }
                    HtmlGenericControl div = new HtmlGenericControl("div");
                    if (!String.IsNullOrEmpty(imgurl))
                    {
                        Image img = new Image();
                        img.ImageUrl = imgurl;
                        img.Style.Add("cursor", "pointer");
                        img.GenerateEmptyAlternateText = true;
                        img.AlternateText = bCollapsed ? "expand" : "collapse";
                        div.Controls.Add(img);
                    }
                    else
                    {
                        div.Attributes.Add("class", cssname);
                        div.Controls.Add(new LiteralControl("&nbsp;"));
                    }

                    div.Attributes.Add("onclick", string.Format("$find(\"{0}\").handleExpanding(event)", this._grid.ClientID));
                    cell1.Controls.Add(div);
                }

                Label label = new Label();

                //content part
                int offset = 0;
                col = cr.c1 > -1 ? (C1Field)_leaves[cr.c1] : null;
                if (col != null && col.Aggregate != AggregateEnum.None)
                {
                    string aggregateString = getAggregate(col, group.Owner, cr.c1, rowtype, C1GridViewRowState.Normal, text, cr, trc, key);
                    offset = 1;
                    if (format != null && format.IndexOf("{2}") > -1)
                        format = string.Format(format, "", "", aggregateString);
                    else
                        format = format + " " + aggregateString;
                }
                label.Text = format;
                cell1.Controls.Add(label);

                addIndent(cell1, level - 1);

                int totalCovered = 0;

                if (rowGroup)
                {
                    totalCovered = offset;
                    idx = this._grid.RowHeader.Visible ? 1 : 0;
                    for (; idx < cr.c1; idx++)
                    {
                        if (_leaves[idx].ParentVisibility)
                            totalCovered++;
                    }
                    idx = cr.c1 + offset;
                    for (; idx < _leaves.Count; idx++)
                    {
                        C1Field col1 = _leaves[idx] as C1Field;
                        if (col1 != null && col1.Aggregate != AggregateEnum.None)
                        {
                            break;
                        }
                        else
                        {
                            if (_leaves[idx].ParentVisibility)
                                totalCovered++;
                        }
                    }
                }
                else
                {
                    totalCovered = 1;
                    for (; idx < _leaves.Count; idx++)
                    {
                        C1Field col1 = _leaves[idx] as C1Field;
                        if (col1 != null && col1.Aggregate != AggregateEnum.None)
                        {
                            break;
                        }
                        else
                        {
                            totalCovered++;
                        }
                    }

                }
                cell1.ColumnSpan = totalCovered;

                for (; idx < _leaves.Count; idx++)
                {
                    if (_leaves[idx].ParentVisibility)
                    {
                        TableCell cell2 = new TableCell();
                        cell2.Text = getAggregate(_leaves[idx], group.Owner, idx, rowtype, C1GridViewRowState.Normal, text, cr, trc, key);
                        row.Cells.Add(cell2);
                    }
                }

                row.setOwner(_grid);
                C1GridViewRowEventArgs grae = new C1GridViewRowEventArgs(row);
                _grid.OnRowCreated(grae);

                return row;
            }
            /// <summary>
            ///
            /// </summary>
            /// <param name="col"></param>
            /// <returns></returns>
            private string getFormatString(C1Field col)
            {
                string format = string.Empty;
                C1BoundField boundcol = col as C1BoundField;
                if (boundcol != null)
                {
                    format = boundcol.DataFormatString;
                }
                else
                {
                    C1ButtonField btcol = col as C1ButtonField;
                    if (btcol != null)
                    {
                        format = btcol.DataTextFormatString;
                    }
                    else
                    {
                        C1HyperLinkField hlcol = col as C1HyperLinkField;
                        if (hlcol != null)
                        {
                            format = hlcol.DataTextFormatString;
                        }
                    }
                }
                return format;
            }
            /// <summary>
            /// 计算各种合计
            /// </summary>
            /// <param name="cr">合计（汇总）行的范围</param>
            /// <param name="colIndex">被合计的列</param>
            /// <param name="key"></param>
            /// <returns></returns>
            private string getAggregate(CellRange cr, int colIndex, string key)
            {
                C1Field col = _leaves[colIndex] as C1Field;
                if (!_leaves[colIndex].ParentVisibility || col == null || (col != null && col.Aggregate == AggregateEnum.None))
                {
                    return "&nbsp;";
                }
                Tally tally = new Tally();
                tally.FormatString = getFormatString(col);
                C1BoundField boundCol = col as C1BoundField;
                TableRowCollection trc = _table.Rows;

                for (int i = cr.r1; i <= cr.r2; i++)
                {
                    C1GridViewRow row = trc[i] as C1GridViewRow;
                    if (row == null || boundCol == null || boundCol.DataField.Length == 0)
                    {
                        tally.Add(MergeRows.getMergeString(col, trc[i].Cells[colIndex]));
                    }
                    else
                    {
                        tally.Add(
                            (string)boundCol._values[row.RowIndex]
                            );
                    }
                }
                if (col.Aggregate == AggregateEnum.Percent)
                {
                    return CalculatePercentAggregate(tally, key, colIndex);
                }
                return tally.GetValueString(col.Aggregate);
            }

            /// <summary>
            ///
            /// </summary>
            /// <param name="tally"></param>
            /// <param name="key"></param>
            /// <param name="colIdx"></param>
            /// <returns></returns>
            private string CalculatePercentAggregate(Tally tally, string key, int colIdx)
            {
                string s = string.Empty;
                if (tally.HasNumbers)
                {  // only handle if string is a number
                    double total = tally.GetValue(AggregateEnum.Sum);
                    double parentTotal;
                    double percent = 1;

                    GroupRange groupRange = GroupRangeHelper.SearchGroupRange((C1Field)this._leaves[colIdx], key);
                    string parentKey =
                        GroupRangeHelper.GetParentGroupSum((C1Field)this._leaves[colIdx], key, out parentTotal);
                    if (parentKey.Length > 0 && parentKey != key && parentTotal != 0)
                        percent = total / parentTotal;
                    string format = tally.FormatString;
                    if (format == null || format.Length == 0)
                    {
                        format = "{0}={1:P}";
                        s = string.Format(
                            CultureInfo.CurrentCulture.NumberFormat, format, total, percent);
                    }
                    else
                    {
                        string percentString = string.Format(
                            CultureInfo.CurrentCulture.NumberFormat, "{0:P}", percent);
                        s = string.Format(
                            CultureInfo.CurrentCulture.NumberFormat, format, percentString);
                    }

                    // add data for later percent calculation
                    if (groupRange != null && groupRange.Sum == -1)
                        groupRange.Sum = total;
                }
                return s;
            }
            #endregion
        }
        #endregion

        #region Range Helpers

        [TypeConverter(typeof(GroupRange.GroupRangeConverter))]
        internal class GroupRange
        {
            public bool IsExpanded;
            public GroupPosition GroupPosition;

            public static bool operator ^(GroupRange a, GroupRange b)
            {
                return a.Start >= b.Start && !(a.End > b.End);
            }

            public double Value = -1;
            public int End = -1;
            public int Start = -1;
            public double Sum = -1;

            public GroupRange() { }

            public GroupRange(bool expanded)
            {
                IsExpanded = expanded;
            }

            public GroupRange(bool expanded, int start, int end, double sum, GroupPosition position)
            {
                IsExpanded = expanded;
                Start = start;
                End = end;
                Sum = sum;
                GroupPosition = position;
            }

            public override string ToString()
            {
                return Start.ToString() + '-' + End.ToString();
            }

            internal class GroupRangeConverter : TypeConverter
            {
                public GroupRangeConverter()
                {
                }

                public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
                {
                    return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
                }

                public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
                {
                    return base.CanConvertTo(context, destinationType);
                }

                public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
                {
                    if (value is string)
                    {
                        return Restore((string)value);
                    }
                    return base.ConvertFrom(context, culture, value);
                }

                public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
                {
                    if (destinationType == typeof(string))
                    {
                        return Persist((GroupRange)value);
                    }
                    return base.ConvertTo(context, culture, value, destinationType);
                }

                public static string Persist(GroupRange value)
                {
                    return value.IsExpanded.ToString();
                }

                public static GroupRange Restore(string value)
                {
                    return new GroupRange(bool.Parse(value));
                }
            }
        }

        internal sealed class GroupRangeHelper
        {
            public static GroupRange AddRange(GroupInfo group, string key, CellRange cr, GroupPosition position)
            {
                GroupRange range = null;

                if (group.ExpandInfo.ContainsKey(key))
                {
                    range = group.ExpandInfo[key] as GroupRange;
                }
                else
                {
                    range = new GroupRange((group.OutlineMode == OutlineMode.StartExpanded), cr.r1, cr.r2, -1, position);
                    group.ExpandInfo.Add(key, range);
                }

                if (range != null)
                {
                    int start = cr.r1;
                    int end = cr.r2;

                    if (position == GroupPosition.HeaderAndFooter)
                        end += 2;
                    if (position == GroupPosition.Footer || position == GroupPosition.Header)
                        end++;

                    range.Start = start;
                    range.End = end;
                    range.GroupPosition = position;

                    if (group.Owner != null && group.Owner.Owner != null)
                    {
                        List<C1BaseField> cols = group.Owner.GridOwner._leaves;
                        for (int i = 0; i < cols.Count; i++)
                        {
                            C1Field col = cols[i] as C1Field;
                            if (col != null && col.Aggregate == AggregateEnum.Percent
                                && !col.GroupInfo.ExpandInfo.ContainsKey(key))
                            {
                                col.GroupInfo.ExpandInfo.Add(key, new GroupRange(range.IsExpanded,
                                                                                 range.Start, range.End, -1,
                                                                                 range.GroupPosition));
                            }
                        }
                    }
                }
                return range;
            }

            public static int ContentEnd(GroupRange value)
            {
                if (value.Start == -1)
                    return -1;
                switch (value.GroupPosition)
                {
                    case GroupPosition.Footer:
                    case GroupPosition.HeaderAndFooter:
                        return value.End - 1;
                    default:
                        return value.End;
                }
            }

            public static int ContentStart(GroupRange value)
            {
                if (value.Start == -1)
                    return -1;
                switch (value.GroupPosition)
                {
                    case GroupPosition.Header:
                    case GroupPosition.HeaderAndFooter:
                        return value.Start + 1;
                    default:
                        return value.Start;
                }
            }

            public static string GetParentGroupSum(C1Field col, string key, out double value)
            {
                value = double.NaN;

                string iter_key = "";

                GroupRange thisRange = SearchGroupRange(col, key);
                int dif = int.MaxValue;

                string ret = string.Empty;

                GroupInfo gi = col.GroupInfo;
                if (gi != null)
                {
                    IEnumerator skeys = gi.ExpandInfo.Keys.GetEnumerator();
                    while (skeys.MoveNext())
                    {
                        iter_key = (string)skeys.Current;
                        GroupRange otherRange = gi.ExpandInfo[iter_key];
                        if (thisRange != otherRange && thisRange ^ otherRange && otherRange.Sum != -1)
                        {
                            int newDif = otherRange.End - otherRange.Start;
                            if (newDif < dif)
                            {
                                dif = newDif;
                                value = otherRange.Sum;
                                ret = iter_key;
                            }
                        }
                    }
                }
                return double.IsNaN(value) ? "" : ret;
            }

            public static GroupRange SearchGroupRange(C1Field col, string key)
            {
                if (col != null && col.GroupInfo != null)
                {
                    if (!col.GroupInfo.ExpandInfo.ContainsKey(key))
                        return null;
                    return col.GroupInfo.ExpandInfo[key] as GroupRange;
                }
                return null;
            }

            public static void UpdateByRange(List<C1BaseField> cols, GroupRange range, int level)
            {
                for (int i = 0; i < cols.Count; i++)
                {
                    C1Field col = cols[i] as C1Field;
                    GroupInfo gi = col != null ? col._groupInfo : null;
                    if (gi != null)
                    {
                        foreach (GroupRange thisrange in gi.ExpandInfo.Values)
                        {
                            if (thisrange != range) //exclude self
                            {
                                int effect = range.GroupPosition == GroupPosition.HeaderAndFooter ? 2 : 1;
                                if (thisrange.Start >= range.Start)
                                {
                                    if (!(thisrange.GroupPosition == GroupPosition.Footer &&
                                          thisrange.Start == range.Start))
                                        thisrange.Start += effect;
                                }
                                if (thisrange.End >= range.Start)
                                {
                                    thisrange.End += effect;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
