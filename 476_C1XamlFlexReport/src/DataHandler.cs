using System;
using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.Document;
using C1.Xaml.FlexReport.ScriptEngine;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Saves the cursor position when created and restores it on Dispose. Use it in a using block
    /// around code that moves the cursor. A default-constructed holder does nothing on Dispose.
    /// </summary>
    internal struct BookmarkHolder : IDisposable
    {
        private DataHandler _dataHandler;
        private int _bookmark;

        public BookmarkHolder(DataHandler dataHandler)
        {
            _dataHandler = dataHandler;
            _bookmark = _dataHandler.GetBookmark();
        }

        public void Dispose()
        {
            if (_dataHandler != null)
            {
                _dataHandler.SetBookmark(_bookmark);
                _dataHandler = null;
            }
        }
    }

    /// <summary>
    /// Switches the script context to a new data scope. Dispose restores the previous scope's
    /// cursor position first and then the scope itself.
    /// </summary>
    internal struct DataScopeHolder : IDisposable
    {
        private ReportScriptContext _scriptContext;
        private DataScope _savedDataScope;
        private int _bookmark;

        public DataScopeHolder(ReportScriptContext scriptContext, DataScope newDataScope)
        {
            _scriptContext = scriptContext;
            _savedDataScope = _scriptContext.SetDataScope(newDataScope);
            // The bookmark is taken from the previous scope's handler, because that is the cursor
            // that must be restored later.
            _bookmark = _savedDataScope.DataHandler.GetBookmark();
        }

        public void Dispose()
        {
            if (_scriptContext != null)
            {
                _savedDataScope.DataHandler.SetBookmark(_bookmark);
                _scriptContext.SetDataScope(_savedDataScope);
                _scriptContext = null;
                _savedDataScope = null;
            }
        }
    }

    internal class GroupDef
    {
        public object Source;
        public string GroupName;
        public string Expression;
        public SortEnum Sorting;
        public string FilterExpression;
        public string SortExpression;
        public object FilterOutValue;

        public ExpressionInfo ExpressionInfo;
        public ExpressionInfo FilterExpressionInfo;
        public ExpressionInfo SortExpressionInfo;
    }

    /// <summary>
    /// These flags are recomputed on every Group call, so stale values from an earlier run do not
    /// matter.
    /// </summary>
    internal class GroupDefList : List<GroupDef>
    {
        public bool HasFilterExpressions;
        public bool HasSortExpressions;
    }

    /// <summary>
    /// Abstract class acts as an iterator of data records and a get method of data.
    /// </summary>
    public abstract class DataHandler : IDisposable
    {
        /// <summary>
        /// <see cref="DataFieldCollection"/> of data source.
        /// </summary>
        protected DataFieldCollection m_Fields;

        #region Public methods

        /// <summary>
        /// When overridden in a derived class, returns <b>true</b> if the cursor position is before the first record in the data source; otherwise
        /// <c>false</c>.
        /// </summary>
        public abstract bool BOF();

        /// <summary>
        /// When overridden in a derived class, returns <b>true</b> if the cursor position is after the last record in the data source; otherwise
        /// <c>false</c>.
        /// </summary>
        public abstract bool EOF();

        /// <summary>
        /// When overridden in a derived class, moves the cursor position to the first record in the data source.
        /// </summary>
        public abstract void MoveFirst();

        /// <summary>
        /// When overridden in a derived class, moves the cursor position to the last record in the data source.
        /// </summary>
        public abstract void MoveLast();

        /// <summary>
        /// When overridden in a derived class, moves the cursor position to the previous record in the data source.
        /// </summary>
        public abstract void MovePrevious();

        /// <summary>
        /// When overridden in a derived class, moves the cursor position to the next record in the data source.
        /// </summary>
        public abstract void MoveNext();

        /// <summary>
        /// When overridden in a derived class, returns a value which represents the current position of the cursor.
        /// </summary>
        public abstract int GetBookmark();

        /// <summary>
        /// When overridden in a derived class, sets the cursor position to a given value.
        /// </summary>
        /// <param name="bookmark">A value which represents the position of the cursor.</param>
        public abstract void SetBookmark(int bookmark);

        /// <summary>
        /// Returns a value indicating whether the data source has records.
        /// </summary>
        public bool Empty
        {
            get
            {
                // A negative Count also counts as empty.
                return Count <= 0;
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets the record count.
        /// </summary>
        public abstract int Count { get; }

        /// <summary> 
        /// Gets <see cref="DataFieldCollection"/> of data source.
        /// </summary>
        public DataFieldCollection Fields
        {
            get { return m_Fields; }
        }

        #endregion Public methods
        #region Private methods

        protected DataHandler()
        {
        }

        /// <summary>
        /// The finalizer calls the virtual Dispose. Overrides must therefore tolerate running on
        /// the finalizer thread and being called twice.
        /// </summary>
        ~DataHandler()
        {
            Dispose();
        }

        /// <summary>
        /// Builds a tree with one level per GroupDef. Inner levels hold GroupNodeLists and the last
        /// level holds BookmarkLists of record positions. Returns null for no grouping or no
        /// records. Throws DataAccessException when an expression does not parse.
        /// </summary>
        internal virtual GroupNodeList Group(GroupDefList grouping, ReportScriptContextBase sc)
        {
            if (grouping == null || grouping.Count <= 0)
                return null;

            // This leaves the cursor at EOF. Callers that need the position must save it, for
            // example with BookmarkHolder.
            MoveFirst();
            if (this.EOF())
                return null;

            grouping.HasSortExpressions = false;
            grouping.HasFilterExpressions = false;
            foreach (GroupDef groupDef in grouping)
            {
                // compile expression
                if (string.IsNullOrEmpty(groupDef.Expression))
                {
                    groupDef.ExpressionInfo = null;
                }
                else
                {
                    groupDef.ExpressionInfo = sc.Parse(groupDef.Expression);
                    if (groupDef.ExpressionInfo == null)
                        throw new DataAccessException(string.Format(Strings.DataSourceGroupExpressionInvalid,
                            groupDef.GroupName, groupDef.Expression));
                }

                // compile sort expression
                if (groupDef.Sorting != SortEnum.NoSort && !string.IsNullOrEmpty(groupDef.SortExpression))
                {
                    groupDef.SortExpressionInfo = sc.Parse(groupDef.SortExpression);
                    if (groupDef.SortExpressionInfo == null)
                        throw new DataAccessException(string.Format(Strings.DataSourceGroupSortExpressionInvalid,
                            groupDef.GroupName, groupDef.SortExpression));
                    grouping.HasSortExpressions = true;
                }

                // compile filter expression
                if (!string.IsNullOrEmpty(groupDef.FilterExpression))
                {
                    groupDef.FilterExpressionInfo = sc.Parse(groupDef.FilterExpression);
                    if (groupDef.FilterExpressionInfo == null)
                        throw new DataAccessException(string.Format(Strings.DataSourceGroupFilterExpressionInvalid,
                            groupDef.GroupName, groupDef.FilterExpression));
                    grouping.HasFilterExpressions = true;
                }
            }

             GroupNodeList groupNodes = new GroupNodeList();
            // all levels except the last one
            int levelCount = grouping.Count - 1;
            while (!EOF())
            {
                GroupNodeList currentList = groupNodes;
                for (int groupIndex = 0; groupIndex < levelCount; groupIndex++)
                {
                    GroupDef nextGroupDef = grouping[groupIndex];
                    GroupNode currentGroupNode;
                    // With no expression, all records share one node whose Value is null.
                    if (nextGroupDef.ExpressionInfo == null)
                    {
                        if (currentList.Count <= 0)
                        {
                            currentGroupNode = new GroupNode(currentList);
                            currentGroupNode.Value = null;
                            currentGroupNode.List = new GroupNodeList();
                            currentList.Add(currentGroupNode);
                        }
                        else
                        {
                            currentGroupNode = currentList[0];
                        }
                    }
                    else
                    {
                        object currentValue;
                        sc.Evaluate(nextGroupDef.ExpressionInfo.Expression, null, out currentValue);
                        int currentIndex;
                        // With a sort expression, nodes are kept in ascending order here and
                        // re-sorted later. Otherwise the level's own Sorting decides where a new
                        // value is inserted.
                        if (currentList.FindObjectIndex(sc, currentValue, nextGroupDef.SortExpressionInfo == null ? nextGroupDef.Sorting : SortEnum.Ascending, out currentIndex))
                        {
                            currentGroupNode = currentList[currentIndex];
                        }
                        else
                        {
                            currentGroupNode = new GroupNode(currentList);
                            currentGroupNode.Value = currentValue;
                            currentGroupNode.List = new GroupNodeList();
                            currentList.Insert(currentIndex, currentGroupNode);
                        }
                    }
                    currentList = (GroupNodeList)currentGroupNode.List;
                }

                {
                    GroupDef nextGroupDef = grouping[levelCount];
                    GroupNode currentGroupNode;
                    if (nextGroupDef.ExpressionInfo == null)
                    {
                        if (currentList.Count <= 0)
                        {
                            currentGroupNode = new GroupNode(currentList);
                            currentGroupNode.Value = null;
                            // Last-level nodes hold record bookmarks, not child nodes.
                            currentGroupNode.List = new BookmarkList();
                            currentList.Add(currentGroupNode);
                        }
                        else
                        {
                            currentGroupNode = currentList[0];
                        }
                    }
                    else
                    {
                        object currentValue;
                        sc.Evaluate(nextGroupDef.ExpressionInfo.Expression, null, out currentValue);
                        int currentIndex;
                        if (currentList.FindObjectIndex(sc, currentValue, nextGroupDef.SortExpressionInfo == null ? nextGroupDef.Sorting : SortEnum.Ascending, out currentIndex))
                        {
                            currentGroupNode = currentList[currentIndex];
                        }
                        else
                        {
                            currentGroupNode = new GroupNode(currentList);
                            currentGroupNode.Value = currentValue;
                            currentGroupNode.List = new BookmarkList();
                            currentList.Insert(currentIndex, currentGroupNode);
                        }
                    }
                    ((BookmarkList)currentGroupNode.List).Add(GetBookmark());
                }

                MoveNext();
            }

            // sub-group sorting:
            if (grouping.HasSortExpressions)
            {
                // Sorting runs before filtering, so filter expressions see the final order.
                ApplyGroupSorting(grouping, 0, groupNodes, sc);
            }

            // filtering:
            if (grouping.HasFilterExpressions)
            {
                ApplyGroupFilter(grouping, 0, groupNodes, sc);
                // Filter flags are set across the whole tree first, and only then are filtered
                // nodes removed.
                RemoveFilteredInstances(grouping, 0, groupNodes);
            }

            return groupNodes;
        }

        class GroupNodeComparer : IComparer<GroupNode>
        {
            public ScriptEngine.ScriptEngine ScriptEngine;
            public SortEnum Sorting;

            public GroupNodeComparer(ScriptEngine.ScriptEngine scriptEngine, SortEnum sorting)
            {
                ScriptEngine = scriptEngine;
                Sorting = sorting;
            }

            /// <summary>
            /// The values are compared as evaluated by ApplyGroupSorting. Descending order negates
            /// the result.
            /// </summary>
            public int Compare(GroupNode x, GroupNode y)
            {
                int result = ScriptEngine.Compare(x.SortExpressionValue, y.SortExpressionValue);
                if (Sorting == SortEnum.Descending)
                    result = -result;
                return result;
            }
        }

        // next level group nodes are already in sorted order.
        private void ApplyGroupSorting(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes, ReportScriptContextBase sc)
        {
            var groupDef = grouping[groupIndex];
            for (int i = 0; i < groupNodes.Count; i++)
            {
                var groupNode = groupNodes[i];
                GroupDataScope dataScope = new GroupDataScope(groupDef.Source, groupDef.GroupName, groupNode, this);
                sc.PushDataScope(dataScope);
                dataScope.DataHandler.MoveFirst();
                if (groupDef.SortExpressionInfo != null)
                {
                    sc.Evaluate(groupDef.SortExpressionInfo.Expression, null, out groupNode.SortExpressionValue);
                }
                if (groupIndex < grouping.Count - 1)
                {
                    int nextGroupLevel = groupIndex + 1;
                    // The call is repeated once per child, but each call re-sorts the same child
                    // list, so the result is unchanged.
                    for (int k = 0; k < groupNode.List.Count; k++)
                    {
                        ApplyGroupSorting(grouping, nextGroupLevel, (GroupNodeList)groupNode.List, sc);
                    }
                }
                sc.PopDataScope();
            }
            // Levels without a sort expression keep the order set during insertion.
            if (groupDef.SortExpressionInfo != null)
                groupNodes.Sort(new GroupNodeComparer(sc.ScriptEngine, groupDef.Sorting));
        }

        /// <summary>
        /// Removes nodes marked Filtered. When FilterOutValue is set, their contents are merged
        /// into one extra node with that value, appended at the end of the level.
        /// </summary>
        private void RemoveFilteredInstances(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes)
        {
            var groupDef = grouping[groupIndex];
            GroupNode filterOutGroupNode = null;

            // move filtered group nodes:
            if (!Utils.IsNull(groupDef.FilterOutValue))
            {
                filterOutGroupNode = new GroupNode(groupNodes);
                filterOutGroupNode.Value = groupDef.FilterOutValue;
                if (groupIndex == grouping.Count - 1)
                    filterOutGroupNode.List = new BookmarkList();
                else
                    filterOutGroupNode.List = new GroupNodeList();
            }

            int i = 0;
            while (i < groupNodes.Count)
            {
                var groupNode = groupNodes[i];
                if (groupNode.Filtered)
                {
                    if (filterOutGroupNode != null)
                    {
                        // Records of the filtered nodes are moved into the collector node. Child
                        // nodes are re-parented so that ParentList stays correct.
                        if (groupIndex == grouping.Count - 1)
                        { // last level group node
                            ((BookmarkList)filterOutGroupNode.List).AddRange((BookmarkList)groupNode.List);
                        }
                        else
                        {
                            var parentList = (GroupNodeList)filterOutGroupNode.List;
                            foreach (GroupNode node in (GroupNodeList)groupNode.List)
                            {
                                node.ParentList = parentList;
                                parentList.Add(node);
                            }
                        }
                    }
                    groupNodes.RemoveAt(i);
                }
                else
                {
                    ++i;
                }

                // Recursion uses the node just examined, including one that was removed. Its
                // children were already moved when a collector node exists.
                if (groupIndex < grouping.Count - 1)
                {
                    RemoveFilteredInstances(grouping, groupIndex + 1, (GroupNodeList)groupNode.List);
                }
            }

            if (filterOutGroupNode != null)
            {
                groupNodes.Add(filterOutGroupNode);
            }
        }

        private void ApplyGroupFilter(GroupDefList grouping, int groupIndex, GroupNodeList groupNodes, ReportScriptContextBase sc)
        {
            var groupDef = grouping[groupIndex];
            for (int i = 0; i < groupNodes.Count; i++)
            {
                var groupNode = groupNodes[i];
                GroupDataScope dataScope = new GroupDataScope(groupDef.Source, groupDef.GroupName, groupNode, this);
                sc.PushDataScope(dataScope);
                dataScope.DataHandler.MoveFirst();
                if (groupDef.FilterExpressionInfo != null)
                {
                    // Nodes are tested with the cursor on the group's first record. Children of a
                    // filtered node are not evaluated.
                    groupNode.Filtered = !sc.Evaluate(groupDef.FilterExpressionInfo.Expression, true);
                }
                if (!groupNode.Filtered && groupIndex < grouping.Count - 1)
                {
                    int nextGroupLevel = groupIndex + 1;
                    for (int k = 0; k < groupNode.List.Count; k++)
                    {
                        ApplyGroupFilter(grouping, nextGroupLevel, (GroupNodeList)groupNode.List, sc);
                    }
                }
                sc.PopDataScope();
            }
        }

        #endregion Private methods

        /// <summary>
        /// Releases resources used by the data handler.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
