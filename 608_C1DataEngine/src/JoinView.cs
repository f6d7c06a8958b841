/*
 * Joins the columns this view resolves from its parent with the columns of another pipeline.
 * Resolve first takes the base columns, then ApplyJoin looks up the key columns on both sides. It
 * reuses a join column already recorded in Metadata or builds and records a new one. The result is
 * every left column unchanged, followed by a projection of every right column through the join.
 * Metadata is saved afterwards when Autosave is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    internal class JoinView : TableView2
    {
        #region Lifecycle


        public JoinView(TableImpl table) : base(table)
        {
        }

        public JoinView(TableView2 pipeline) : base(pipeline)
        {
        }

        public JoinView(TableImpl table, string guid) : base(table, guid)
        {
        }

        public JoinView(TableView2 pipeline, string guid) : base(pipeline, guid)
        {
        }

        #endregion

        public override ColumnImpl[] Resolve()
        {
            // _selectedColumns must hold the left columns before ApplyJoin reads them.
            _selectedColumns = new List<ColumnImpl>(base.Resolve());

            ApplyJoin();

            if (Metadata.Autosave)
            {
                Metadata.Save();
            }

            return _selectedColumns.ToArray();
        }

        public JoinSpec Join { get { return _join; } set { _join = value; } }

        #region Operations

        void ApplyJoin()
        {
            if (_join == null)
                return;

            ColumnImpl joinColumn = null;
            var joinColumns = new List<ColumnImpl>(_join.Source.Resolve());

            // Join files get a directory named after this view only when results or joins are
            // kept; otherwise GenerateName receives null.
            string cacheDirectory = Metadata.KeepFiles == KeepFileType.Results || Metadata.KeepFiles == KeepFileType.IndexAndJoin
                    ? Name
                    : null;

            if (_join.SourceColumns.Length == 1)
            {
                // Left keys are resolved against this view's parent, right keys against the join
                // source.
                ColumnImpl c1 = Metadata.Find(_join.SourceColumns[0], Parent, true);
                ColumnImpl c2 = Metadata.Find(_join.TargetColumns[0], _join.Source, true);

                var i1 = c1.Index;
                var mc1 = new MultiColumn(new[] { c1 });

                var mc2 = new MultiColumn(new[] { c2 });

                // A join already recorded in Metadata with the same key columns and row ranges is
                // reused instead of being rebuilt.
                joinColumn = FindJoin(mc1, mc2);
                if (joinColumn == null)
                {
                    joinColumn = JoinFactory.Join(c1, c2, ColumnImpl.GenerateName(cacheDirectory, null));

                    // A new join is registered so later resolves can find it through FindJoin.
                    CopyJoinIntoMeta(joinColumn, mc1, mc2);
                }
            }
            else
            {
                ColumnImpl[] cxl = new ColumnImpl[_join.SourceColumns.Length];
                ColumnImpl[] cxr = new ColumnImpl[_join.SourceColumns.Length];
                for (int i = 0; i < _join.SourceColumns.Length; i++)
                {
                    cxl[i] = Metadata.Find(_join.SourceColumns[i], Parent, true);
                    cxr[i] = Metadata.Find(_join.TargetColumns[i], _join.Source, true);
                }

                var mc1 = new MultiColumn(cxl);
                var i1 = mc1.Index;
                var mc2 = new MultiColumn(cxr);

                joinColumn = FindJoin(mc1, mc2);
                if (joinColumn == null)
                {
                    joinColumn = JoinFactory.Join(mc1, mc2, ColumnImpl.GenerateName(cacheDirectory, null));

                    CopyJoinIntoMeta(joinColumn, mc1, mc2);
                }
            }

            List<ColumnImpl> neueColumns = new List<ColumnImpl>();
            //Add left (first) pipeline's columns as is
            foreach (var c in _selectedColumns)
            {
                neueColumns.Add(c);

                // Each left column is also registered as a virtual copy under this view's name.
                Metadata.AddVirtual(c.Name, Name, c.Filename, "VirtualCopy", new[] { c.FullName }, null, c.DisplayType.FullName, c.Info.Source);
            }

            //all columns from the right pipeline must be copied with bindex

            foreach (var c in joinColumns)
            {
                // A companion column named after the join plus "_v", sized for the right column's
                // type and given the join's row count, backs the index that maps join rows to
                // right-hand rows.
                ColumnImpl joinIndex = ColumnImpl.Get(c.Meta, joinColumn.Name + "_v", c.DisplayType, Utils.GetTypeSize(c.Type), null);
                joinIndex.Count = joinColumn.Count;

                BaseIndex joinBIndex = new BaseIndex(string.Empty, joinIndex, joinColumn);
                // The projected column takes its possibly renamed name, qualified by this view's
                // guid.
                QualifiedName resborder = new QualifiedName(Convert(c.Name), _guid);
                neueColumns.Add(joinBIndex.GetProjection(c, resborder.FullName));
            }

            _selectedColumns = neueColumns;
        }

        void CopyJoinIntoMeta(ColumnImpl join, MultiColumn mc1, MultiColumn mc2)
        {
            Metadata.Add(join, "Join", CreateMultiParentString(mc1, mc2), CreateJoinParent(mc1, mc2), "");
        }

        ColumnImpl FindJoin(MultiColumn mc1, MultiColumn mc2)
        {
            ColumnImpl joinColumn = null;
            string[] mcParents = CreateMultiParentString(mc1, mc2);
            string joinParent = CreateJoinParent(mc1, mc2);

            // Without join reuse, the lookup is limited to entries whose parent is this view, and
            // the scope is cleared again afterwards.
            if (!Metadata.ReuseJoins)
            {
                Metadata.FindScope = BelongsToThisPipeline;
                joinColumn = Metadata.Find("Join", mcParents, joinParent);
                Metadata.FindScope = null;
            }
            else
            {
                joinColumn = Metadata.Find("Join", mcParents, joinParent);
            }
            return joinColumn;
        }

        static string[] CreateMultiParentString(MultiColumn mc1, MultiColumn mc2)
        {
            // Left columns come first and right columns follow, so swapping sides yields a
            // different key.
            ColumnImpl[] cxs = new ColumnImpl[mc1.Columns.Length + mc2.Columns.Length];
            mc1.Columns.CopyTo(cxs, 0);
            mc2.Columns.CopyTo(cxs, mc1.Columns.Length);
            return Utils.GetColumnNames(new MultiColumn(cxs));
        }

        static string CreateJoinParent(MultiColumn mc1, MultiColumn mc2)
        {
            // Each side is described by a range from 0 to its row count, named after the side, so
            // a stored join only matches inputs with the same sizes.
            Range r1 = new Range(0, mc1.Count);
            r1.Name = mc1.Name;
            Range r2 = new Range(0, mc2.Count);
            r2.Name = mc2.Name;
            return string.Format("{0}, {1}", r1.ToString(), r2.ToString());
        }

        string Convert(string joinedColumnName)
        {
            if (_join.NameMap == null)
            {
                return joinedColumnName;
            }

            if (!_join.NameMap.ContainsKey(joinedColumnName))
            {
                return joinedColumnName;
            }

            // A key mapped to null falls back to the original name.
            return _join.NameMap[joinedColumnName] ?? joinedColumnName;
        }

        bool BelongsToThisPipeline(Metadata.ColumnInfo info)
        {
            // Compares case-insensitively.
            return string.Compare(info.Parent, Name, true) == 0;
        }

        #endregion

        private JoinSpec _join;
    }
}
