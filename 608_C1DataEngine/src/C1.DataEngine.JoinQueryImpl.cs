using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    // Helper class to allow creating a query from another query (used in joins)
    // Query:
    //  = columns => initial list of columns;
    //  = _name  => name of the query;
    //  = _previous => previous query;
    //  "Execute" is the main function:
    //    Returns the final columns list after the join with the linked query.
    //  Basic manipulation methods:
    //  = Link => the join definition applied to the query.
    //  = AddColumns => keep columns after the execution of the query
    //  = RemoveColumns => remove columns after the execution of the query
    internal partial class JoinQueryImpl : BaseQueryImpl
    {

        public JoinQueryImpl(TableImpl table) : base(table)
        {
        }

        public JoinQueryImpl(BaseQueryImpl previous) : base(previous)
        {
        }

        public JoinQueryImpl(TableImpl table, string name) : base(table, name)
        {
        }

        public JoinQueryImpl(BaseQueryImpl previous, string name) : base(previous, name)
        {
        }

#if REPEATED_MEMBER
        public override ColumnImpl[] Execute()
        {
            // The previous query's columns are the outer side of the join; the inner query is
            // executed anew each time.
            _columns = new List<ColumnImpl>(base.Execute());
            ExecuteLink();
            if (Meta.Autosave) Meta.Save();
            return _columns.ToArray();
        }
#endif

#if REPEATED_MEMBER
        public JoinLink Link
        {
            get { return _link; }
            set { _link = value; }
        }
#endif

#if REPEATED_MEMBER
        private void ExecuteLink()
        {
            if (_link == null) return;
            ColumnImpl innerOids = null;
            List<ColumnImpl> innerCols = new List<ColumnImpl>(_link.InnerQuery.Execute());
            // The join result gets a file name tied to this query only when results or joins are
            // kept; otherwise the file name is null.
            string fileName = (Meta.KeepFiles == KeepFileType.Results || Meta.KeepFiles == KeepFileType.IndexAndJoin) ? Name : null;
            if (_link.OuterColumns.Length == 1)
            {
                ColumnImpl outerCol = Meta.Find(_link.OuterColumns[0], Previous, true);
                ColumnImpl innerCol = Meta.Find(_link.InnerColumns[0], _link.InnerQuery, true);
                var outerIndex = outerCol.Index;
                MultiColumn multiColumnOuter = new MultiColumn(new ColumnImpl[] { outerCol });
                MultiColumn multiColumnInner = new MultiColumn(new ColumnImpl[] { innerCol });
                // An existing join with the same columns and row-count properties is reused
                // instead of rebuilt.
                innerOids = PrepareOperation(multiColumnOuter, multiColumnInner);
                if (innerOids == null)
                {
                    innerOids = Join.OuterJoin(outerCol, innerCol, ColumnImpl.GenerateName(fileName));
                    AddMetadataInfo(innerOids, multiColumnOuter, multiColumnInner);
                }
            }
            else
            {
                ColumnImpl[] outerCols = new ColumnImpl[_link.OuterColumns.Length];
                ColumnImpl[] innerCols2 = new ColumnImpl[_link.OuterColumns.Length];
                for (int i = 0; i < _link.OuterColumns.Length; i++)
                {
                    outerCols[i] = Meta.Find(_link.OuterColumns[i], Previous, true);
                    innerCols2[i] = Meta.Find(_link.InnerColumns[i], _link.InnerQuery, true);
                }
                MultiColumn multiColumnOuter = new MultiColumn(outerCols);
                var outerIndex = multiColumnOuter.Index;
                MultiColumn multiColumnInner = new MultiColumn(innerCols2);

                innerOids = PrepareOperation(multiColumnOuter, multiColumnInner);
                if (innerOids == null)
                {                    
                    innerOids = Join.OuterJoin(multiColumnOuter, multiColumnInner, ColumnImpl.GenerateName(fileName));
                    AddMetadataInfo(innerOids, multiColumnOuter, multiColumnInner);
                }
            }
            List<ColumnImpl> result = new List<ColumnImpl>();
            
            foreach (ColumnImpl col in _columns)
            {
                result.Add(col);
                // Outer columns pass through unchanged but are also registered as virtual copies
                // under this query's name.
                Meta.AddVirtual(col.Name, Name, col.Filename, "VirtualCopy", new string[] { col.FullName }, null, col.DisplayType.FullName, col.Info.Source);
            }
            foreach (ColumnImpl col in innerCols)
            {
                // Each inner column is projected through the join oids, so it has one value per
                // join result row, with the name changed by InnerAliases if present.
                ColumnImpl projectedCol = ColumnImpl.Get(col.Meta, innerOids.Name + "_v", col.DisplayType, Utils.GetTypeSize(col.Type), null);
                projectedCol.Count = innerOids.Count;
                var projectionIndex = new BaseIndex(string.Empty, projectedCol, innerOids);
                ColumnId colName = new ColumnId(GetInnerResultColumnName(col.Name), _name);
                result.Add(projectionIndex.GetProjection(col, colName.FullName));
            }
            _columns = result;
        }
#endif

#if REPEATED_MEMBER
        void AddMetadataInfo(ColumnImpl innerOids, MultiColumn multiOuter, MultiColumn multiInner)
        {
            Meta.Add(innerOids, "Join", GetColumns(multiOuter, multiInner), GetProperties(multiOuter, multiInner), "");
        }
#endif

#if REPEATED_MEMBER
        ColumnImpl PrepareOperation(MultiColumn multiOuter, MultiColumn multiInner)
        {
            ColumnImpl innerOids = null;
            string[] columns = GetColumns(multiOuter, multiInner);
            string properties = GetProperties(multiOuter, multiInner);                   
            // Without ReuseJoins, the lookup only searches joins whose parent is this query,
            // compared without regard to case.
            if (!Meta.ReuseJoins)
            {
                Meta.FindScope = (info) => (String.Compare(info.Parent, Name, true) == 0);
                innerOids = Meta.Find("Join", columns, properties);
                Meta.FindScope = null;
            }
            else innerOids = Meta.Find("Join", columns, properties);
            return innerOids;
        }
#endif

#if REPEATED_MEMBER
        private static string[] GetColumns(MultiColumn multiOuter, MultiColumn multiInner)
        {
            ColumnImpl[] columns = new ColumnImpl[multiOuter.Columns.Length + multiInner.Columns.Length];
            multiOuter.Columns.CopyTo(columns, 0);
            multiInner.Columns.CopyTo(columns, multiOuter.Columns.Length);
            return Utils.GetColumnNames(new MultiColumn(columns));
        }
#endif

#if REPEATED_MEMBER
        private static string GetProperties(MultiColumn multiOuter, MultiColumn multiInner)
        {
            // The properties record each side's name and full row count, so a join over data of a
            // different size does not match.
            Range rangeOuter = new Range(0, multiOuter.Count);
            rangeOuter.Name = multiOuter.Name;
            Range rangeInner = new Range(0, multiInner.Count);
            rangeInner.Name = multiInner.Name;
            string properties = string.Format("{0}, {1}", rangeOuter.ToString(), rangeInner.ToString());
            return properties;
        }
#endif

#if REPEATED_MEMBER
        private string GetInnerResultColumnName(string key)
        {
            // A null alias falls back to the original column name.
            if (_link.InnerAliases == null) return key;
            if (!_link.InnerAliases.ContainsKey(key)) return key;
            return _link.InnerAliases[key] ?? key;
        }
#endif
    }
}
