using System.Collections.Generic;

namespace C1.DataEngine
{
    partial class JoinQueryImpl : BaseQueryImpl
    {
        /// <summary>
        /// Constructs a query object to execute the operations against the specified source.
        /// </summary>
        /// <param name="table">The metadata of an existing dataset.</param>
#if REPEATED_MEMBER
        public JoinQueryImpl(TableImpl table) : base(table) => _link = null;
#endif

        /// <summary>
        /// Constructs a query object to execute the operations against the output from a previous query.
        /// </summary>
#if REPEATED_MEMBER
        public JoinQueryImpl(BaseQueryImpl previous) : base(previous) => _link = null;
#endif

        /// <summary>
        /// Constructs a query object to execute the operations against the specified source.
        /// </summary>
        /// <param name="table">The metadata of an existing dataset.</param>
#if REPEATED_MEMBER
        public JoinQueryImpl(TableImpl table, string name) : base(table, name) => _link = null;
#endif

        /// <summary>
        /// Constructs a query object to execute the operations against the output from a previous query.
        /// </summary>
#if REPEATED_MEMBER
        public JoinQueryImpl(BaseQueryImpl previous, string name) : base(previous, name) => _link = null;
#endif

        public override ColumnImpl[] Execute()
        {
            _columns = new List<ColumnImpl>(base.Execute());
            ExecuteLink();
            if (Meta.Autosave) Meta.Save();
            return _columns.ToArray();
        }

        /// <summary>
        /// Define the columns to be used by the join operation.
        /// You can pass multiple appended columns to create a composite key.
        /// </summary>
        public JoinLink Link { get => _link; set => _link = value; }

        /// <summary>
        /// The inner query is executed first, then the join oids are found or created, then outer
        /// columns are kept as virtual copies and inner columns are projected through the join.
        /// </summary>
        private void ExecuteLink()
        {
            if (_link == null) return;
            ColumnImpl innerOids = null;
            IIndex outerOids = null;
            // Execute the inner query
            List<ColumnImpl> innerColumns = new List<ColumnImpl>(_link.InnerQuery.Execute());
            // Execute the join
            string fullname = Meta.KeepFiles == KeepFileType.Results || Meta.KeepFiles == KeepFileType.IndexAndJoin ? Name : null;
            if (_link.OuterColumns.Length == 1)
            {
                ColumnImpl outerCol = Meta.Find(_link.OuterColumns[0], Previous, true);
                ColumnImpl innerCol = Meta.Find(_link.InnerColumns[0], _link.InnerQuery, true);
                outerOids = outerCol.Index;
                MultiColumn multiOuter = new MultiColumn(new ColumnImpl[] { outerCol });
                MultiColumn multiInner = new MultiColumn(new ColumnImpl[] { innerCol });
                innerOids = PrepareOperation(multiOuter, multiInner);
                // A join already recorded with the same columns and properties is reused instead
                // of computed again.
                if (innerOids == null)
                {
                    innerOids = DataEngine.Join.OuterJoin(outerCol, innerCol, ColumnImpl.GenerateName(fullname));
                    AddMetadataInfo(innerOids, multiOuter, multiInner);
                }
            }
            else
            {
                ColumnImpl[] outerCols = new ColumnImpl[_link.OuterColumns.Length];
                // Both arrays are sized by the outer column count, so InnerColumns needs at least
                // that many entries.
                ColumnImpl[] innerCols = new ColumnImpl[_link.OuterColumns.Length];
                for (int i = 0; i < _link.OuterColumns.Length; i++)
                {
                    outerCols[i] = Meta.Find(_link.OuterColumns[i], Previous, true);
                    innerCols[i] = Meta.Find(_link.InnerColumns[i], _link.InnerQuery, true);
                }
                MultiColumn multiOuter = new MultiColumn(outerCols);
                outerOids = multiOuter.Index;
                MultiColumn multiInner = new MultiColumn(innerCols);
                innerOids = PrepareOperation(multiOuter, multiInner);
                if (innerOids == null)
                {
                    innerOids = DataEngine.Join.OuterJoin(multiOuter, multiInner, ColumnImpl.GenerateName(fullname));
                    AddMetadataInfo(innerOids, multiOuter, multiInner);
                }
            }
            // Make a copy of the current columns, that will be projected by the inner oids
            List<ColumnImpl> innerResults = new List<ColumnImpl>();
            foreach (ColumnImpl c in _columns)
            {
                innerResults.Add(c);
                Meta.AddVirtual(c.Name, Name, c.Filename, "VirtualCopy", new string[] { c.FullName }, null, c.DisplayType.FullName, c.Info.Source);
            }
            // Projects the results from the inner query using the new virtual oids
            foreach (ColumnImpl c in innerColumns)
            {
                // Each inner column gets a value column sized like the join oids, so it is
                // projected to one row per outer row.
                ColumnImpl dc = ColumnImpl.Get(c.Meta, string.Concat(innerOids.Name, "_v"),
                    c.DisplayType, Utils.GetTypeSize(c.Type), null);
                dc.Count = innerOids.Count;
                BaseIndex index = new BaseIndex(string.Empty, dc, innerOids);
                ColumnId cId = new ColumnId(GetInnerResultColumnName(c.Name), _name);
                innerResults.Add(index.GetProjection(c, cId.FullName));
            }
            _columns = innerResults;
        }

        private void AddMetadataInfo(ColumnImpl innerOids, MultiColumn multiOuter, MultiColumn multiInner)
        {
            Meta.Add(innerOids, "Join",
                GetColumns(multiOuter, multiInner),
                GetProperties(multiOuter, multiInner),
                "");
        }

        private ColumnImpl PrepareOperation(MultiColumn multiOuter, MultiColumn multiInner)
        {
            ColumnImpl result = null;
            string[] columns = GetColumns(multiOuter, multiInner);
            string properties = GetProperties(multiOuter, multiInner);
            if (!Meta.ReuseJoins)
            {
                // Use scoped find
                Meta.FindScope = new System.Func<Metadata.ColumnInfo, bool>(info => string.Compare(info.Parent, Name, true) == 0);
                result = Meta.Find("Join", columns, properties);
                Meta.FindScope = null;
            }
            else
            {
                result = Meta.Find("Join", columns, properties);
            }
            return result;
        }

        private static string[] GetColumns(MultiColumn multiOuter, MultiColumn multiInner)
        {
            ColumnImpl[] cs = new ColumnImpl[multiOuter.Columns.Length + multiInner.Columns.Length];
            multiOuter.Columns.CopyTo(cs, 0);
            multiInner.Columns.CopyTo(cs, multiOuter.Columns.Length);
            return Utils.GetColumnNames(new MultiColumn(cs));
        }

        private static string GetProperties(MultiColumn multiOuter, MultiColumn multiInner)
        {
            // The properties text holds both sides' names and full row ranges, so a change in
            // either side's row count stops a saved join from matching.
            Range range = new Range(0, multiOuter.Count);
            range.Name = multiOuter.Name;
            Range iRange = new Range(0, multiInner.Count);
            iRange.Name = multiInner.Name;
            return string.Format("{0}, {1}", range.ToString(), iRange.ToString());
        }

        private string GetInnerResultColumnName(string key)
        {
            if (_link.InnerAliases == null) return key;
            if (!_link.InnerAliases.ContainsKey(key)) return key;
            // A key mapped to null keeps its original name.
            return _link.InnerAliases[key] ?? key;
        }
    }
}
