/*
 * Extends a grid split so its rows can be shown grouped by one or more columns, with collapsible
 * group header and footer rows, aggregates and date-range captions. BuildGroups scans the source
 * rows once per grouping level and turns runs of equal group text into a tree of group rows, whose
 * childRows hold deeper groups or data rows. Only the opened parts of that tree are spliced into
 * Rows, by ToggleGroupRow, which also repeats each toggle in peer views that have the same cached
 * row count. The data access, editing, error, selection and painting overrides map a position in
 * Rows to a source row through each data row's ordinal and handle group rows themselves; they
 * cache aggregates and captions per group until a refresh or removal clears them. Row removal and
 * insertion patch ordinals and group ranges in place instead of rebuilding, and a static
 * first-time flag shared by all instances decides when InitializeRows rebuilds.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
namespace Grid.Editing
{
    /// <summary>
    /// Once the view is grouped, positions in Rows and source row indexes differ: each data row
    /// carries its source index as ordinal, and each group row carries its source range in
    /// startIndex and endIndex. Many overrides below translate between the two, and the first
    /// visible column's heading, footer, filter cell and tooltip area are widened over an indent
    /// whose width grows with the number of grouped columns.
    /// </summary>
    internal class GroupedView: C1.Win.C1TrueDBGrid.Split
    {
        /// <summary>
        /// Top level of the group tree. BuildGroups fills it with level-0 group rows, or with plain
        /// rows when nothing is grouped, and copies them into Rows; nested groups and data rows
        /// live only in each group's childRows until they are opened.
        /// </summary>
        private C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList gdViewRows;
        /// <summary>
        /// Static, so one flag is shared by every GroupedView. InitializeRows does its work only
        /// while the flag is true, and SortOn clears it while a sort is applied, so any
        /// InitializeRows call made in that window is skipped.
        /// </summary>
        private static bool m_FirstTime = true;
        /// <summary>
        /// True only while BeginColumnMove is calling columnMoving. While it is set, InsertionPos
        /// and DisplayInsertionPoint use the group-drag rules here instead of the base column-drag
        /// rules.
        /// </summary>
        private bool m_ColumnResizing;
        /// <summary>
        /// Whether the drop marker sits on the right side of MoveToColumn. MoveDisplayColumn then
        /// inserts one position further (tocol 1), and InsertionPos reports the opposite value.
        /// </summary>
        private bool gdIndicatorRight;
        /// <summary>
        /// Re-entry guard for BuildGroups, set while the tree is being rebuilt and cleared at its
        /// end.
        /// </summary>
        private bool m_DisplayColumns;
        /// <summary>
        /// Ordinal of the last data row made current through SetCurrentCell. SetCurrentRowIndex
        /// returns early when it is asked for this same ordinal, and SortOn resets the field to 0.
        /// </summary>
        private int gdLastCurrentRow;
        /// <summary>
        /// Set on a peer view while ToggleGroupRow repeats a toggle in it, so that the peer does
        /// not pass the toggle on to other views again.
        /// </summary>
        private bool m_SyncCurrentCell;
        /// <summary>
        /// Set during the peer-syncing stage of ToggleGroupRow; any ToggleGroupRow call on this
        /// view during that stage returns at once.
        /// </summary>
        private bool m_ExpandingGroupRow;
        /// <summary>
        /// While true, ToggleGroupRow skips its own UpdateLayout and InvalidateHost. ExpandAll and
        /// CollapseAll set it so that the layout is redone once after every group has been toggled.
        /// </summary>
        private bool m_FetchingGroupsAndAggregates;

        /// <summary>
        /// Construct an instance of a Split object.
        /// </summary>
        internal GroupedView()
        {
            // The parameterless and grid constructors start with an empty group tree, which
            // BuildGroups fills later.
            gdViewRows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(this);
            yv = new C1.Win.C1TrueDBGrid.C1DisplayColumnCollection(this);
        }

        internal GroupedView(C1.Win.C1TrueDBGrid.C1TrueDBGrid drape0) : base(drape0)
        {
            gdViewRows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(this);
            yv = new C1.Win.C1TrueDBGrid.C1DisplayColumnCollection(this);
        }

        internal GroupedView(C1.Win.C1TrueDBGrid.BaseGrid.View drape0) : base(drape0)
        {
            gdViewRows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(this);
            // When the source is another GroupedView, the new lists are built from that view's
            // gdViewRows and Rows, so the new view starts from the source's top-level tree and
            // visible row list.
            if (drape0 is GroupedView)
            {
                gdViewRows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(this, ((GroupedView)drape0).gdViewRows);
                Rows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(this, ((GroupedView)drape0).Rows);
            }
        }

        internal override void Attach(C1.Win.C1TrueDBGrid.BaseGrid.Frame drape0)
        {
            base.Attach(drape0);

            // groupIndexes holds indexes into Columns. Any entry whose data column is not yet in
            // GroupedColumns is appended there, so the grid's grouped list matches the attached
            // layout.
            if (groupIndexes != null)
            {
                for (int i = 0, loopTo = groupIndexes.Length - 1; i <= loopTo; i++)
                {
                    C1.Win.C1TrueDBGrid.C1DisplayColumn dc = Columns[groupIndexes[i]];
                    if (this.GroupedColumns().IndexOf(dc.DataColumn) == -1)
                    {
                        // This case might happen if the structure of the grid
                        // changed after the callback was made but before
                        // the cache is attached
                        this.GroupedColumns().AddGrouped(dc.DataColumn);
                    }
                }
            }
            // Handlers are hooked after the grouping has been restored, so later GroupInfo edits
            // on data columns trigger a relayout through OnGroupInfoChanged.
            HookGroupInfoHandlers();
        }

        internal override void attachStyleHandlers()
        {
            base.attachStyleHandlers();
            // This subscription is paired with the removal in DetachStyleHandlers; a style change
            // then only invalidates the group area.
            zz.StyleChanged += this.OnStyleChanged;
        }

        internal override void DetachStyleHandlers()
        {
            base.DetachStyleHandlers();
            zz.StyleChanged -= this.OnStyleChanged;
        }

        private void OnStyleChanged(object obj, global::App.Grid.Styles.StyleChangedEventArgs e)
        {
            InvalidateRect(this.GroupArea());
        }

        private void OnGroupInfoChanged(object sender, EventArgs e)
        {
            // A change to any column's grouping settings redoes the layout and repaints the host;
            // the group tree itself is not rebuilt here.
            UpdateLayout(false);
            InvalidateHost();
        }

        private void HookGroupInfoHandlers()
        {
            if (Grid != null)
            {
                // Subscribes OnGroupInfoChanged to the GroupInfo of each entry in Grid.sh; nothing
                // happens while the view has no grid. Attach and InitializeColumns both call this,
                // and each call adds another subscription.
                for (int i = 0, loopTo = Grid.sh.Count - 1; i <= loopTo; i++)
                {
                    // hookup the groupinfo changed event on all data columns
                    Grid.sh[i].GroupInfo.GroupInfoChanged += this.OnGroupInfoChanged;
                }
            }
        }

        internal override void InitializeColumns(C1.Win.C1TrueDBGrid.C1DataColumnCollection drape0)
        {
            base.InitializeColumns(drape0);
            HookGroupInfoHandlers();
        }

        private void RenumberRows()
        {
            // Gives each row its position as ordinal, so that without grouping the position and
            // the source row index agree. With AllowAddNew the last row is the add-new row; it
            // keeps the ordinal it already has, which AddRow sets to -1.
            int count = Rows.Count;
            if (AllowAddNew)
                count -= 1;

            for (int i = 0; i < count; i++)
                Rows[i].ordinal = i;
        }

        internal override void InitializeRows(int drape0)
        {
            // Runs only while the shared first-time flag is set. The flag is set to true again at
            // the end, so this path also runs on later calls unless SortOn has cleared it in the
            // meantime.
            if (this.IsFirstTime())
            {
                base.InitializeRows(drape0);
                // gdViewRows is recreated if it is absent, because BuildGroups clears and refills
                // it.
                if (gdViewRows == null) {
                    gdViewRows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(this);
                }

                // With grouped columns the visible list is replaced by the group tree; otherwise
                // the base rows only need their ordinals renumbered.
                if (this.GroupedColumns() != null && this.GroupedColumns().Count != 0)
                    BuildGroups();
                else
                    RenumberRows();
                this.SetFirstTime(true);
            }
        }

        /// <summary>
        /// Removes from Rows the rows that follow the group row at index, one per entry of
        /// collection. Every removal is at index + 1, so only the total count matters. An opened
        /// nested group adds its own child count through the recursive call. Example: collection
        /// holds an opened group with 2 children plus 1 data row; the recursion removes 2 rows and
        /// the outer loop 2 more, which are exactly the nested group row, its 2 children and the
        /// data row. Returns at once if the row at index is not a group row.
        /// </summary>
        private void RemoveChildRows(int index, C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList collection)
        {
            C1.Win.C1TrueDBGrid.GroupRow gr = Rows[index] as C1.Win.C1TrueDBGrid.GroupRow;
            if (gr == null)
                return;

            // Remove the existing rows
            for (int i = 0; i < collection.Count; i++)
            {
                // Get the existing row
                C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = collection[i];

                if (vr is C1.Win.C1TrueDBGrid.GroupRow)
                {
                    // we have a new group row here, let's check if the grouprow is opened
                    gr = (C1.Win.C1TrueDBGrid.GroupRow)vr;
                    // Footer rows are never treated as open groups, so their childRows, which hold
                    // the same data rows as the header's, are not counted a second time. An opened
                    // nested group is marked closed, so it shows collapsed when it reappears.
                    if (gr.Opened && gr.RowType != C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow)
                    {
                        // it is opened, we need to remove it's child rows
                        this.RemoveChildRows(index, gr.childRows);
                        gr.Opened = false;
                    }
                }

                // Remove the existing row
                Rows.RemoveAt(index + 1);
            }
        }

        /// <summary>
        /// Places only the direct children of a closed, non-footer group row right after it; their
        /// own children stay out until they are toggled. index is advanced before each call, so the
        /// children are passed positions index + 1, index + 2 and so on, in order. The caller sets
        /// Opened afterwards.
        /// </summary>
        private void InsertChildRows(int index)
        {
            C1.Win.C1TrueDBGrid.GroupRow gr = (C1.Win.C1TrueDBGrid.GroupRow)Rows[index];
            if (gr == null || gr.Opened || gr.RowType == C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow)
                return;
            C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList myVector = gr.childRows;

            for (int i = 0; i < myVector.Count; i++)
            {
                Rows.a(index += 1, myVector[i]);
            }
        }

        /// <summary>
        /// Only index -1, the all-rows callback from ExpandGroupRow, gets past the guard. Rows are
        /// visited from last to first because expanding row i inserts rows after i, which leaves
        /// every lower index still to be visited in place.
        /// </summary>
        private void ExpandAll(int index, bool expand)
        {
            if (index < -1)
                return;

            int count = Rows.Count - 1;

            // We want to prevent the the resulting grid from being empty
            // during the expand/collapse as this can confuse the
            // selection bar and the grid's scrollbar. At the end of the
            // expand/collapse all, we want to sync them up.
            try
            {
                // ToggleGroupRow reads this flag to skip its per-toggle layout. The finally block
                // restores the flag and redoes the layout once, even if a toggle throws.
                m_FetchingGroupsAndAggregates = true;

                for (int i = count; i >= 0; i += -1)
                    ExpandGroupRow(i, expand);
            }
            finally
            {
                m_FetchingGroupsAndAggregates = false;
                this.UpdateLayout(false);

                // Fix the grid's selection bar and scrollbar to be in sync again
                InvalidateHost();
            }
        }

        /// <summary>
        /// A negative index means every group and is sent to ExpandAll, which acts only for -1. For
        /// a single row, a closed non-footer group row is opened; when childrenOpened is true its
        /// direct children are then visited from last to first, each recursing, so the whole
        /// subtree opens.
        /// </summary>
        protected internal override void ExpandGroupRow(int index, bool childrenOpened)
        {
            if (index < 0)
            {
                // expand all callback
                ExpandAll(index, childrenOpened);
                return;
            }
            C1.Win.C1TrueDBGrid.GroupRow gr = Rows[index] as C1.Win.C1TrueDBGrid.GroupRow;
            if (gr == null || gr.Opened || gr.RowType == C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow)
                return;
            ToggleGroupRow(index);

            if (childrenOpened)
            {
                // After the toggle the children sit at index + 1 onward. Example: a group at 4
                // with 3 children gives beginRow 5 and endRow 7; rows 7, 6 and 5 are visited in
                // that order, so expanding one of them does not shift the ones still to be
                // visited.
                int beginRow = index + 1;
                int endRow = beginRow + gr.childRows.Count - 1;
                for (int i = endRow; i >= beginRow; i += -1)
                    ExpandGroupRow(i, childrenOpened);
            }
        }

        /// <summary>
        /// Uses the same guard and reverse walk as ExpandAll: collapsing row i removes only rows
        /// after it, so lower indexes stay valid. Opened nested groups inside a collapsed group are
        /// marked closed by RemoveChildRows as they are removed.
        /// </summary>
        private void CollapseAll(int index)
        {
            if (index < -1)
                return;

            try
            {
                m_FetchingGroupsAndAggregates = true;
                for (int i = Rows.Count - 1; i >= 0; i += -1)
                    CollapseGroupRow(i);
            }
            finally
            {
                m_FetchingGroupsAndAggregates = false;
                this.UpdateLayout(false);

                // Fix the grid's selection bar and scrollbar to be in sync again
                InvalidateHost();
            }
        }

        /// <summary>
        /// Negative indexes go to CollapseAll. Otherwise only an opened group row is toggled;
        /// footer rows pass through to ToggleGroupRow, which returns for them.
        /// </summary>
        protected internal override void CollapseGroupRow(int index)
        {
            if (index < 0)
            {
                // collapse all callback
                CollapseAll(index);
                return;
            }
            C1.Win.C1TrueDBGrid.GroupRow gr = Rows[index] as C1.Win.C1TrueDBGrid.GroupRow;
            if (gr == null || gr.Opened == false)
                return;
            ToggleGroupRow(index);
        }

        /// <summary>
        /// Edit mode is left before a toggle only when no filter is active; with a filter active
        /// the toggle goes ahead without calling ExitEdit.
        /// </summary>
        private bool ShouldExitEdit()
        {
            return !FilterActive;
        }

        /// <summary>
        /// Opens a closed group row or closes an open one at a position in Rows, after leaving edit
        /// mode and letting the grid cancel through BandEventArgs. Indexes past the end, rows that
        /// are not group rows, footer rows, and calls made while this view is syncing its peers are
        /// all ignored.
        /// </summary>
        internal void ToggleGroupRow(int index)
        {
            if (m_ExpandingGroupRow || index >= Rows.Count)
                return;

            // Leave editing before the grouprow is expanded or collapsed
            if (this.ShouldExitEdit() && !ExitEdit())
                return;

            C1.Win.C1TrueDBGrid.GroupRow gr = Rows[index] as C1.Win.C1TrueDBGrid.GroupRow;
            if (gr == null)
                return;

            if (gr.RowType == C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow)
                return;
            // The current Opened state decides whether args goes to Grid.a or Grid.b. In both
            // cases, a Cancel set on args stops the toggle before any row moves.
            C1.Win.C1TrueDBGrid.BandEventArgs args = new C1.Win.C1TrueDBGrid.BandEventArgs(index);
            if (gr.Opened)
                // firing the CollapsingGroup event
                Grid.a(args);
            else
                // firing the ExpandingGroup event
                Grid.b(args);

            // See if the grouprow expansion/collapsion is cancelled.
            if (args.Cancel)
                return;

            ClearAllStyleCaches();

            // grab all the child rows for this grouprow
            C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList collection = gr.childRows;
            // Rows are moved while Opened still holds the old state. InsertChildRows relies on
            // this, because it returns at once for a group that is already marked open.
            if (gr.Opened)
                RemoveChildRows(index, collection);
            else
                InsertChildRows(index);

            // update the group state
            gr.Opened = !gr.Opened;
            ResetTopBottomRow();

            // A collapse leaves fewer rows, so a current row past the new end is pulled back to
            // MaxRows - 1.
            if (CurrentRow > MaxRows - 1)
                CurrentRow = MaxRows - 1;

            // Skipped during ExpandAll and CollapseAll, which redo the layout once at the end.
            if (!m_FetchingGroupsAndAggregates)
            {
                // Update the visible row list to reflect the 
                // inserted/removed row
                this.UpdateLayout(false);
                InvalidateHost();
            }

            // The guard stays set while peers are toggled, blocking any ToggleGroupRow call on
            // this view until the loop below ends.
            m_ExpandingGroupRow = true;
            if (!m_SyncCurrentCell)
            {
                // keep the other splits showing the same rows in sync
                foreach (GroupedView s in Grid.rx)
                {
                    // Only peers whose cachedRowCount equals this view's are toggled, at the same
                    // index. Each peer's m_SyncCurrentCell is set for the call and then restored,
                    // so the peer does not pass the toggle on. The foreach casts every entry of
                    // Grid.rx to GroupedView.
                    if (s == this || s.cachedRowCount != cachedRowCount)
                        continue;
                    bool oldSyncing = s.m_SyncCurrentCell;
                    s.m_SyncCurrentCell = true;
                    s.ToggleGroupRow(index);
                    s.m_SyncCurrentCell = oldSyncing;
                }
            }
            m_ExpandingGroupRow = false;
        }

        /// <summary>
        /// With a filter active the base decides for every row, group rows included; otherwise
        /// positions outside Rows and group rows get no cell button.
        /// </summary>
        internal override bool RenderButtonOnRow(int index)
        {
            // Render button if we have a query filter
            if (this.FilterActive)
                return base.RenderButtonOnRow(index);

            if (index < 0 || index > Rows.Count - 1)
                return false;
            if (Rows[index] is C1.Win.C1TrueDBGrid.GroupRow)
                return false;

            return base.RenderButtonOnRow(index);
        }

        /// <summary>
        /// Clicks on group rows, or on positions outside Rows, are refused before the base sees
        /// them.
        /// </summary>
        internal override bool ClickButton(Point p, int rowIndex, int colIndex)
        {
            if (rowIndex < 0 || rowIndex > Rows.Count - 1)
                return false;
            if (Rows[rowIndex] is C1.Win.C1TrueDBGrid.GroupRow)
                return false;
            return base.ClickButton(p, rowIndex, colIndex);
        }

        /// <summary>
        /// A press on a group row toggles it only when the point lies in the expander rectangle
        /// from GetGroupRowRects. The base handler runs afterwards in every case.
        /// </summary>
        internal override void OnMouseDown(MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            int rowIndex;
            if (RowAt(p, out rowIndex)) {
                int idx = rowIndex;
                if (Rows[idx] is C1.Win.C1TrueDBGrid.GroupRow) {
                    Rectangle r;
                    Rectangle tmp;
                    Rectangle tmp2;
                    Rectangle tmp3;
                    this.GetGroupRowRects(rowIndex, out r, out tmp, out tmp2, out tmp3);
                    if (r.Contains(p)) {
                        ToggleGroupRow(idx);
                    }
                }
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Width of the indent left of the first column: one cq.Width per grouped column. Example:
        /// 3 grouped columns with a cq.Width of 16 give 48. GetGroupRowRects, the heading, footer
        /// and filter rectangles, and needsHorzSB all build on this value.
        /// </summary>
        internal override int GetLeftStartPos()
        {
            return this.GroupedColumns().Count * cq.Width;
        }

        internal override bool needsHorzSB()
        {
            // The indent counts toward the content width, so a horizontal scrollbar is needed once
            // the columns plus the indent exceed the data area.
            return TrailingEdge + this.GetLeftStartPos() > DataArea.Width;
        }

        /// <summary>
        /// Clears the group-drag mode together with the base resize state.
        /// </summary>
        internal override void ResetResize()
        {
            m_ColumnResizing = false;
            base.ResetResize();
        }

        /// <summary>
        /// In group-drag mode the answer comes from gdIndicatorRight instead of x and origin: it is
        /// true when the marker is on the left.
        /// </summary>
        internal override bool InsertionPos(int x, Point origin)
        {
            // if m_ColumnResizing = False, we treat it as if it normal
            // column drag & drop
            if (!m_ColumnResizing)
                return base.InsertionPos(x, origin);

            return !gdIndicatorRight;
        }

        /// <summary>
        /// In group-drag mode this draws the marker over column HIndex and decides
        /// gdIndicatorRight; otherwise the base draws the marker.
        /// </summary>
        internal override void DisplayInsertionPoint(int HIndex, Point boo)
        {
            if (m_ColumnResizing)
            {
                // SetHostCursor is given Cursors.No. TryGroupColumn and columnDropped return early
                // when Grid.Cursor equals Cursors.No. The rest of this method still runs.
                if (base.IsValidInsertion(HIndex, boo) == false) {
                    this.SetHostCursor(System.Windows.Forms.Cursors.No);
                }

                // we're scrolling our split to the left
                if (HIndex >= 0 && PartialColumn(HIndex)) {
                    // A partly visible target column is scrolled into view with the marker hidden,
                    // and Grid.Update repaints before the marker is drawn again.
                    this.HideMoveIndicator();
                    this.EnsureColumnVisible(HIndex);
                    Grid.Update();
                }

                if (HIndex >= 0 && !PartialColumn(HIndex))
                {
                    // rightCol is the last visible column, or FrozenIndex when columns are frozen;
                    // that column can take the right-side marker.
                    int rightCol = FindPrevVisibleColumn(Columns.Count - 1);
                    if (FrozenIndex > -1)
                        rightCol = FrozenIndex;

                    if (HIndex != MoveToColumn || HIndex == rightCol)
                    {
                        // When the pointer stays on rightCol, the marker moves to the right once
                        // the pointer passes two-thirds of the heading. Example: a heading at Left
                        // 100 with Width 90 gives 90 / 3 * 2 = 60 in integer math, so sideBar is
                        // 160 and an X of 170 puts the marker on the right.
                        if (HIndex == rightCol && HIndex == MoveToColumn) {
                            gdIndicatorRight = false;

                            // when it gets to the right most column, since we want to drop it, we need to handle this case
                            Rectangle r = GetColumnHeadingRect(HIndex);
                            int sideBar = r.Left + r.Width / 3 * 2;
                            if (boo.X > sideBar) {
                                gdIndicatorRight = true;
                            }
                        }

                        MoveToColumn = HIndex;
                        DrawColMoveIndicator(HIndex, boo);
                    } else {
                        // Staying on the same column, when it is not rightCol, always puts the
                        // marker on its left.
                        MoveToColumn = HIndex;
                        gdIndicatorRight = false;
                        DrawColMoveIndicator(HIndex, boo);
                    }
                }
            } else {
                base.DisplayInsertionPoint(HIndex, boo);
            }
        }

        /// <summary>
        /// Records dc's position as the move source and runs columnMoving(pt) with group-drag mode
        /// on, so the marker rules above apply during that call only.
        /// </summary>
        internal void BeginColumnMove(Point pt, C1.Win.C1TrueDBGrid.C1DataColumn dc)
        {
            m_ColumnResizing = true;
            MoveFromColumn = Columns.IndexOf(dc);
            columnMoving(pt);
            m_ColumnResizing = false;
        }

        /// <summary>
        /// Uses the current mouse position mapped into client coordinates, not e. Over the group
        /// area, the column at MoveFromColumn is handed to Grid.columnMoving; anywhere else the
        /// base handles the drag.
        /// </summary>
        internal override void columnMoving(object sender, MouseEventArgs e)
        {
            Point p = System.Windows.Forms.Control.MousePosition;
            p = base.ToClientPoint(p);
            if (this.GroupArea().Contains(p))
            {
                Grid.columnMoving(Columns[MoveFromColumn]);
            } else {
                base.columnMoving(sender, e);
            }
        }

        /// <summary>
        /// Inserts dc's display column again at from + tocol, where tocol is 0 or 1 from
        /// gdIndicatorRight, and then removes the original, whose index grows by one when the
        /// insertion lands before it. Example: idx 5, from 2, tocol 0: insert at 2, the original
        /// moves to 6, RemoveAt(6). Example: idx 1, from 3, tocol 1: insert at 4, then RemoveAt(1)
        /// leaves the column at 3.
        /// </summary>
        private void MoveDisplayColumn(C1.Win.C1TrueDBGrid.C1DataColumn dc, int from, int tocol)
        {
            // Removes the column from one location and inserts it in another
            int idx = Columns.IndexOf(dc);
            C1.Win.C1TrueDBGrid.C1DisplayColumn c = Columns[idx];

            Columns.Insert(tocol + from, c);
            if (idx <= from) {
                Columns.RemoveAt(idx);
            } else {
                Columns.RemoveAt(idx + 1);
            }
        }

        /// <summary>
        /// Ends the drag and returns false when the drop was refused through the No cursor or
        /// cancelled through GroupColMoveEventArgs. It returns true otherwise, including when the
        /// column is dropped back on itself while its GroupInfo.ColumnVisible is false; in that
        /// case nothing moves.
        /// </summary>
        internal bool TryGroupColumn(Point p, C1.Win.C1TrueDBGrid.C1DataColumn dc)
        {
            MoveFromColumn = Columns.IndexOf(dc);
            EndColumnMove();
            if (Grid.Cursor == System.Windows.Forms.Cursors.No)
                return false;

            // we want to make sure we don't insert the same column into the group class
            if (VisibleCols == 0 || MoveFromColumn != MoveToColumn || Columns[MoveFromColumn].DataColumn.GroupInfo.ColumnVisible)
            {
                C1.Win.C1TrueDBGrid.GroupColMoveEventArgs e = new C1.Win.C1TrueDBGrid.GroupColMoveEventArgs(MoveToColumn, -1, Columns[MoveFromColumn], dc);
                Grid.a(e);
                if (e.Cancel)
                    return false;

                dc.ab = C1.Win.C1TrueDBGrid.SortDirEnum.None;

                // The same move is made in each view of Grid.rx, so the views keep one column
                // order.
                foreach (GroupedView s in Grid.rx)
                {
                    s.MoveDisplayColumn(dc, MoveToColumn, gdIndicatorRight ? 1 : 0);
                }
            }
            return true;
        }

        /// <summary>
        /// Like columnMoving, reads the live mouse position. Inside the group area it ends the drag
        /// and, unless the No cursor refuses the drop, passes the source column and its index to
        /// Grid.columnDropped.
        /// </summary>
        internal override void columnDropped(object sender, MouseEventArgs e)
        {
            // only need to check if we're dropping this into the real group area or not
            Point p = System.Windows.Forms.Control.MousePosition;
            p = base.ToClientPoint(p);

            if (this.GroupArea().Contains(p))
            {
                EndColumnMove();
                if (Grid.Cursor == System.Windows.Forms.Cursors.No)
                    return;

                Grid.columnDropped(Columns[MoveFromColumn], MoveFromColumn);
            } else {
                base.columnDropped(sender, e);
            }
        }

        /// <summary>
        /// Rebuilds the group tree from scratch over source rows 0 to MaxRows - 1 and shows its top
        /// level in Rows. It then resets the current row (and, unless ya is set, the current column
        /// and horizontal offset) and opens the levels that their OutlineMode allows.
        /// </summary>
        private void BuildGroups()
        {
            // avoid recursion
            if (m_DisplayColumns)
                return;
            else
                m_DisplayColumns = true;
            gdViewRows.Clear();
            BuildGroupLevel(gdViewRows, 0, base.MaxRows - 1, 0);
            Rows.Clear();
            // Rows is cleared and refilled with the top-level entries only; deeper rows enter Rows
            // only through InsertChildRows.
            for (int i = 0; i < gdViewRows.Count; i++)
                Rows.b(gdViewRows[i]);
            abs = 0;
            this.ResetTopBottomRow();
            CachedLeftCol = CachedRightCol = -1;
            CurrentRow = 0;
            if (!ya)
            {
                HorizontalOffset = 0;
                CurrentCol = 0;
            }

            // Levels are opened outermost first, so after level i has been opened, its level i + 1
            // group rows are already in Rows for the next pass. The first level set to
            // StartCollapsed ends the loop, leaving that level and every deeper one closed,
            // whatever their own mode.
            int count = this.GroupedColumns().Count;
            for (int i = 0, loopTo = count - 1; i <= loopTo; i++)
            {
                // check if this group needs to be expanded
                if (this.GroupedColumns()[i].GroupInfo.OutlineMode == C1.Win.C1TrueDBGrid.GroupOutlineModeEnum.StartCollapsed)
                    break; // we're collapsed, stop checking the next group
                for (int j = 0; j < Rows.Count; j++)
                {
                    C1.Win.C1TrueDBGrid.GroupRow row = Rows[j] as C1.Win.C1TrueDBGrid.GroupRow;
                    if (row == null || row.level != i)
                        continue;
                    // Rows inserted after j are level i + 1 groups or data rows, so the level
                    // check skips them as the scan goes on. Opened is set after InsertChildRows
                    // because that method returns at once for a group already marked open.
                    InsertChildRows(j);
                    row.Opened = true;
                }
            }

            this.UpdateLayout(false);
            InvalidateHost();
            m_DisplayColumns = false;
        }

        /// <summary>
        /// Clears the sort direction on every column other than x; grouped columns keep theirs.
        /// </summary>
        internal override void ClearSort(int x)
        {
            int count = Columns.Count;
            for (int i = 0, loopTo = count - 1; i <= loopTo; i++)
            {
                if (i != x && !Columns[i].Grouped)
                    Columns[i].y.ab = C1.Win.C1TrueDBGrid.SortDirEnum.None;
            }
        }

        /// <summary>
        /// When the view is grouped, sorting on a grouped column goes to the grid's own method.
        /// Sorting on any other column adds that column as the last key, after the conditions the
        /// grid builds for the grouped columns.
        /// </summary>
        internal override void SortOn(int colIndex)
        {
            // if we're grouped, we want to use the correct way of Sorting the grouped data
            if (this.GroupedColumns().Count > 0)
            {
                C1.Win.C1TrueDBGrid.C1DataColumn dc = Columns[colIndex].y;
                // If the data column is a grouped column, then we need to use the special method to sort
                if (this.GroupedColumns().IndexOf(dc) > -1)
                {
                    ((C1.Win.C1TrueDBGrid.C1TrueDBGrid)Grid).a(dc);
                } else {
                    // If the column is not grouped, we need to extend sort on all columns (grouped and non grouped).
                    IBindingListView blv = Grid.bi();
                    if (!(blv == null) && blv.SupportsAdvancedSorting) {
                        // If this grid does support advanced sorting 
                        // we'll also want to extend the sort on grouped columns.
                        System.ComponentModel.ListSortDescriptionCollection actualSorting = ((C1.Win.C1TrueDBGrid.C1TrueDBGrid)Grid).buildGroupedSortConditionCollection();
                        ClearSort(colIndex);
                        Grid.d(dc);
                        ListSortDirection dir = ListSortDirection.Ascending;
                        if (dc.ab == C1.Win.C1TrueDBGrid.SortDirEnum.Descending) {
                            dir = ListSortDirection.Descending;
                        }

                        // Example: 2 grouped sort descriptions give an array of 3, with the copies
                        // in slots 0 and 1 and this column in slot 2; its direction is read from
                        // dc.ab after Grid.d(dc) has run.
                        int sortCount = actualSorting.Count;
                        ListSortDescription[] newSortList = new ListSortDescription[sortCount + 1];
                        actualSorting.CopyTo(newSortList, 0);
                        newSortList[sortCount] = new ListSortDescription(dc.uu, dir);

                        actualSorting = new ListSortDescriptionCollection(newSortList);

                        // The shared first-time flag is cleared while the sort is applied and set
                        // again after InvalidateHost, so InitializeRows skips any call made in
                        // between. gdLastCurrentRow is reset so the stored ordinal no longer
                        // refers to the old row order.
                        this.SetFirstTime(false);
                        gdLastCurrentRow = 0;
                        Grid.a(actualSorting);
                    } else {
                        // if the binding source does not support advance sorting, 
                        // we will try our best to extend sorting on both grouped and nongrouped columns.
                        string actualSorting = ((C1.Win.C1TrueDBGrid.C1TrueDBGrid)Grid).buildGroupedSortCondition();
                        ClearSort(colIndex);
                        Grid.d(dc);
                        // Example: if buildGroupedSortCondition returns Region, dc.DataField is
                        // Amount and dc.ab is descending, the string passed to Grid.i is
                        // Region,Amount Desc.
                        actualSorting += "," + dc.DataField;
                        if (dc.ab == C1.Win.C1TrueDBGrid.SortDirEnum.Descending) {
                            actualSorting += " Desc";
                        }

                        this.SetFirstTime(false);
                        gdLastCurrentRow = 0;
                        Grid.i(actualSorting);
                    }

                    InvalidateHost();

                    // Resync everything
                    this.SetFirstTime(true);
                }
            } else {
                base.SortOn(colIndex);
            }
        }

        /// <summary>
        /// Appends one group row for source rows minRow to maxRow at level groupindex, then fills
        /// its childRows: with the next level's groups, or at the last level with one ViewRow per
        /// source row. With a Footer or HeaderAndFooter position, a footer GroupRow over the same
        /// range is appended last; at the last level its own childRows get the same data rows. A
        /// header row is created even for Footer-only positions, and IsValidGroupRow keeps such
        /// headers out of aggregates.
        /// </summary>
        private void AddGroup(C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList collection, int minRow, int maxRow, int groupindex, string strValue, C1.Win.C1TrueDBGrid.C1DisplayColumn dc)
        {
            C1.Win.C1TrueDBGrid.GroupPositionEnum position = dc.DataColumn.GroupInfo.Position;
            bool hasFooter = (position == C1.Win.C1TrueDBGrid.GroupPositionEnum.HeaderAndFooter || position == C1.Win.C1TrueDBGrid.GroupPositionEnum.Footer);

            // always add the group row first, then the children rows
            var gr = new C1.Win.C1TrueDBGrid.GroupRow(minRow, maxRow, strValue, groupindex, C1.Win.C1TrueDBGrid.RowTypeEnum.CollapsedGroupRow);
            collection.b(gr);
            // childRows is replaced after the row has been added; the child range below is read
            // back from gr.startIndex and gr.endIndex, not from minRow and maxRow.
            gr.childRows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(this);

            // If we have a footer, we need to place the footer row last in the child row collection
            // so that when the group is expanded, all the child rows are "above" the footer row
            C1.Win.C1TrueDBGrid.GroupRow gr2 = null;
            if (hasFooter)
            {
                gr2 = new C1.Win.C1TrueDBGrid.GroupRow(minRow, maxRow, strValue, groupindex, C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow);
                gr2.childRows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(this);
                gr2.groupTable = gr.groupTable;
            }

            // add all the child rows for that group
            if (groupindex + 1 < this.GroupedColumns().Count) {
                // inside this grouprow, there are the next level grouprows
                this.BuildGroupLevel(gr.childRows, gr.startIndex, gr.endIndex, groupindex + 1);
            } else {
                // last level - put in rows
                for (int index = gr.startIndex; index <= gr.endIndex; index++)
                {
                    C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRow();
                    // ordinal is the source row index that GetData, GetRawEditData and the error
                    // checks use for this row.
                    vr.ordinal = index;
                    gr.childRows.b(vr);

                    // See above, if we have footer, all the child rows are before the footer row
                    if (gr2 != null)
                        gr2.childRows.b(vr);
                }
            }
            // Add the footer row
            if (hasFooter)
                gr.childRows.b(gr2);
        }

        /// <summary>
        /// Steps back to the first of cdate's month by subtracting day - 1 days, then adds two
        /// months, so any inputdate from the first of the month after next onward matches. Example:
        /// a cdate on the 15th of month M gives the first of month M + 2 as the bound.
        /// </summary>
        private bool IsBeyondNextMonth(DateTime cdate, DateTime inputdate)
        {
            int day = cdate.Day;

            DateTime StartMonth = cdate.AddDays(-(day - 1));
            DateTime NextMonth = StartMonth.AddMonths(2);
            if (inputdate >= NextMonth) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Uses the same start-of-month step plus one month, with no upper bound. GetDateSpanText
        /// calls it only after IsBeyondNextMonth, so there it covers just the month after cdate's.
        /// </summary>
        private bool IsNextMonth(DateTime cdate, DateTime inputdate)
        {
            int day = cdate.Day;

            DateTime StartMonth = cdate.AddDays(-(day - 1));
            DateTime NextMonth = StartMonth.AddMonths(1);
            if (inputdate >= NextMonth) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Days since the Sunday that starts cdate's week, from Sunday 0 to Saturday 6; the week
        /// helpers subtract it to find that Sunday. Example: a Wednesday gives 3.
        /// </summary>
        private int GetDayOfWeekOffset(DateTime cdate)
        {
            int retVal = 0;
            switch (cdate.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    retVal = 0;
                    break;
                case DayOfWeek.Monday:
                    retVal = 1;
                    break;
                case DayOfWeek.Tuesday:
                    retVal = 2;
                    break;
                case DayOfWeek.Wednesday:
                    retVal = 3;
                    break;
                case DayOfWeek.Thursday:
                    retVal = 4;
                    break;
                case DayOfWeek.Friday:
                    retVal = 5;
                    break;
                case DayOfWeek.Saturday:
                    retVal = 6;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Matches the Sunday-to-Saturday week that starts 21 days after the Sunday of cdate's
        /// week, and only when that Sunday falls in the same month as inputdate. Example: for a
        /// Wednesday cdate, the window starts at cdate - 3 + 21 days and ends 6 days later.
        /// </summary>
        private bool IsThreeWeeksAway(DateTime cdate, DateTime inputdate)
        {
            // this function finds the sunday of three weeks ahead
            int offset = this.GetDayOfWeekOffset(cdate);
            DateTime THISWEEK = cdate.AddDays(-offset);
            THISWEEK = THISWEEK.AddDays(21);
            DateTime ThreeWeeksAway = THISWEEK.AddDays(6);
            if (THISWEEK.Month == inputdate.Month && inputdate >= THISWEEK && inputdate <= ThreeWeeksAway) {
                // input date is in 3rd week away
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as IsThreeWeeksAway with a 14-day step; the month test again compares the window's
        /// Sunday with inputdate.
        /// </summary>
        private bool IsTwoWeeksAway(DateTime cdate, DateTime inputdate)
        {
            // this function finds the sunday of two weeks ahead
            int offset = this.GetDayOfWeekOffset(cdate);
            DateTime THISWEEK = cdate.AddDays(-offset);
            THISWEEK = THISWEEK.AddDays(14);
            DateTime TwoWeeksAway = THISWEEK.AddDays(6);
            if (THISWEEK.Month == inputdate.Month && inputdate >= THISWEEK && inputdate <= TwoWeeksAway) {
                // input date is in the second week away
                return true;
            }

            return false;
        }

        /// <summary>
        /// The week after cdate's, from Sunday to Saturday, with no month test. GetDateSpanText
        /// checks it first, so such dates read Next Week even when they fall in the next month.
        /// </summary>
        private bool IsNextWeek(DateTime cdate, DateTime inputdate)
        {
            // this function finds the sunday of next week
            int offset = this.GetDayOfWeekOffset(cdate);
            DateTime THISWEEK = cdate.AddDays(-offset);
            THISWEEK = THISWEEK.AddDays(7);
            DateTime NextWeek = THISWEEK.AddDays(6);
            if (inputdate >= THISWEEK && inputdate <= NextWeek) {
                // input date is in next week
                return true;
            }

            return false;
        }

        /// <summary>
        /// The week before cdate's, from the Sunday 7 days earlier to the Saturday six days after
        /// it, again with no month test.
        /// </summary>
        private bool IsLastWeek(DateTime cdate, DateTime inputdate)
        {
            // this function finds the sunday of last week
            int offset = this.GetDayOfWeekOffset(cdate);
            DateTime THISWEEK = cdate.AddDays(-offset);
            THISWEEK = THISWEEK.AddDays(-7);
            DateTime LastWeek = THISWEEK.AddDays(6);
            if (inputdate >= THISWEEK && inputdate <= LastWeek) {
                // input date is in last week
                return true;
            }

            return false;
        }

        /// <summary>
        /// Here the month test compares the window's Sunday with cdate, not with inputdate, so the
        /// window only counts while that Sunday is still in cdate's month.
        /// </summary>
        private bool IsTwoWeeksAgo(DateTime cdate, DateTime inputdate)
        {
            // this function finds the sunday of two weeks ago
            int offset = this.GetDayOfWeekOffset(cdate);
            DateTime THISWEEK = cdate.AddDays(-offset);
            THISWEEK = THISWEEK.AddDays(-14);
            DateTime TwoWeeksAgo = THISWEEK.AddDays(6);
            if (THISWEEK.Month == cdate.Month && inputdate >= THISWEEK && inputdate <= TwoWeeksAgo) {
                // input date is two weeks ago
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as IsTwoWeeksAgo with a 21-day step back.
        /// </summary>
        private bool IsThreeWeeksAgo(DateTime cdate, DateTime inputdate)
        {
            // this function finds the sunday of thre weeks ago
            int offset = this.GetDayOfWeekOffset(cdate);
            DateTime THISWEEK = cdate.AddDays(-offset);
            THISWEEK = THISWEEK.AddDays(-21);
            DateTime Threeweeksago = THISWEEK.AddDays(6);
            if (THISWEEK.Month == cdate.Month && inputdate >= THISWEEK && inputdate <= Threeweeksago) {
                // input date is three weeks ago
                return true;
            }

            return false;
        }

        /// <summary>
        /// From the first of the previous month up to, but not including, the first of cdate's
        /// month.
        /// </summary>
        private bool IsLastMonth(DateTime cdate, DateTime inputdate)
        {
            int day = cdate.Day;

            DateTime ThisMonth = cdate.AddDays(-(day - 1));
            DateTime LastMonth = ThisMonth.AddMonths(-1);
            if (inputdate < ThisMonth && inputdate >= LastMonth) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// From the first of the month two before cdate's up to the first of cdate's month. This
        /// range overlaps IsLastMonth, which is checked first, so only dates in the month two back
        /// reach this result.
        /// </summary>
        private bool IsOlder(DateTime cdate, DateTime inputdate)
        {
            int day = cdate.Day;

            DateTime ThisMonth = cdate.AddDays(-(day - 1));
            DateTime TwoMonthsAgo = ThisMonth.AddMonths(-2);
            if (inputdate < ThisMonth && inputdate >= TwoMonthsAgo) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Today compares dates only, while Tomorrow and Yesterday need inputdate to equal cdate
        /// plus or minus one day exactly, time of day included; any other date is named by its
        /// DayOfWeek.
        /// </summary>
        private void GetDayText(DateTime cdate, DateTime inputdate, out string retString)
        {
            retString = string.Empty;
            if (cdate.Date == inputdate.Date) {
                retString = "Today";
            } else if (cdate.AddDays(1) == inputdate) {
                retString = "Tomorrow";
            } else if (cdate.AddDays(-1) == inputdate) {
                retString = "Yesterday";
            } else {
                retString = inputdate.DayOfWeek.ToString();
            }
        }

        /// <summary>
        /// Classifies inputdate against DateTime.Today by the first test that matches, in this
        /// order, so earlier labels win. Because Next Month is tested before the weeks away, Three
        /// Weeks Away and Two Weeks Away can only match dates still inside the current month. Dates
        /// that no test matches, such as dates in the current week that fall in the current month,
        /// get GetDayText's wording.
        /// </summary>
        private string GetDateSpanText(DateTime inputdate)
        {
            string GroupText = string.Empty;
            DateTime cdate = DateTime.Today;
            if (this.IsNextWeek(cdate, inputdate)) {
                GroupText = "Next Week";
            } else if (this.IsLastWeek(cdate, inputdate)) {
                GroupText = "Last Week";
            } else if (this.IsBeyondNextMonth(cdate, inputdate)) {
                GroupText = "Beyond Next Month";
            } else if (this.IsNextMonth(cdate, inputdate)) {
                GroupText = "Next Month";
            } else if (this.IsThreeWeeksAway(cdate, inputdate)) {
                GroupText = "Three Weeks Away";
            } else if (this.IsTwoWeeksAway(cdate, inputdate)) {
                GroupText = "Two Weeks Away";
            } else if (this.IsTwoWeeksAgo(cdate, inputdate)) {
                GroupText = "Two Weeks Ago";
            } else if (this.IsThreeWeeksAgo(cdate, inputdate)) {
                GroupText = "Three Weeks Ago";
            } else if (this.IsLastMonth(cdate, inputdate)) {
                GroupText = "Last Month";
            } else if (this.IsOlder(cdate, inputdate)) {
                GroupText = "Older";
            } else {
                this.GetDayText(cdate, inputdate, out GroupText);
            }
            return GroupText;
        }

        /// <summary>
        /// Key text that decides which source rows share a group. row is a source row index, so
        /// base.GetData is called and this class's GetData override, which looks the index up in
        /// Rows, is bypassed. A failed date conversion leaves the plain ToString text as the key.
        /// </summary>
        protected virtual string GetGroupText(int row, C1.Win.C1TrueDBGrid.C1DisplayColumn dc)
        {
            DateTime dt;
            object groupData = base.GetData(row, dc);
            string f = groupData.ToString();
            C1.Win.C1TrueDBGrid.GroupIntervalEnum interval = dc.DataColumn.GroupInfo.Interval;
            // we need to handle certain interval differently
            switch (interval)
            {
                // Alphabetical keeps only the first character, so values with the same first
                // character join one group. Date uses the current culture's short date, Month the
                // month name and year, and Year only the year.
                case C1.Win.C1TrueDBGrid.GroupIntervalEnum.Alphabetical:
                    if (f.Length > 1) {
                        f = f.Substring(0, 1);
                    }
                    break;
                case C1.Win.C1TrueDBGrid.GroupIntervalEnum.Date:
                    try { 
                        dt = Convert.ToDateTime(groupData, CultureInfo.CurrentCulture);
                        f = dt.ToString("d", CultureInfo.CurrentCulture);
                    } catch (Exception e) {
                    }
                    break;
                case C1.Win.C1TrueDBGrid.GroupIntervalEnum.DateSpan:
                    try { 
                        dt = Convert.ToDateTime(groupData, CultureInfo.CurrentCulture);
                        f = this.GetDateSpanText(dt);
                    } catch (Exception e) {
                    }
                    break;
                case C1.Win.C1TrueDBGrid.GroupIntervalEnum.Month:
                    try
                    {
                        dt = Convert.ToDateTime(groupData, CultureInfo.CurrentCulture);
                        f = dt.ToString("MMMM yyyy", CultureInfo.CurrentCulture);
                    }
                    catch (Exception e)
                    {
                    }
                    break;
                case C1.Win.C1TrueDBGrid.GroupIntervalEnum.Year:
                    try
                    {
                        dt = Convert.ToDateTime(groupData, CultureInfo.CurrentCulture);
                        f = dt.ToString("yyyy", CultureInfo.CurrentCulture);
                    }
                    catch (Exception e)
                    {
                    }
                    break;
                // For Custom, the key is args.Value after the GroupIntervalEventArgs has been
                // passed to Grid.a.
                case C1.Win.C1TrueDBGrid.GroupIntervalEnum.Custom:
                    C1.Win.C1TrueDBGrid.GroupIntervalEventArgs args = new C1.Win.C1TrueDBGrid.GroupIntervalEventArgs(row, dc, groupData);
                    Grid.a(args);
                    f = args.Value.ToString();
                    break;
            }
            return f;
        }

        /// <summary>
        /// Splits source rows minRow to maxRow into runs of equal group text and makes one group
        /// per run through AddGroup, which recurses for deeper levels. Only adjacent rows are
        /// compared, so equal keys end up in one group only when they are contiguous in the data.
        /// Example: texts A, A, B, A for rows 0 to 3 give the groups 0-1 (A), 2 (B) and 3 (A).
        /// </summary>
        private void BuildGroupLevel(C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList collection, int minRow, int maxRow, int groupindex)
        {
            // With no grouped columns, this produces plain rows with ordinals minRow to maxRow.
            if (this.GroupedColumns().Count == 0)
            {
                // no longer need grouping
                for (int i = minRow; i <= maxRow; i++)
                {
                    C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRow();
                    vr.ordinal = i;
                    collection.b(vr);
                }
                return;
            }
            C1.Win.C1TrueDBGrid.C1DataColumn drape1 = this.GroupedColumns()[groupindex];
            C1.Win.C1TrueDBGrid.C1DisplayColumn dc = Columns[drape1];
            string UserStringVal = this.GetGroupText(minRow, dc);
            for (int i = minRow, loopTo = maxRow; i <= loopTo; i++)
            {
                string stringval = this.GetGroupText(i, dc);

                // A changed key closes the previous run at i - 1 and starts a new one at i; the
                // last run is added after the loop.
                if (!stringval.Equals(UserStringVal))
                {
                    this.AddGroup(collection, minRow, i - 1, groupindex, UserStringVal, dc);
                    minRow = i;
                    UserStringVal = stringval;
                }
            }

            this.AddGroup(collection, minRow, maxRow, groupindex, UserStringVal, dc);
        }

        internal override bool isColMerge(int r, int col)
        {
            // always return false when the row is grouprow
            if (r < 0 || r >= Rows.Count || Rows[r] is C1.Win.C1TrueDBGrid.GroupRow)
                return false;
            return base.isColMerge(r, col);
        }

        /// <summary>
        /// A removed column is also dropped from the grid's grouped list.
        /// </summary>
        protected internal override void RemoveCol(C1.Win.C1TrueDBGrid.C1DataColumn col)
        {
            int index = this.GroupedColumns().IndexOf(col);
            if (index != -1)
                this.GroupedColumns().RemoveAt(index);
            base.RemoveCol(col);
        }

        /// <summary>
        /// Lays out the group row at a position: expander box, caption text, aggregate cell and
        /// border, mirrored for right-to-left. Example, left to right with 3 grouped columns and a
        /// cq.Width of 16: GetLeftStartPos is 48, so a level-1 row gets an indent of 48 - 16 = 32
        /// and its 16-wide expander starts 32 pixels left of the first visible cell.
        /// </summary>
        internal void GetGroupRowRects(int row, out Rectangle expanderRect, out Rectangle textRect, out Rectangle aggregateRect, out Rectangle borderRect)
        {
            C1.Win.C1TrueDBGrid.GroupRow gr = (C1.Win.C1TrueDBGrid.GroupRow)Rows[row];
            C1.Win.C1TrueDBGrid.C1DataColumn groupCol = this.GroupedColumns()[gr.level];
            C1.Win.C1TrueDBGrid.C1DisplayColumn dc = Columns[groupCol];
            expanderRect = textRect = GetCellRect(row, FindVisibleColumn(0));
            int indent;
            if (!IsRTL)
            {
                indent = GetLeftStartPos() - gr.level * cq.Width;
                expanderRect.X -= indent;
                expanderRect.Width = cq.Width;
            }
            else
            {
                indent = gr.level * cq.Width;
                expanderRect.Width = cq.Width;
                expanderRect.X = textRect.Right - expanderRect.Width - indent;
            }

            if (!IsRTL)
                textRect.X = expanderRect.Right;
            else
                textRect.Width -= indent;

            // The text runs to the right edge of the rightmost column shown, less one pixel. When
            // columns are frozen and GetLeftColIndex is negative, the frozen column's edge is used
            // instead.
            int rightCol = GetRightCol();
            if (FrozenIndex > -1 && GetLeftColIndex() < 0)
                rightCol = FrozenIndex;
            Rectangle rightRect = GetCellRect(row, rightCol);
            rightRect.Width--;
            if (!IsRTL)
            {
                textRect.Width = rightRect.Right - textRect.Left;
            }
            else
            {
                textRect.Width = textRect.Right - expanderRect.Width - rightRect.Left;
                textRect.X = rightRect.Left;
            }

            // aggregateRect is always the cell of display column 1 in this row.
            aggregateRect = GetCellRect(row, 1);
            borderRect = textRect;
            if (!gr.Opened)
            {
                // a closed group draws its border under the expander as well
                if (!IsRTL)
                {
                    borderRect.X = expanderRect.Left;
                    borderRect.Width = rightRect.Right - borderRect.Left;
                }
                else
                {
                    borderRect.X = rightRect.Left;
                    borderRect.Width = expanderRect.Right - rightRect.Left;
                }
            }

            // The border is widened by the column divider width, and in left-to-right mode it is
            // also moved left by that width.
            if (!IsRTL)
                borderRect.X -= dc.ColumnDivider.Width;
            borderRect.Width += dc.ColumnDivider.Width;
        }

        /// <summary>
        /// Paints the header part of a group or footer row: the expander (blank for footers), the
        /// caption and the border lines. Rows whose level is past the end of the grouped list are
        /// skipped.
        /// </summary>
        private void DrawGroupRowHeader(PaintEventArgs e, int row)
        {
            if (this.GroupedColumns().Count == 0)
                return;

            Rectangle cellRect = GetCellRect(row, FindVisibleColumn(0));
            C1.Win.C1TrueDBGrid.GroupRow gr = (C1.Win.C1TrueDBGrid.GroupRow)Rows[row];
            if (gr.level >= this.GroupedColumns().Count)
                return;

            C1.Win.C1TrueDBGrid.C1DataColumn groupCol = this.GroupedColumns()[gr.level];
            C1.Win.C1TrueDBGrid.C1DisplayColumn dc = Columns[groupCol];
            Rectangle expanderRect, textRect, aggregateRect, borderRect;
            this.GetGroupRowRects(row, out expanderRect, out textRect, out aggregateRect, out borderRect);
            C1.Win.C1TrueDBGrid.Style style = this.GetGroupSellaRex(gr, row, dc);
            C1.Win.C1TrueDBGrid.Styles.DrawCellFlags flags = C1.Win.C1TrueDBGrid.Styles.DrawCellFlags.All;
            string text;
            C1.Win.C1TrueDBGrid.Style textStyle;

            // With a Renderer, the flags it returns are inverted, so the drawing below covers only
            // what the renderer left out; only the text path without an aggregate passes these
            // flags on.
            if (Grid.Renderer != null)
            {
                // let the renderer draw first, then draw only what it left out
                bool isCurrent = row == CurrentRow;
                C1.Win.C1TrueDBGrid.GridRenderer.CellType cellType = C1.Win.C1TrueDBGrid.GridRenderer.CellType.Normal;
                if (isCurrent)
                    cellType = C1.Win.C1TrueDBGrid.GridRenderer.CellType.Highlight;
                flags = Grid.a(e.Graphics, cellRect, -1, row, 0, "", style, cellType);
                flags = C1.Win.C1TrueDBGrid.Styles.DrawCellFlags.All & ~flags;
            }

            if (gr.RowType != C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow)
                this.a(e.Graphics, style, expanderRect, gr.Opened);
            else
                style.a(e.Graphics, expanderRect, "");

            text = this.GetGroupRowDisplayText(row, dc);
            textStyle = style.f();
            // In right-to-left mode, Near and Far alignment are swapped on the text style; any
            // other alignment stays as it is.
            if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                C1.Win.C1TrueDBGrid.AlignHorzEnum align = style.HorizontalAlignment;
                if (align == C1.Win.C1TrueDBGrid.AlignHorzEnum.Near)
                    textStyle.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Far;
                else if (align == C1.Win.C1TrueDBGrid.AlignHorzEnum.Far)
                    textStyle.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Near;
            }

            // If the outermost grouped column has an aggregate, the caption is drawn into the
            // aggregate cell and the text area is painted empty. Otherwise the text is cut off at
            // the first visible column with an aggregate, and DrawGroupRow then draws those cells
            // over the row.
            if (this.GroupedColumns()[0].Aggregate != C1.Win.C1TrueDBGrid.AggregateEnum.None)
            {
                textStyle.a(e.Graphics, textRect, "");
                textStyle.a(e.Graphics, aggregateRect, text);
            }
            else
            {
                // the text stops at the first column that shows an aggregate
                int firstAggregateCol = -1;
                if (GetLeftColIndex() > -1)
                {
                    for (int col = GetLeftColIndex(); col <= GetRightCol() && firstAggregateCol == -1; col++)
                    {
                        C1.Win.C1TrueDBGrid.C1DisplayColumn column = Columns[col];
                        if (column.Visible && column.DataColumn.Aggregate != C1.Win.C1TrueDBGrid.AggregateEnum.None)
                            firstAggregateCol = col;
                    }
                }
                if (firstAggregateCol != -1)
                    textRect.Width = GetCellRect(row, firstAggregateCol).X - textRect.X;
                textStyle.a(e.Graphics, textRect, text, flags);
            }
            DrawCellLines(e, borderRect, dc);
        }

        /// <summary>
        /// Clips to the data area joined with the frozen area and draws the header. It then draws
        /// the visible aggregate columns over it: frozen columns 0 to FrozenIndex first, then the
        /// scrolling range from GetLeftColIndex to GetRightCol.
        /// </summary>
        private void DrawGroupRow(PaintEventArgs e, int row)
        {
            Rectangle clip = FrozenArea.IsEmpty ? DataArea : Rectangle.Union(FrozenArea, DataArea);
            e.Graphics.SetClip(clip);
            this.DrawGroupRowHeader(e, row);

            // draw the aggregate cells on top of the group row
            if (FrozenIndex > -1)
            {
                for (int col = 0; col <= FrozenIndex; col++)
                {
                    C1.Win.C1TrueDBGrid.C1DisplayColumn dc = Columns[col];
                    if (dc.Visible && dc.DataColumn.Aggregate != C1.Win.C1TrueDBGrid.AggregateEnum.None)
                        DrawCell(e, row, col);
                }
            }
            if (GetLeftColIndex() > -1)
            {
                for (int col = GetLeftColIndex(); col <= GetRightCol(); col++)
                {
                    C1.Win.C1TrueDBGrid.C1DisplayColumn dc = Columns[col];
                    if (dc.Visible && dc.DataColumn.Aggregate != C1.Win.C1TrueDBGrid.AggregateEnum.None)
                        DrawCell(e, row, col);
                }
            }
        }

        /// <summary>
        /// Style for a group row cell, including the current-row layer; ResolveGroupSellaRex can
        /// leave that layer out through ignoreCurrent.
        /// </summary>
        internal C1.Win.C1TrueDBGrid.Style GetGroupSellaRex(C1.Win.C1TrueDBGrid.GroupRow gr, int row, C1.Win.C1TrueDBGrid.C1DisplayColumn dc)
        {
            return this.ResolveGroupSellaRex(gr, row, dc, false);
        }

        /// <summary>
        /// Builds the style in layers, each applied after the previous one: the grouping column's
        /// footer or header style, the result of groupDc.Style.a for its cell text, dc's header or
        /// footer style when dc is a different column, the result of dc.Style.a, CurrentSellaRex
        /// for the current row unless ignoreCurrent is set, and finally, with FetchStyle on,
        /// FetchGroupSellaRexEventArgs carrying the style is passed to Grid.b.
        /// </summary>
        internal C1.Win.C1TrueDBGrid.Style ResolveGroupSellaRex(C1.Win.C1TrueDBGrid.GroupRow gr, int row, C1.Win.C1TrueDBGrid.C1DisplayColumn dc, bool ignoreCurrent)
        {
            bool isCurrent = row == CurrentRow;
            C1.Win.C1TrueDBGrid.SellaRexFlag flags = C1.Win.C1TrueDBGrid.SellaRexFlag.NormalCell;
            // If the grouped list holds null at this level, a style from dc's header style is
            // returned on its own.
            C1.Win.C1TrueDBGrid.C1DataColumn groupCol = this.GroupedColumns()[gr.level];
            if (groupCol == null)
                return dc.GroupHeaderStyle.f();

            C1.Win.C1TrueDBGrid.C1DisplayColumn groupDc = Columns[groupCol];
            bool isFooter = gr.RowType == C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow;
            C1.Win.C1TrueDBGrid.Style style = isFooter ? groupDc.GroupFooterStyle.f() : groupDc.GroupHeaderStyle.f();

            // MarqueeRow is added to flags for the current row; once added, it stays set for the
            // dc check and for the FetchStyle arguments.
            if (groupDc.Style.g())
            {
                if (isCurrent)
                    flags |= C1.Win.C1TrueDBGrid.SellaRexFlag.MarqueeRow;
                C1.Win.C1TrueDBGrid.Style specialStyle = null;
                string value = GetData(row, groupDc).ToString();
                if (groupDc.Style.a(out specialStyle, flags, value))
                    style.a(specialStyle, false);
            }

            if (groupDc != dc)
                style.a(isFooter ? dc.GroupFooterStyle : dc.GroupHeaderStyle, true);

            if (dc.Style.g())
            {
                if (isCurrent)
                    flags |= C1.Win.C1TrueDBGrid.SellaRexFlag.MarqueeRow;
                C1.Win.C1TrueDBGrid.Style specialStyle = null;
                string value = GetData(row, dc).ToString();
                if (dc.Style.a(out specialStyle, flags, value))
                    style.a(specialStyle, false);
            }

            if (isCurrent && !ignoreCurrent)
                style.a(CurrentSellaRex, false);

            if (dc.FetchStyle)
            {
                int splitIndex = Grid.rx.IndexOf(this);
                int colIndex = Columns.IndexOf(dc);
                C1.Win.C1TrueDBGrid.FetchGroupSellaRexEventArgs args = new C1.Win.C1TrueDBGrid.FetchGroupSellaRexEventArgs(flags, splitIndex, row, colIndex, style, dc, gr.GroupedText, gr.StartIndex, gr.EndIndex);
                Grid.b(args);
            }
            return style;
        }

        /// <summary>
        /// Group rows replace the base style entirely with the layered group style; other rows keep
        /// the base result.
        /// </summary>
        protected internal override C1.Win.C1TrueDBGrid.Style GetSellaRex(int row, int col, string text)
        {
            C1.Win.C1TrueDBGrid.Style style = base.GetSellaRex(row, col, text);
            if (row >= 0 && row < Rows.Count)
            {
                C1.Win.C1TrueDBGrid.GroupRow gr = Rows[row] as C1.Win.C1TrueDBGrid.GroupRow;
                if (gr != null)
                    style = this.GetGroupSellaRex(gr, row, Columns[col]);
            }
            return style;
        }

        /// <summary>
        /// Paints each internally visible row from the top row to the bottom row. Group rows go
        /// through DrawGroupRow; data rows draw their frozen cells clipped to FrozenArea, then
        /// their non-fixed scrolling cells clipped to DataArea.
        /// </summary>
        internal override void DrawCells(PaintEventArgs e)
        {
            if (Rows.Count > 0 && VisibleCols > 0)
            {
                ClipDataRect(e);
                for (int row = GetTopRow(); row <= GetBottomRow(); row++)
                {
                    if (row >= 0 && Rows[row].internalVisible)
                    {
                        if (Rows[row] is C1.Win.C1TrueDBGrid.GroupRow)
                        {
                            this.DrawGroupRow(e, row);
                        }
                        else
                        {
                            if (FrozenIndex > -1)
                            {
                                int firstCol = FindVisibleColumn(0);
                                e.Graphics.SetClip(FrozenArea);
                                for (int col = 0; col <= FrozenIndex; col++)
                                {
                                    DrawCell(e, row, col);
                                    // When the view is grouped, a one-pixel line is drawn on the
                                    // left edge of the first visible cell; the scrolling pass
                                    // below draws it only when nothing is frozen.
                                    if (col == firstCol && this.GroupedColumns().Count > 0)
                                    {
                                        Rectangle line = GetCellRect(row, col);
                                        line.Width = 1;
                                        DrawCellLines(e, line, Columns[col]);
                                    }
                                }
                            }

                            int leftCol = GetLeftColIndex();
                            if (leftCol > -1)
                            {
                                e.Graphics.SetClip(DataArea);
                                for (int col = leftCol; col <= GetRightCol(); col++)
                                {
                                    if (!Columns[col].Fixed)
                                    {
                                        DrawCell(e, row, col);
                                        if (FrozenIndex == -1 && col == GetLeftColIndex() && this.GroupedColumns().Count > 0)
                                        {
                                            Rectangle line = GetCellRect(row, col);
                                            line.Width = 1;
                                            DrawCellLines(e, line, Columns[col]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // DrawEmptyCells runs only without grouping and only when Grid.c1 is true.
            if (this.GroupedColumns().Count == 0 && Grid.c1)
                DrawEmptyCells(e);
        }

        /// <summary>
        /// Only ungrouped views draw the base's empty record selectors.
        /// </summary>
        internal override void DrawEmptyRecSelectors(PaintEventArgs e)
        {
            if (this.GroupedColumns().Count == 0)
                base.DrawEmptyRecSelectors(e);
        }

        /// <summary>
        /// Unless ya is set, no marquee is drawn while the current row is a group row; that row
        /// gets CurrentSellaRex through its style layers instead.
        /// </summary>
        internal override void DrawMarquee(PaintEventArgs e)
        {
            if (!ya)
            {
                int count = Rows.Count;
                if (count > 0 && CurrentRow <= count - 1 && Rows[CurrentRow] is C1.Win.C1TrueDBGrid.GroupRow)
                    return;
            }
            base.DrawMarquee(e);
        }

        /// <summary>
        /// When the leftmost shown column is the first visible one, the offset is the current
        /// cell's X, which leaves out the indent; once the view is scrolled right, the offset is 0.
        /// </summary>
        internal override int GetRowMarqueeOffset()
        {
            int offset = 0;
            int leftCol = GetLeftColIndex();
            if (leftCol == FindVisibleColumn(0))
                offset = CellRect(CurrentRow, leftCol).X;
            return offset;
        }

        /// <summary>
        /// Only the first visible column's heading changes: in left-to-right mode it is stretched
        /// left over the whole indent. Example: a heading at X 48 with width 80 and a 48 indent
        /// becomes X 0 with width 128.
        /// </summary>
        internal override Rectangle GetColumnHeadingRect(int col)
        {
            Rectangle rect = base.GetColumnHeadingRect(col);
            if (col != FindVisibleColumn(0))
                return rect;

            // the first column heading also covers the group indent
            if (!IsRTL)
            {
                int indent = GetLeftStartPos();
                rect.X -= indent;
                rect.Width += indent;
            }
            return rect;
        }

        /// <summary>
        /// Scans columns 0 to GetRightCol for the first visible one whose filter rectangle contains
        /// p. Because getFilterRect widens the first visible column over the indent, a click in the
        /// indent picks that column.
        /// </summary>
        protected override bool filterColumnAt(Point p, out int colIndex)
        {
            colIndex = -1;
            for (int col = 0; col <= GetRightCol(); col++)
            {
                if (Columns[col].Visible && getFilterRect(col).Contains(p))
                {
                    colIndex = col;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The footer of the first visible column is stretched over the indent; unlike the heading,
        /// its X also moves in right-to-left mode.
        /// </summary>
        internal override Rectangle GetColumnFooterRect(int col)
        {
            Rectangle rect = base.GetColumnFooterRect(col);
            if (col != FindVisibleColumn(0))
                return rect;

            int indent = GetLeftStartPos();
            rect.X -= indent;
            rect.Width += indent;
            return rect;
        }

        /// <summary>
        /// The filter cell of the first visible column also covers the indent: it is widened in
        /// both modes but moved left only in left-to-right mode.
        /// </summary>
        protected internal override Rectangle getFilterRect(int col)
        {
            Rectangle rect = base.getFilterRect(col);
            if (col != FindVisibleColumn(0))
                return rect;

            int indent = GetLeftStartPos();
            if (!IsRTL)
                rect.X -= indent;
            rect.Width += indent;
            return rect;
        }

        /// <summary>
        /// Feeds accumulator every data value under gr for column dc, walking nested groups depth
        /// first and skipping footer rows, whose children, if any, are the same data rows. For a
        /// Custom aggregate no rows are read: a GroupTextEventArgs is passed to Grid.b once and its
        /// Text goes to accumulator.c.
        /// </summary>
        internal void FillAggregateText(AggregateAccumulator accumulator, C1.Win.C1TrueDBGrid.GroupRow gr, C1.Win.C1TrueDBGrid.C1DisplayColumn dc)
        {
            if (dc.DataColumn.Aggregate == C1.Win.C1TrueDBGrid.AggregateEnum.Custom)
            {
                // custom aggregates are supplied by the application
                C1.Win.C1TrueDBGrid.GroupTextEventArgs args = new C1.Win.C1TrueDBGrid.GroupTextEventArgs(dc, gr.RowType, gr.groupedText, string.Empty, gr.startIndex, gr.endIndex);
                Grid.b(args);
                accumulator.c(args.Text);
                return;
            }

            C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList children = gr.childRows;
            int count = children.Count;
            for (int i = 0; i < count; i++)
            {
                C1.Win.C1TrueDBGrid.GroupRow child = children[i] as C1.Win.C1TrueDBGrid.GroupRow;
                if (child != null)
                {
                    if (child.RowType != C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow)
                        this.FillAggregateText(accumulator, child, dc);
                }
                else
                {
                    // Values come from GetRowRawEditData, which reads by the row's ordinal, so
                    // rows in closed groups are read even though they are not in Rows.
                    accumulator.b(this.GetRowRawEditData(children[i], dc).ToString());
                }
            }
        }

        /// <summary>
        /// Caption of the group or footer row at a position, or an empty string for other rows. The
        /// value comes from GetData, which gives the grouped text for the grouping column; it is
        /// replaced by its display value when the ValueItems reached through dc.y translate and the
        /// match is a string.
        /// </summary>
        internal string GetGroupRowDisplayText(int row, C1.Win.C1TrueDBGrid.C1DisplayColumn dc)
        {
            C1.Win.C1TrueDBGrid.GroupRow gr = Rows[row] as C1.Win.C1TrueDBGrid.GroupRow;
            if (gr == null)
                return "";

            string value = GetData(row, dc).ToString();
            C1.Win.C1TrueDBGrid.ValueItems items = dc.y.ValueItems;
            string text;
            if (items != null && items.Translate)
            {
                C1.Win.C1TrueDBGrid.ValueItem item = items.c(value);
                if (item != null && item.DisplayValue is string)
                    value = (string)item.DisplayValue;
            }

            text = gr.RowType == C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow ? dc.DataColumn.GroupInfo.FooterText : dc.DataColumn.GroupInfo.HeaderText;
            // Text equal to the localized Custom word is taken from args.Text once per row type
            // and stored in gr.rowTable. ClearGroupCaches empties that table, so the next call
            // fetches the text again.
            if (text == global::a.c.Documentation.LocalizedText.ary("Custom"))
            {
                // the text is asked from the application once and then cached
                if (gr.rowTable.Contains(gr.RowType))
                {
                    text = (string)gr.rowTable[gr.RowType];
                }
                else
                {
                    C1.Win.C1TrueDBGrid.GroupTextEventArgs args = new C1.Win.C1TrueDBGrid.GroupTextEventArgs(dc, gr.RowType, value, string.Empty, gr.startIndex, gr.endIndex);
                    Grid.a(args);
                    text = args.Text;
                    gr.rowTable[gr.RowType] = text;
                }
            }
            else if (text != null && text.IndexOf("{0}") > -1)
            {
                // Otherwise {0} in the text takes the value and {1} the column caption. Example:
                // {1}: {0} with the value East and the caption Region gives Region: East.
                text = string.Format(text, value, dc.DataColumn.Caption);
            }
            return text;
        }

        /// <summary>
        /// Both row helpers read through the base methods by vr.ordinal, bypassing this class's
        /// overrides that look positions up in Rows.
        /// </summary>
        internal object GetRowData(C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr, C1.Win.C1TrueDBGrid.C1DisplayColumn dc)
        {
            return base.GetData(vr.ordinal, dc);
        }

        internal object GetRowRawEditData(C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr, C1.Win.C1TrueDBGrid.C1DisplayColumn dc)
        {
            return base.GetRawEditData(vr.ordinal, dc);
        }

        /// <summary>
        /// Maps a position in Rows to its source row. A negative ordinal, such as the -1 that
        /// AddRow gives the add-new row, falls back to the position itself.
        /// </summary>
        internal override object GetRawEditData(int row, C1.Win.C1TrueDBGrid.C1DisplayColumn dc)
        {
            C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = Rows[row];
            return base.GetRawEditData(vr.ordinal < 0 ? row : vr.ordinal, dc);
        }

        /// <summary>
        /// A group row counts for aggregates only if its level indexes the grouped list and it is
        /// not the header of a group whose GroupInfo.Position is Footer, which AddGroup still
        /// creates. Example: with 2 grouped columns, levels 0 and 1 pass and level 2 fails.
        /// </summary>
        internal bool IsValidGroupRow(C1.Win.C1TrueDBGrid.GroupRow gr)
        {
            if (gr == null)
                return false;
            if (gr.Level < 0 || gr.Level > this.GroupedColumns().Count - 1)
                return false;

            C1.Win.C1TrueDBGrid.C1DataColumn groupCol = this.GroupedColumns()[gr.Level];
            if (gr.RowType != C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow && groupCol.GroupInfo.Position == C1.Win.C1TrueDBGrid.GroupPositionEnum.Footer)
                return false;
            return true;
        }

        /// <summary>
        /// The row position is looked up in Rows. Data rows read their source row. Group rows give
        /// the grouped text for any grouped column, a formatted aggregate for aggregate columns of
        /// valid group rows, and an empty string for every other column.
        /// </summary>
        internal override object GetData(int row, C1.Win.C1TrueDBGrid.C1DisplayColumn dc)
        {
            C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = Rows[row];
            if (vr is C1.Win.C1TrueDBGrid.GroupRow)
            {
                C1.Win.C1TrueDBGrid.GroupRow gr = (C1.Win.C1TrueDBGrid.GroupRow)vr;
                if (this.GroupedColumns().IndexOf(dc.DataColumn) != -1)
                    return gr.groupedText;

                C1.Win.C1TrueDBGrid.AggregateEnum aggregate = dc.DataColumn.Aggregate;
                if (aggregate != C1.Win.C1TrueDBGrid.AggregateEnum.None && this.IsValidGroupRow(gr))
                {
                    // aggregates are computed once per group and column
                    AggregateAccumulator accumulator = new AggregateAccumulator();
                    // The accumulator for dc is filled once and then cached in gr.groupTable.
                    // RefreshRow, through ClearGroupCaches, and ShrinkEnclosingGroups clear that
                    // table, so the value is rebuilt after edits or removals.
                    if (gr.groupTable.Contains(dc))
                    {
                        accumulator = (AggregateAccumulator)gr.groupTable[dc];
                    }
                    else
                    {
                        this.FillAggregateText(accumulator, gr, dc);
                        gr.groupTable.Add(dc, accumulator);
                    }

                    string value = aggregate == C1.Win.C1TrueDBGrid.AggregateEnum.Custom ? accumulator.a() : accumulator.b(aggregate).ToString();
                    // An AggregatesText containing {0} wraps the result of Grid.a, text without
                    // {0} replaces it, and an empty or null format leaves it unchanged. Example:
                    // Sum: {0} with a result of 42 gives Sum: 42.
                    string format = dc.DataColumn.GroupInfo.AggregatesText;
                    object result = ((C1.Win.C1TrueDBGrid.C1TrueDBGrid)Grid).a((object)value, row, dc.DataColumn);
                    if (!string.IsNullOrEmpty(format))
                    {
                        if (format.Contains("{0}"))
                            result = string.Format(format, result);
                        else
                            result = format;
                    }
                    return result;
                }
                return string.Empty;
            }
            return base.GetData(vr.ordinal < 0 ? row : vr.ordinal, dc);
        }

        /// <summary>
        /// The row argument is not used: only the current row's record selector is refreshed, and
        /// only while IsOverlayActive is true.
        /// </summary>
        internal override void DirtyRecordSelector(int row)
        {
            if (IsOverlayActive)
                RefreshRecordSelector(CurrentRow);
        }

        /// <summary>
        /// Makes current the data row whose source index is ordinal. Scanning Rows in order, the
        /// first closed group whose range holds ordinal is toggled and the search starts over, so
        /// nested groups open one level per pass; a toggle that leaves the group closed ends the
        /// search. A data row with a matching ordinal is selected through SetCurrentRow.
        /// </summary>
        internal override void SetCurrentRowIndex(int ordinal, bool flag = false)
        {
            // Returns at once when ordinal equals gdLastCurrentRow, the ordinal that
            // SetCurrentCell last recorded.
            if (gdLastCurrentRow == ordinal)
                return;

            int count = Rows.Count;
            int found = -1;
            for (int i = 0; i < count; i++)
            {
                C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = Rows[i];
                if (vr is C1.Win.C1TrueDBGrid.GroupRow)
                {
                    // open the closed group that holds the row, then try again
                    C1.Win.C1TrueDBGrid.GroupRow gr = (C1.Win.C1TrueDBGrid.GroupRow)vr;
                    if (!gr.Opened && ordinal >= gr.startIndex && ordinal <= gr.endIndex)
                    {
                        this.ToggleGroupRow(i);
                        if (!gr.Opened)
                            return;
                        SetCurrentRowIndex(ordinal, flag);
                        return;
                    }
                }
                else if (vr.ordinal == ordinal)
                {
                    found = i;
                    break;
                }
            }

            if (found != -1)
                SetCurrentRow(found, flag);
        }

        /// <summary>
        /// Moves the current cell to a row position and column col after leaving edit mode, with
        /// Grid.dv set true on entry and back to false on every return. A new column that allows
        /// focus always counts as a change. A group row becomes current once the Grid.ak and Grid.c
        /// checks pass; a data row records its ordinal in gdLastCurrentRow and becomes current only
        /// if Grid.e returns true for that ordinal.
        /// </summary>
        internal override void SetCurrentCell(int row, int col, bool raiseEvent = true)
        {
            Grid.dv = true;
            int oldRow = CurrentRow;
            int oldCol = CurrentCol;
            base.i = !ya || col != CurrentCol;
            if (!ExitEdit())
            {
                Grid.dv = false;
                return;
            }

            bool changed = false;
            if (CurrentCol != col && Columns[col].AllowFocus)
            {
                changed = true;
                CurrentCol = col;
            }

            C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = null;
            if (Rows.Count > 0)
            {
                vr = Rows[row];
                if (vr is C1.Win.C1TrueDBGrid.GroupRow)
                {
                    if (Grid.ak())
                    {
                        if (!Grid.c(true))
                        {
                            Grid.dv = false;
                            return;
                        }
                        RefreshRow(CurrentRow);
                    }
                    if (Grid.ak() && !Grid.c(true))
                    {
                        Grid.dv = false;
                        return;
                    }
                    if (CurrentRow != row)
                        changed = true;
                    CurrentRow = row;
                }
                else if (row != CurrentRow)
                {
                    // The add-new row is handled entirely by the base SetCurrentCell, and none of
                    // the repainting below runs for it.
                    if (this.IsAddNewRowIndex(row))
                    {
                        gdLastCurrentRow = vr.ordinal;
                        base.SetCurrentCell(row, col, true);
                        Grid.dv = false;
                        return;
                    }
                    changed = true;
                    gdLastCurrentRow = vr.ordinal;
                    // changed is set even when Grid.e returns false, so the repaint and event
                    // below still run while CurrentRow keeps its old value.
                    Grid.RowColChangeRaised = true;
                    if (Grid.e(gdLastCurrentRow))
                        CurrentRow = row;
                }
            }

            // Repaints the old and new record selectors, then either whole rows for the
            // row-highlighting marquee modes or just the two cells otherwise (with
            // MaybeShowEditor), and finally full bands for any group rows involved.
            if (changed)
            {
                Rectangle rect = GetRecordSelectorRect(oldRow);
                InvalidateRect(rect);
                rect = GetRecordSelectorRect(CurrentRow);
                InvalidateRect(rect);
                if (ya)
                {
                    this.u(col);
                    this.u(oldCol);
                }

                if (MarqueeMode == C1.Win.C1TrueDBGrid.MarqueeEnum.DottedRowBorder || MarqueeMode == C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightRow || MarqueeMode == C1.Win.C1TrueDBGrid.MarqueeEnum.HighlightRowRaiseCell)
                {
                    base.RefreshRow(oldRow);
                    base.RefreshRow(CurrentRow);
                }
                else
                {
                    rect = GetCellRect(oldRow, oldCol);
                    InvalidateRect(rect);
                    rect = GetCellRect(CurrentRow, CurrentCol);
                    InvalidateRect(rect);
                    MaybeShowEditor(false);
                }

                if (Rows.Count > 0)
                {
                    if (vr is C1.Win.C1TrueDBGrid.GroupRow)
                        this.InvalidateRowBand(CurrentRow);
                    if (oldRow < Rows.Count)
                    {
                        vr = Rows[oldRow];
                        if (vr is C1.Win.C1TrueDBGrid.GroupRow)
                            this.InvalidateRowBand(oldRow);
                    }
                }

                if (raiseEvent)
                {
                    Grid.RowColChangeRaised = false;
                    // RowColChangeEventArgs gets 0 instead of oldRow when yb is set.
                    C1.Win.C1TrueDBGrid.RowColChangeEventArgs args = new C1.Win.C1TrueDBGrid.RowColChangeEventArgs(yb ? 0 : oldRow, oldCol);
                    Grid.a(args);
                }
            }
            Grid.dv = false;
        }

        /// <summary>
        /// Invalidates the full width of a row: the height comes from the current column's cell,
        /// and the left edge and width come from the data area, joined with the frozen area when
        /// columns are frozen.
        /// </summary>
        private void InvalidateRowBand(int row)
        {
            Rectangle rect = GetCellRect(row, CurrentCol);
            Rectangle area = DataArea;
            if (FrozenIndex > -1)
                area = Rectangle.Union(FrozenArea, DataArea);
            rect.X = area.Left;
            rect.Width = area.Width;
            InvalidateRect(rect);
        }

        /// <summary>
        /// ya alone allows editing. Otherwise editing is refused with no rows, in a grouped column,
        /// past the last row or on a group row; the remaining cases are left to the base.
        /// </summary>
        internal override bool CanEdit()
        {
            if (ya)
                return true;
            if (Rows.Count == 0)
                return false;

            C1.Win.C1TrueDBGrid.C1DisplayColumn dc = Columns != null ? Columns[CurrentCol] : null;
            if (dc != null && dc.Grouped)
                return false;
            if (CurrentRow >= Rows.Count)
                return false;
            return !(Rows[CurrentRow] is C1.Win.C1TrueDBGrid.GroupRow) && base.CanEdit();
        }

        /// <summary>
        /// Depth-first search for the group whose own childRows hold a row with this ordinal. Each
        /// group is tested before its subtree, so the first match in list order wins; returns null
        /// when no group holds the row.
        /// </summary>
        private C1.Win.C1TrueDBGrid.GroupRow FindParentGroup(C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList rows, int ordinal)
        {
            int count = rows.Count;
            for (int i = 0; i < count; i++)
            {
                C1.Win.C1TrueDBGrid.GroupRow gr = rows[i] as C1.Win.C1TrueDBGrid.GroupRow;
                if (gr != null)
                {
                    if (this.IndexOfOrdinal(gr.childRows, ordinal) != -1)
                        return gr;
                    gr = this.FindParentGroup(gr.childRows, ordinal);
                    if (gr != null)
                        return gr;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks down the chain of groups whose startIndex to endIndex range holds ordinal,
        /// clearing each one's aggregate cache (groupTable) and caption cache (rowTable), and
        /// repainting it if it lies between the top and bottom rows. At each level it stops at the
        /// first group whose range matches.
        /// </summary>
        private void ClearGroupCaches(C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList rows, int ordinal)
        {
            int count = rows.Count;
            for (int i = 0; i < count; i++)
            {
                C1.Win.C1TrueDBGrid.GroupRow gr = rows[i] as C1.Win.C1TrueDBGrid.GroupRow;
                if (gr != null && ordinal >= gr.startIndex && ordinal <= gr.endIndex)
                {
                    gr.groupTable.Clear();
                    gr.rowTable.Clear();
                    this.ClearGroupCaches(gr.childRows, ordinal);

                    // repaint the group row if it is on screen
                    int top = GetTopRow();
                    int bottom = GetBottomRow();
                    for (int row = top; row <= bottom; row++)
                    {
                        if (Rows[row] == gr)
                        {
                            this.InvalidateRowBand(row);
                            return;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Linear search by ordinal, returning -1 when no row matches; group rows are compared by
        /// their own ordinal field too.
        /// </summary>
        private int IndexOfOrdinal(C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList rows, int ordinal)
        {
            int count = rows.Count;
            for (int i = 0; i < count; i++)
            {
                if (rows[i].ordinal == ordinal)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// row is already a position in Rows here, so the base refresh is called directly, without
        /// the ordinal lookup that RefreshRow does when grouped.
        /// </summary>
        internal override void RefreshVisibleRow(int row)
        {
            base.RefreshRow(row);
        }

        /// <summary>
        /// When grouped, row is a source row index. Its position is looked up, and if the row is in
        /// Rows its style, visible cells and record selector are invalidated. The covering groups
        /// lose their caches either way, even when the row is inside a closed group, so aggregates
        /// and custom captions are rebuilt.
        /// </summary>
        internal override void RefreshRow(int row)
        {
            if (this.GroupedColumns() != null && this.GroupedColumns().Count == 0)
            {
                base.RefreshRow(row);
                return;
            }

            int index = this.IndexOfOrdinal(Rows, row);
            if (index >= 0)
            {
                ForgetRowStyle(index);
                for (int col = GetLeftColIndex(); col <= GetRightCol(); col++)
                {
                    C1.Win.C1TrueDBGrid.C1DisplayColumn dc = Columns[col];
                    if (dc != null && dc.Visible)
                    {
                        Rectangle rect = GetCellRect(index, col);
                        InvalidateRect(rect);
                    }
                }
                RefreshRecordSelector(index);
            }
            this.ClearGroupCaches(Rows, row);
        }

        /// <summary>
        /// After a data row has gone, finds the nearest group row at or above index. A group that
        /// held a single row is removed from Rows together with a footer right after it, once the
        /// current row has been moved up if it was the last; otherwise its endIndex drops by one
        /// (5..7 becomes 5..6) and its aggregate cache is cleared. For a non-zero level, the search
        /// repeats from the row above to reach the enclosing group.
        /// </summary>
        private void ShrinkEnclosingGroups(int index)
        {
            C1.Win.C1TrueDBGrid.GroupRow gr = null;
            int i = index;
            for (; i >= 0; i--)
            {
                gr = Rows[i] as C1.Win.C1TrueDBGrid.GroupRow;
                if (gr != null)
                    break;
            }

            if (gr != null)
            {
                if (gr.startIndex == gr.endIndex)
                {
                    // the group lost its only row, so it goes together with its footer
                    if (CurrentRow == MaxRows - 1)
                        SetCurrentRow(CurrentRow - 1, false);
                    Rows.RemoveAt(i);
                    if (i < Rows.Count && Rows[i].RowType == C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow)
                        Rows.RemoveAt(i);
                }
                else
                {
                    gr.groupTable.Clear();
                    gr.endIndex--;
                }

                if (gr.level != 0)
                    this.ShrinkEnclosingGroups(i - 1);
            }
        }

        /// <summary>
        /// Adds delta to the ordinals of data rows from position start on and to the ranges of
        /// non-footer groups; a startIndex of 0 stays 0. Closed groups shift their children through
        /// recursion because those rows are not in the list, while the children of open groups are
        /// in the list and are shifted where they sit. Example: after ordinal 2 is removed with
        /// delta -1, a later group over 5..8 becomes 4..7.
        /// </summary>
        private void ShiftOrdinals(C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList rows, int start, int delta)
        {
            int count = rows.Count;
            for (int i = start; i < count; i++)
            {
                C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = rows[i];
                if (vr is C1.Win.C1TrueDBGrid.GroupRow)
                {
                    C1.Win.C1TrueDBGrid.GroupRow gr = (C1.Win.C1TrueDBGrid.GroupRow)vr;
                    if (gr.RowType != C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow)
                    {
                        // the children of a closed group are not in the visible list
                        if (!gr.Opened)
                            this.ShiftOrdinals(gr.childRows, 0, delta);
                        gr.endIndex += delta;
                        gr.startIndex = gr.startIndex == 0 ? 0 : gr.startIndex + delta;
                    }
                }
                else
                {
                    vr.ordinal += delta;
                }
            }
        }

        /// <summary>
        /// Drops the row from its parent group's child list, so that a later expand does not insert
        /// it again.
        /// </summary>
        private void RemoveFromParentGroup(C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList rows, int ordinal)
        {
            C1.Win.C1TrueDBGrid.GroupRow gr = this.FindParentGroup(rows, ordinal);
            if (gr != null)
            {
                int index = this.IndexOfOrdinal(gr.childRows, ordinal);
                gr.childRows.RemoveAt(index);
            }
        }

        /// <summary>
        /// row is a source row index. Without grouping, the base removes it and the positions are
        /// renumbered. With grouping, the tree is patched: the parent's child list first, then, if
        /// the row is in Rows, its removal, the ordinal shift of everything after it, the shrinking
        /// of its groups and a relayout. A row inside a closed group only leaves its parent's child
        /// list.
        /// </summary>
        internal override void RemoveRow(int row)
        {
            if (this.GroupedColumns().Count == 0)
            {
                base.RemoveRow(row);
                RenumberRows();
                return;
            }

            this.RemoveFromParentGroup(Rows, row);
            int index = this.IndexOfOrdinal(Rows, row);
            if (index >= 0)
            {
                ForgetRowStyle(index);
                Rows.RemoveAt(index);
                this.ShiftOrdinals(Rows, index, -1);
                this.ShrinkEnclosingGroups(index - 1);
                this.UpdateLayout(false);
                // If the view is scrolled down and now shows the last row, the bottom row is
                // adjusted.
                if (GetTopRow() != 0 && GetBottomRow() == MaxRows - 1)
                    AdjustBottomRow();
                InvalidateHost();
            }
        }

        /// <summary>
        /// Grouped views do not reorder rows here; only a repaint is requested.
        /// </summary>
        protected internal override void MoveRow(int from, int to)
        {
            if (this.GroupedColumns().Count == 0)
            {
                base.MoveRow(from, to);
                RenumberRows();
                return;
            }
            InvalidateHost();
        }

        /// <summary>
        /// Acts only when Grid.bv has exactly one entry and that entry is a data row. Entry 0 is
        /// swapped for the row's source ordinal for the Grid.a3 call and set back to the position
        /// if that call returns false.
        /// </summary>
        protected internal override void DeleteRows()
        {
            if (Grid.bv.Count != 1)
                return;

            int row = Grid.bv[0];
            if (!(Rows[row] is C1.Win.C1TrueDBGrid.GroupRow))
            {
                // delete by the row's ordinal, restore the selection if that fails
                Grid.bv[0] = Rows[row].ordinal;
                if (!Grid.a3())
                    Grid.bv[0] = row;
            }
        }

        /// <summary>
        /// Group rows never report errors, and data rows are checked by their source ordinal;
        /// unlike HasColError, a negative row returns false first.
        /// </summary>
        protected internal override bool HasRowError(int row)
        {
            if (row < 0)
                return false;

            C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = Rows[row];
            if (vr is C1.Win.C1TrueDBGrid.GroupRow)
                return false;
            return base.HasRowError(vr.ordinal);
        }

        protected internal override bool HasColError(int row, C1.Win.C1TrueDBGrid.C1DataColumn col)
        {
            C1.Win.C1TrueDBGrid.BaseGrid.ViewRow vr = Rows[row];
            if (vr is C1.Win.C1TrueDBGrid.GroupRow)
                return false;
            return base.HasColError(vr.ordinal, col);
        }

        /// <summary>
        /// Counts every entry of Rows, group and footer rows included.
        /// </summary>
        internal override int k()
        {
            return Rows.Count;
        }

        internal override C1.Win.C1TrueDBGrid.PointAtEnum PointAt(int x, int y)
        {
            return base.PointAt(x, y);
        }

        /// <summary>
        /// After the base adds a row at a position, that row gets the position as its ordinal and
        /// every later row moves up by one. Example: adding at 3 gives the new row ordinal 3 and
        /// turns the following ordinals 3 and 4 into 4 and 5.
        /// </summary>
        protected internal override void AddRow(int row)
        {
            base.AddRow(row);

            // now all the row index are greater than row, so we need to shift it down by 1
            Rows[row].ordinal = row;
            this.ShiftOrdinals(Rows, row + 1, 1);
            if (AllowAddNew)
            {
                // the AddNew row stays at the end
                Rows[Rows.Count - 1].ordinal = -1;
            }
        }

        /// <summary>
        /// Any point in the group area is claimed, with both indexes set to -1.
        /// </summary>
        internal override bool CellTipOther(Point origin, out int hIndex, out int vIndex)
        {
            hIndex = vIndex = -1;
            if (this.GroupArea().Contains(origin))
            {
                return true;
            }

            return base.CellTipOther(origin, out hIndex, out vIndex);
        }

        internal override bool CellTipCell(Point p, out int vIndex, out int hIndex)
        {
            vIndex = hIndex = -1;

            // If the Left visible column is not a partial column
            // and the left visible column is now the first column
            // we'll check to see if the column now covers the space
            // where the group bar is and then add some logic here to support tips
            // over the group bar as well.
            if (RowAt(p, out vIndex) && !ColumnAt(p, out hIndex) && FindPrevVisibleColumn(GetLeftColIndex() - 1) == -1 && !PartialColumn(GetLeftColIndex())) {
                // First we'll check the visible column
                Rectangle r = GetCellRect(vIndex, GetLeftColIndex());

                // sideBarWidth is the gap between the data area's left edge and the first cell,
                // that is, the group indent; the test rectangle is moved left and widened by it.
                // Example: a cell at X 60 with a DataArea.Left of 12 gives 48.
                int sideBarWidth = r.Left - DataArea.Left;

                r.X -= sideBarWidth;

                // Add the group bar width
                r.Width += sideBarWidth;

                // See if the mouse is hovering over this column
                if (r.Contains(p)) {
                    hIndex = GetLeftColIndex();

                    return true;
                }
            }

            return base.CellTipCell(p, out vIndex, out hIndex);
        }

        /// <summary>
        /// When the view is grouped and at most one visible column lies left of the current left
        /// column, scrolling left goes straight to horizontal offset 0 instead of stepping one
        /// column.
        /// </summary>
        internal override void ScrollLeftOnecolumn(ScrollEventArgs e)
        {
            if (this.GroupedColumns().Count != 0) {
                int rCp = FindPrevVisibleColumn(GetLeftColIndex() - 1);
                if (rCp == -1 || FindPrevVisibleColumn(rCp - 1) == -1) {
                    this.SetHorizontalOffset(0);
                    return;
                }
            }

            base.ScrollLeftOnecolumn(e);
        }

        /// <summary>
        /// When grouped, any offset with no visible column before it maps to 0.
        /// </summary>
        internal override int GetColOffset(int offset)
        {
            if (this.GroupedColumns().Count != 0) {
                if (FindPrevVisibleColumn(offset - 1) == -1) {
                    return 0;
                }
            }

            return base.GetColOffset(offset);
        }

        /// <summary>
        /// The add-new row is adjusted only without grouping.
        /// </summary>
        internal override void adjustAddNew(bool aboveCurrent)
        {
            if (this.GroupedColumns() == null || this.GroupedColumns().Count == 0) {
                base.adjustAddNew(aboveCurrent);
            }
        }

        internal System.Drawing.Rectangle GroupArea()
        {
            // client coordinates
            return Grid.qk;
        }

        /// <summary>
        /// Returns null while the view has no grid.
        /// </summary>
        internal C1.Win.C1TrueDBGrid.GroupedColumnCollection GroupedColumns()
        {
            if (Grid != null) {
                return ((C1.Win.C1TrueDBGrid.C1TrueDBGrid)Grid).p;
            }

            return null;
        }

        /// <summary>
        /// True only when Grid.cc is true and no columns are grouped.
        /// </summary>
        internal override bool f()
        {
            if (!Grid.cc || (this.GroupedColumns() != null && this.GroupedColumns().Count != 0))
                return false;
            return true;
        }

        private bool IsFirstTime()
        {
            return m_FirstTime;
        }

        private void SetFirstTime(bool value)
        {
            m_FirstTime = value;
        }

        /// <summary>
        /// j and a(int[]) read and write internalGroups; Attach works from groupIndexes instead.
        /// </summary>
        internal override int[] j()
        {
            return internalGroups;
        }

        internal override void a(int[] K)
        {
            internalGroups = K;
        }

        internal override bool l()
        {
            // Designed to query a setting from the owning grid
            return ((C1.Win.C1TrueDBGrid.C1TrueDBGrid)Grid).FilterBar;
        }
    }
}
