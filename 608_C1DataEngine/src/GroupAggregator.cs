/*
 * Computes one aggregate per group: it reads a source column, optionally grouped through an index,
 * and writes the values into a result column registered with Meta. Exec resolves the grouping
 * index, from stored full names if present, and builds and groups it. It then picks the row range,
 * reuses or creates the result column, and locks every column it touches. When there is no index,
 * it hands off to DispatchAggregate. Otherwise it works out which groups the range covers, sizes
 * the result, and AggregateByType passes it to a routine chosen by the source and result element
 * types. FindEndIndex limits each batch against the shared 100000-entry positionBuffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.DataEngine.Metadata;

namespace C1.DataEngine
{
    internal partial class GroupAggregator : BaseGroupOperation
    {
        /// <summary>
        /// Scratch buffer of 100000 positions, 8 bytes each, shared across calls. FindEndIndex
        /// stops advancing once an entry lies more than 100000 past baseOffset, so its window
        /// matches this length.
        /// </summary>
        long[] positionBuffer = new long[100000]; // 800KB

        /// <summary>
        /// Uses the grouping column both as the value source and as the only entry of Columns. The
        /// grouping comes from values.IIndex, so a null values argument means no grouping and Exec
        /// takes the ungrouped path. sourceData is only non-null when the column's Source is a
        /// StringColumn, and isStringColumn is keyed on the display type. Exec relies on both
        /// agreeing, because it calls sourceData.BeginRead when isStringColumn is true.
        /// </summary>
        public GroupAggregator(ColumnImpl groupBy, IColumn values, string resultColumnName) : base()
        {
            this._name = "group_noop";
            this._resultColumnName = resultColumnName;
            this.groupIndex = (values != null) ? values.IIndex : null;
            this.sourceColumn = groupBy;
            _columns = new ColumnImpl[1];
            _columns[0] = groupBy;
            sourceColumnName = groupBy.Name;

            sourceData = groupBy.Source as StringColumn;
            isStringColumn = groupBy.DisplayType == typeof(String);
        }
        /// <summary>
        /// Sets only the operation name. sourceColumn, the index and the other fields stay unset
        /// until Columns and Index are assigned.
        /// </summary>
        public GroupAggregator()
            : base()
        {
            this._name = "group_noop";
        }

        public override ColumnImpl[] Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                // sourceColumn always follows the first element. A null or empty array clears it,
                // and GetResultTable then returns an empty string.
                _columns = value;
                sourceColumn = (_columns == null) || (_columns.Length == 0) ? null : _columns[0];
            }
        } // overriden

        /// <summary>
        /// The result keeps the source column's display type, so the aggregate is shown the same
        /// way as its input. This throws if no column has been set.
        /// </summary>
        public override Type GetResultDisplayType()
        {
            return sourceColumn.DisplayType;
        } // overriden

        internal IIndex Index
        {
            get
            {
                return this.groupIndex;
            }
            set
            {
                // Clearing _groupByNames stops Exec from rebuilding the index from stored names,
                // which would overwrite the one assigned here.
                this.groupIndex = value;
                this._groupByNames = null;
            }
        }

        /// <summary>
        /// An empty string stands for "no table" when no source column is set.
        /// </summary>
        public override string GetResultTable()
        {
            if (sourceColumn == null)
            {
                return "";
            }

            return sourceColumn.Table;
        } // overriden

        public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
        {
            // Marks the start of the operation. Each return path below calls OperationTracker.End
            // before leaving. An exception skips End, but the finally block still unlocks the
            // columns.
            OperationTracker.Begin(this);
            this._cancelled = false;
            // A filter and a range are mutually exclusive: with filterOids present, the caller's
            // range is discarded and rebuilt from the full index or column length.
            if (filterOids != null)
            {
                range = null;
            }

            // A filter as long as the source column selects every row, so it is dropped. Example:
            // source Count 500 and filterOids Count 500 means filterOids is null and no filter
            // reads happen later.
            if (filterOids != null && sourceColumn.Count == filterOids.Count)
            {
                filterOids = null;
            }
            this._filterOids = filterOids;

            this._range = range;


            // One stored name uses that column's own index. Several names are combined into a
            // MultiColumn whose index groups on all of them together. With no names, the index
            // from the constructor or the Index setter is kept.
            if (_groupByNames != null && _groupByNames.Length == 1)
            {
                groupIndex = Meta.FindByFullname(_groupByNames[0]).Index;
            }
            else if (_groupByNames != null && _groupByNames.Length > 1)
            {
                ColumnImpl[] columns = new ColumnImpl[_groupByNames.Length];
                for (int i = 0; i < _groupByNames.Length; i++)
                {
                    columns[i] = Meta.FindByFullname(_groupByNames[i]);
                }

                groupIndex = new MultiColumn(columns).Index;
            }

            // The index must be executed and its groups created before Count, Oids and Groups are
            // read below.
            if (groupIndex != null)
            {
                groupIndex.Exec();
                groupIndex.CreateGrouping();
            }

            // The default range covers every index entry, or every source row when there is no
            // index. Example: groupIndex.Count 1000 gives Range(0, 999).
            this._range = range ?? new Range(0, ((groupIndex == null) ? (sourceColumn.Count) : (groupIndex.Count)) - 1);

            // PrepareOperation may hand back an existing result column. When it does, that column
            // is reused and compared by length further down to decide whether the work is already
            // done.
            ColumnImpl resultColumn = Meta.PrepareOperation(this);
            if (resultColumn != null)
            {
                _resultColumn = resultColumn;
            }
            bool create = _resultColumn == null;
            if (create)
            {
                // With KeepFiles set to Results, the stored column takes the requested name
                // directly. Otherwise a name is generated from the column part of the qualified
                // result name.
                string resultFileName = (Meta.KeepFiles == KeepFileType.Results) ? (_resultColumnName) : ColumnImpl.GenerateName(null, new QualifiedName(_resultColumnName).ColumnName);
                _resultColumn = ColumnImpl.Get(Meta,
                    resultFileName,
                    GetResultDisplayType(),
                    sourceColumn.ItemSize,
                    sourceColumn.Source);
            }

            try
            {
                // Locks the set from GetColumnsForLock. The finally block releases them on every
                // exit, including the early returns inside this try.
                LockColumns();
                _cancelled = false;
                if (create)
                {
                    // Only a newly created column is emptied here. A reused column keeps its count
                    // so the length checks below can compare against it.
                    _resultColumn.Count = 0;
                }
                // The result inherits nullability from the source and uses the default value for
                // its type as the null marker. The checks that follow can turn _allowNull off, or
                // set isProjection, depending on the operation name and on which operation
                // produced the source column.
                _allowNull = sourceColumn.AllowNull;
                if (_allowNull)
                {
                    _resultColumn.AllowNull = true;
                    _resultColumn.NullValue = C1.DataEngine.Utils.GetDefaultValue(_resultColumn);
                    // A Count over a plain string column, one with no producing operation
                    // recorded, is computed with _allowNull off. The result column is still marked
                    // as allowing nulls.
                    if (isStringColumn && _name == "Count" && string.IsNullOrEmpty(sourceColumn.Info.Operation))
                    {
                        _allowNull = false;
                    }
                    else if (sourceColumn.Info.Operation == "Projection")
                    {
                        isProjection = true;
                    }
                    else if (!isStringColumn && _name == "Count" && sourceColumn.Info.Operation == "IndexValues")
                    {
                        this.isProjection = GroupBy == null;
                    }
                }

                // String sources are read through a TableValueComparer built on the string
                // storage. Every return path after this point calls sourceData.EndRead to balance
                // this BeginRead.
                if (isStringColumn)
                {
                    sourceData.BeginRead();
                    sourceReader = new TableValueComparer(sourceData, sourceColumn.AllowNull, sourceColumn.NullValue.Value);
                }

                // Ungrouped path. The work runs only when there is no reused result or the reused
                // one does not hold exactly one value, so a stored single-row result is returned
                // as is.
                if (this.groupIndex == null)
                {
                    if ((resultColumn == null) || (resultColumn.Count != 1))
                    {
                        // Recomputed from the source length rather than the index length, because
                        // there is no index here.
                        _range = range ?? new Range(0, sourceColumn.Count - 1);

                        Meta.Add(_resultColumn, _name, new string[] { sourceColumn.FullName }, this.GetProperties(), this.GetSource());
                        DispatchAggregate();
                    }
                    if (isStringColumn)
                    {
                        sourceData.EndRead();
                    }
                    OperationTracker.End(this);
                    return _resultColumn;
                }
                long indexCount = groupIndex.Count;

                // oids and the groups column come from the grouped index. The range positions
                // index the sorted entries, and groups maps them to group boundaries.
                oids = groupIndex.Oids;
                ColumnImpl groups = groupIndex.Groups;
                string[] cols;

                // A partial range is converted to the groups it touches. Range bounds are passed
                // to GetRange shifted by one. Example: _range 10..19 out of 1000 entries calls
                // GetRange(groups, 11, 20). A full range takes every group.
                if (_range.Length < indexCount)
                {
                    long groupsFrom = _range.StartPosition + 1;
                    long groupsTo = _range.EndPosition + 1;

                    resultRange = Range.GetRange(groups, groupsFrom, groupsTo);
                }
                else
                {
                    resultRange = new Range(0, groups.Count - 1);
                }
                // A reused result that already has one value per requested group is returned
                // without recomputing. At this point only sourceData has been opened for reading,
                // so only it is closed.
                if (resultColumn != null && resultColumn.Count == resultRange.Length)
                {
                    if (isStringColumn)
                    {
                        sourceData.EndRead();
                    }
                    OperationTracker.End(this);
                    return resultColumn;
                }
                cols = new string[groupIndex.ColumnsCount + 1];
                cols[0] = sourceColumn.FullName;
                Utils.GetColumnNames(groupIndex).CopyTo(cols, 1);

                Meta.Add(this);
                // Resize takes a byte length: item size times group count. Example: 8-byte items
                // for 250 groups gives 2000.
                _resultColumn.Resize(_resultColumn.ItemSize * (long)resultRange.Length);

                // All readers and the writer are opened before aggregation and closed after it.
                // The result writer is closed only after the cancellation check, so a cancelled
                // run ends with Count 0.
                sourceColumn.BeginRead();

                groups.BeginRead();
                _resultColumn.BeginWrite();
                oids.BeginRead();
                if (filterOids != null)
                {
                    filterOids.BeginRead();
                }

                // baseOffset is 0 when the groups start at the first group. Otherwise it is the
                // value read from the groups column just before the first requested group. The
                // assignment keeps the return value of Read, which replaces whatever the out
                // argument wrote.
                baseOffset = ((resultRange.StartPosition == 0) ? (0) : (groups.Read(resultRange.StartPosition - 1, out baseOffset)));
                // startOffset equals baseOffset only when the range spans as many entries as the
                // source has rows and does not start at 0. In every other case it is 0.
                startOffset = ((sourceColumn.Count == _range.Length) && (_range.StartPosition > 0)) ? (baseOffset) : (0);

                AggregateByType(groups);
                if (isStringColumn)
                {
                    sourceData.EndRead();
                }
                if (filterOids != null)
                {
                    filterOids.EndRead();
                }

                sourceColumn.EndRead();
                groups.EndRead();
                // A cancelled run discards partial output by zeroing the count before writing is
                // closed.
                if (_cancelled)
                {
                    _resultColumn.Count = 0;
                }
                _resultColumn.EndWrite();
                oids.EndRead();

                OperationTracker.End(this);

                return _resultColumn;
            }
            finally
            {
                UnlockColumns();
            }
        } // overriden

        /// <summary>
        /// Starts at cachedOidsFrom and moves forward while the index stays below containerPosition
        /// and the buffered position is at most 100000 past baseOffset. It then steps back one, so
        /// it returns the last index checked before stopping. Example: cachedOidsFrom 0, baseOffset
        /// 0, positionBuffer [10, 50000, 120000], containerPosition 3. Indexes 0 and 1 pass, 120000
        /// fails, and the result is 1. If cachedOidsFrom already equals containerPosition, the loop
        /// never runs and the result is cachedOidsFrom minus 1.
        /// </summary>
        private int FindEndIndex(int containerPosition)
        {
            int containerEnd = cachedOidsFrom;

            while ((containerEnd < containerPosition) && ((positionBuffer[containerEnd] - baseOffset) <= 100000))
            {
                containerEnd++;
            }
            containerEnd--;

            return containerEnd;
        }

        public override string[] GetColumns()
        {
            // The source column always comes first. An index, when present, sets the width over
            // the stored names: one slot for the source plus one per indexed column. Example: a
            // two-column MultiColumn index gives three entries.
            int dim = 1;
            if (_groupByNames != null)
            {
                dim = _groupByNames.Length + 1;
            }
            if (groupIndex != null)
            {
                dim = groupIndex.ColumnsCount + 1;
            }

            string[] cols = new string[dim];
            cols[0] = sourceColumn.FullName;
            if (dim > 1)
            {
                // The stored names are copied first. Index-derived names then overwrite them from
                // position 1 when the index is a BaseIndex or BaseIndex2. For any other index
                // type, the copied names remain.
                if (_groupByNames != null)
                {
                    _groupByNames.CopyTo(cols, 1);
                }
                if (groupIndex is BaseIndex)
                {
                    cols[1] = groupIndex.Name;
                }
                else if (groupIndex is BaseIndex2)
                {
                    Utils.GetColumnNames(((groupIndex as BaseIndex2).Values)).CopyTo(cols, 1);
                }
            }
            return cols;
        } // overriden

        /// <summary>
        /// Takes the source reference from the source column's metadata, or an empty string when no
        /// column is set.
        /// </summary>
        public override string GetSource()
        {
            if (sourceColumn != null)
            {
                return sourceColumn.Info.Source;
            }
            else
            {
                return "";
            }
        } // overriden

        /// <summary>
        /// Rebuilds the operation from stored metadata. The first listed column is always the value
        /// source. With one column there is no grouping, so the second argument is null. With two
        /// columns, the second is the grouping column. With more, all columns after the first are
        /// wrapped in one MultiColumn. The type array and the argument array are passed together to
        /// Utils.GetOperation, so they must stay matched by position.
        /// </summary>
        public static IOperation CreateOperation(ColumnInfo columnInfo)
        {
            Type[] paramTypes = new Type[3];
            object[] opParams = new object[paramTypes.Length];
            if (columnInfo.OperationColumns.Length == 1)
            {
                paramTypes[0] = typeof(ColumnImpl);
                paramTypes[1] = typeof(ColumnImpl);
                paramTypes[2] = typeof(string);
                opParams[0] = columnInfo.Meta.FindByFullname(columnInfo.OperationColumns[0]);
                opParams[1] = null;
                opParams[2] = columnInfo.FullName;
            }
            else if (columnInfo.OperationColumns.Length == 2)
            {
                paramTypes[0] = typeof(ColumnImpl);
                paramTypes[1] = typeof(ColumnImpl);
                paramTypes[2] = typeof(string);
                opParams[0] = columnInfo.Meta.FindByFullname(columnInfo.OperationColumns[0]);
                opParams[1] = columnInfo.Meta.FindByFullname(columnInfo.OperationColumns[1]);
                opParams[2] = columnInfo.FullName;
            }
            else
            {
                paramTypes[0] = typeof(ColumnImpl);
                paramTypes[1] = typeof(MultiColumn);
                paramTypes[2] = typeof(string);
                opParams[0] = columnInfo.Meta.FindByFullname(columnInfo.OperationColumns[0]);
                // Example: five stored columns give a four-column MultiColumn, built from entries
                // 1 to 4.
                ColumnImpl[] cols = new ColumnImpl[columnInfo.OperationColumns.Length - 1];
                for (int i = 1; i < columnInfo.OperationColumns.Length; i++)
                {
                    cols[i - 1] = columnInfo.Meta.FindByFullname(columnInfo.OperationColumns[i]);
                }
                opParams[1] = new MultiColumn(cols);
                opParams[2] = columnInfo.FullName;
            }

            return Utils.GetOperation(columnInfo, paramTypes, opParams);
        }

        /// <summary>
        /// Gathers the source and result columns, then the filter when present. When an index
        /// exists, it adds the index's oids, its groups if built, and its value columns. For a
        /// BaseIndex that is the single Values column; otherwise the index is cast to BaseIndex2
        /// and all of its value columns are added.
        /// </summary>
        protected override ColumnImpl[] GetColumnsForLock()
        {
            List<ColumnImpl> columns = new List<ColumnImpl>();
            columns.Add(sourceColumn);

            columns.Add(_resultColumn);

            if (_filterOids != null)
            {
                columns.Add(_filterOids);
            }

            if (groupIndex != null)
            {
                columns.Add(groupIndex.Oids);
                if (groupIndex.Groups != null)
                {
                    columns.Add(groupIndex.Groups);
                }

                if (groupIndex is BaseIndex)
                {
                    columns.Add((groupIndex as BaseIndex).Values);
                }
                else
                {
                    columns.AddRange((groupIndex as BaseIndex2).Values.Columns);
                }
            }

            return columns.ToArray();
        }
        /// <summary>
        /// Chooses one typed routine by the pair of source and result element types, checking ten
        /// numeric types on each side. Each branch allocates a fresh 100000-element read buffer of
        /// the source type and a 100000-element output buffer of the result type, matching
        /// positionBuffer's length. Some branches call the same routine name for different result
        /// types; the overload is picked by the argument types. A null groups column returns
        /// without writing anything.
        /// </summary>
        private void AggregateByType(ColumnImpl groups)
        {
            if (groups == null)
            {
                return;
            }
            // 64-bit integer source: one branch for each of the ten result types, from here
            // through the Decimal result.
            if ((this.sourceColumn.Type == typeof(Int64)) && (this._resultColumn.Type == typeof(Int64)))
            {
                long[] result = new long[100000]; // 800KB
                AccumulateLongGroupsFromColumn(groups, new long[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int64)) && (this._resultColumn.Type == typeof(Int32)))
            {
                int[] result = new int[100000]; // 400KB
                AccumulateLongGroupsFromColumn(groups, new long[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int64)) && (this._resultColumn.Type == typeof(Int16)))
            {
                short[] result = new short[100000]; // 200KB
                ExecValuesMergingFor_long_into_short(groups, new long[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int64)) && (this._resultColumn.Type == typeof(SByte)))
            {
                sbyte[] result = new sbyte[100000]; // 100KB
                AggregateLongColumn(groups, new long[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int64)) && (this._resultColumn.Type == typeof(Byte)))
            {
                byte[] result = new byte[100000]; // 100KB
                AccumulateInt64Column(groups, new long[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int64)) && (this._resultColumn.Type == typeof(Char)))
            {
                char[] result = new char[100000]; // 200KB
                AggregateInt64Column(groups, new long[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int64)) && (this._resultColumn.Type == typeof(Double)))
            {
                double[] result = new double[100000]; // 800KB
                AggregateInt64OffsetsUnsafe(groups, new long[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int64)) && (this._resultColumn.Type == typeof(Single)))
            {
                float[] result = new float[100000]; // 400KB
                ExecValuesMergingFor_long_into_float(groups, new long[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int64)) && (this._resultColumn.Type == typeof(Decimal)))
            {
                decimal[] result = new decimal[100000]; // 1600KB
                AccumulateLongsByPositions(groups, new long[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int32)) && (this._resultColumn.Type == typeof(Int64)))
            {
                long[] result = new long[100000]; // 800KB
                AccumulateIntGroupsFromColumn(groups, new int[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int32)) && (this._resultColumn.Type == typeof(Int32)))
            {
                int[] result = new int[100000]; // 400KB
                AccumulateIntGroupsFromColumn(groups, new int[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int32)) && (this._resultColumn.Type == typeof(Int16)))
            {
                short[] result = new short[100000]; // 200KB
                ExecValuesMergingFor_int_into_short(groups, new int[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int32)) && (this._resultColumn.Type == typeof(SByte)))
            {
                sbyte[] result = new sbyte[100000]; // 100KB
                AggregateIntColumn(groups, new int[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int32)) && (this._resultColumn.Type == typeof(Byte)))
            {
                byte[] result = new byte[100000]; // 100KB
                AccumulateInt32Column(groups, new int[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int32)) && (this._resultColumn.Type == typeof(Char)))
            {
                char[] result = new char[100000]; // 200KB
                AggregateInt32Column(groups, new int[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int32)) && (this._resultColumn.Type == typeof(Double)))
            {
                double[] result = new double[100000]; // 800KB
                AccumulateInt32ColumnGroups(groups, new int[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int32)) && (this._resultColumn.Type == typeof(Single)))
            {
                float[] result = new float[100000]; // 400KB
                ExecValuesMergingFor_int_into_float(groups, new int[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int32)) && (this._resultColumn.Type == typeof(Decimal)))
            {
                decimal[] result = new decimal[100000]; // 1600KB
                AccumulateIntsByPositions(groups, new int[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int16)) && (this._resultColumn.Type == typeof(Int64)))
            {
                long[] result = new long[100000]; // 800KB
                AccumulateShortGroupsFromColumn(groups, new short[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int16)) && (this._resultColumn.Type == typeof(Int32)))
            {
                int[] result = new int[100000]; // 400KB
                AccumulateShortGroupsFromColumn(groups, new short[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int16)) && (this._resultColumn.Type == typeof(Int16)))
            {
                short[] result = new short[100000]; // 200KB
                ExecValuesMergingFor_short_into_short(groups, new short[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int16)) && (this._resultColumn.Type == typeof(SByte)))
            {
                sbyte[] result = new sbyte[100000]; // 100KB
                AggregateShortColumn(groups, new short[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int16)) && (this._resultColumn.Type == typeof(Byte)))
            {
                byte[] result = new byte[100000]; // 100KB
                AggregateInt16Column(groups, new short[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int16)) && (this._resultColumn.Type == typeof(Char)))
            {
                char[] result = new char[100000]; // 200KB
                AggregateInt16OffsetsUnsafe(groups, new short[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int16)) && (this._resultColumn.Type == typeof(Double)))
            {
                double[] result = new double[100000]; // 800KB
                AccumulateInt16ColumnGroups(groups, new short[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int16)) && (this._resultColumn.Type == typeof(Single)))
            {
                float[] result = new float[100000]; // 400KB
                ExecValuesMergingFor_short_into_float(groups, new short[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Int16)) && (this._resultColumn.Type == typeof(Decimal)))
            {
                decimal[] result = new decimal[100000]; // 1600KB
                AccumulateShortsByPositions(groups, new short[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(SByte)) && (this._resultColumn.Type == typeof(Int64)))
            {
                long[] result = new long[100000]; // 800KB
                AccumulateSByteGroupsFromColumn(groups, new sbyte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(SByte)) && (this._resultColumn.Type == typeof(Int32)))
            {
                int[] result = new int[100000]; // 400KB
                AccumulateSByteGroupsFromColumn(groups, new sbyte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(SByte)) && (this._resultColumn.Type == typeof(Int16)))
            {
                short[] result = new short[100000]; // 200KB
                ExecValuesMergingFor_sbyte_into_short(groups, new sbyte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(SByte)) && (this._resultColumn.Type == typeof(SByte)))
            {
                sbyte[] result = new sbyte[100000]; // 100KB
                AccumulateSByteColumn(groups, new sbyte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(SByte)) && (this._resultColumn.Type == typeof(Byte)))
            {
                byte[] result = new byte[100000]; // 100KB
                AggregateSByteColumn(groups, new sbyte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(SByte)) && (this._resultColumn.Type == typeof(Char)))
            {
                char[] result = new char[100000]; // 200KB
                AggregateSByteOffsetsUnsafe(groups, new sbyte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(SByte)) && (this._resultColumn.Type == typeof(Double)))
            {
                double[] result = new double[100000]; // 800KB
                AccumulateSByteColumnGroups(groups, new sbyte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(SByte)) && (this._resultColumn.Type == typeof(Single)))
            {
                float[] result = new float[100000]; // 400KB
                ExecValuesMergingFor_sbyte_into_float(groups, new sbyte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(SByte)) && (this._resultColumn.Type == typeof(Decimal)))
            {
                decimal[] result = new decimal[100000]; // 1600KB
                AccumulateSBytesByPositions(groups, new sbyte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Byte)) && (this._resultColumn.Type == typeof(Int64)))
            {
                long[] result = new long[100000]; // 800KB
                AccumulateByteGroupsFromColumn(groups, new byte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Byte)) && (this._resultColumn.Type == typeof(Int32)))
            {
                int[] result = new int[100000]; // 400KB
                AccumulateByteGroupsFromColumn(groups, new byte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Byte)) && (this._resultColumn.Type == typeof(Int16)))
            {
                short[] result = new short[100000]; // 200KB
                AggregateByteColumn(groups, new byte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Byte)) && (this._resultColumn.Type == typeof(SByte)))
            {
                sbyte[] result = new sbyte[100000]; // 100KB
                AccumulateByteColumn(groups, new byte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Byte)) && (this._resultColumn.Type == typeof(Byte)))
            {
                byte[] result = new byte[100000]; // 100KB
                AggregateByteColumn(groups, new byte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Byte)) && (this._resultColumn.Type == typeof(Char)))
            {
                char[] result = new char[100000]; // 200KB
                AggregateByteOffsetsUnsafe(groups, new byte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Byte)) && (this._resultColumn.Type == typeof(Double)))
            {
                double[] result = new double[100000]; // 800KB
                AccumulateByteColumnGroups(groups, new byte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Byte)) && (this._resultColumn.Type == typeof(Single)))
            {
                float[] result = new float[100000]; // 400KB
                ExecValuesMergingFor_byte_into_float(groups, new byte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Byte)) && (this._resultColumn.Type == typeof(Decimal)))
            {
                decimal[] result = new decimal[100000]; // 1600KB
                AccumulateBytesByPositions(groups, new byte[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Char)) && (this._resultColumn.Type == typeof(Int64)))
            {
                long[] result = new long[100000]; // 800KB
                AccumulateCharGroupsFromColumn(groups, new char[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Char)) && (this._resultColumn.Type == typeof(Int32)))
            {
                int[] result = new int[100000]; // 400KB
                ExecValuesMergingFor_char_into_int(groups, new char[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Char)) && (this._resultColumn.Type == typeof(Int16)))
            {
                short[] result = new short[100000]; // 200KB
                AggregateCharColumn(groups, new char[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Char)) && (this._resultColumn.Type == typeof(SByte)))
            {
                sbyte[] result = new sbyte[100000]; // 100KB
                AccumulateCharColumn(groups, new char[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Char)) && (this._resultColumn.Type == typeof(Byte)))
            {
                byte[] result = new byte[100000]; // 100KB
                AggregateCharColumn(groups, new char[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Char)) && (this._resultColumn.Type == typeof(Char)))
            {
                char[] result = new char[100000]; // 200KB
                AggregateCharOffsetsUnsafe(groups, new char[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Char)) && (this._resultColumn.Type == typeof(Double)))
            {
                double[] result = new double[100000]; // 800KB
                AccumulateCharColumnGroups(groups, new char[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Char)) && (this._resultColumn.Type == typeof(Single)))
            {
                float[] result = new float[100000]; // 400KB
                ExecValuesMergingFor_char_into_float(groups, new char[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Char)) && (this._resultColumn.Type == typeof(Decimal)))
            {
                decimal[] result = new decimal[100000]; // 1600KB
                AccumulateCharsByPositions(groups, new char[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Double)) && (this._resultColumn.Type == typeof(Int64)))
            {
                long[] result = new long[100000]; // 800KB
                AccumulateDoubleGroupsFromColumn(groups, new double[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Double)) && (this._resultColumn.Type == typeof(Int32)))
            {
                int[] result = new int[100000]; // 400KB
                ExecValuesMergingFor_double_into_int(groups, new double[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Double)) && (this._resultColumn.Type == typeof(Int16)))
            {
                short[] result = new short[100000]; // 200KB
                AggregateDoubleColumn(groups, new double[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Double)) && (this._resultColumn.Type == typeof(SByte)))
            {
                sbyte[] result = new sbyte[100000]; // 100KB
                AccumulateDoubleColumn(groups, new double[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Double)) && (this._resultColumn.Type == typeof(Byte)))
            {
                byte[] result = new byte[100000]; // 100KB
                AggregateDoubleColumn(groups, new double[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Double)) && (this._resultColumn.Type == typeof(Char)))
            {
                char[] result = new char[100000]; // 200KB
                AggregateDoubleOffsetsUnsafe(groups, new double[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Double)) && (this._resultColumn.Type == typeof(Double)))
            {
                double[] result = new double[100000]; // 800KB
                AccumulateDoubleColumnGroups(groups, new double[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Double)) && (this._resultColumn.Type == typeof(Single)))
            {
                float[] result = new float[100000]; // 400KB
                ExecValuesMergingFor_double_into_float(groups, new double[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Double)) && (this._resultColumn.Type == typeof(Decimal)))
            {
                decimal[] result = new decimal[100000]; // 1600KB
                AccumulateDoublesByPositions(groups, new double[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Single)) && (this._resultColumn.Type == typeof(Int64)))
            {
                long[] result = new long[100000]; // 800KB
                AccumulateFloatGroupsFromColumn(groups, new float[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Single)) && (this._resultColumn.Type == typeof(Int32)))
            {
                int[] result = new int[100000]; // 400KB
                ExecValuesMergingFor_float_into_int(groups, new float[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Single)) && (this._resultColumn.Type == typeof(Int16)))
            {
                short[] result = new short[100000]; // 200KB
                AggregateFloatColumn(groups, new float[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Single)) && (this._resultColumn.Type == typeof(SByte)))
            {
                sbyte[] result = new sbyte[100000]; // 100KB
                AccumulateSingleColumn(groups, new float[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Single)) && (this._resultColumn.Type == typeof(Byte)))
            {
                byte[] result = new byte[100000]; // 100KB
                AggregateSingleColumn(groups, new float[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Single)) && (this._resultColumn.Type == typeof(Char)))
            {
                char[] result = new char[100000]; // 200KB
                AggregateSingleOffsetsUnsafe(groups, new float[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Single)) && (this._resultColumn.Type == typeof(Double)))
            {
                double[] result = new double[100000]; // 800KB
                AccumulateSingleColumnGroups(groups, new float[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Single)) && (this._resultColumn.Type == typeof(Single)))
            {
                float[] result = new float[100000]; // 400KB
                ExecValuesMergingFor_float_into_float(groups, new float[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Single)) && (this._resultColumn.Type == typeof(Decimal)))
            {
                decimal[] result = new decimal[100000]; // 1600KB
                AccumulateFloatsByPositions(groups, new float[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Decimal)) && (this._resultColumn.Type == typeof(Int64)))
            {
                long[] result = new long[100000]; // 800KB
                AccumulateDecimalGroupsFromColumn(groups, new decimal[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Decimal)) && (this._resultColumn.Type == typeof(Int32)))
            {
                int[] result = new int[100000]; // 400KB
                ExecValuesMergingFor_decimal_into_int(groups, new decimal[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Decimal)) && (this._resultColumn.Type == typeof(Int16)))
            {
                short[] result = new short[100000]; // 200KB
                AggregateDecimalColumn(groups, new decimal[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Decimal)) && (this._resultColumn.Type == typeof(SByte)))
            {
                sbyte[] result = new sbyte[100000]; // 100KB
                AccumulateDecimalColumn(groups, new decimal[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Decimal)) && (this._resultColumn.Type == typeof(Byte)))
            {
                byte[] result = new byte[100000]; // 100KB
                AggregateDecimalColumn(groups, new decimal[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Decimal)) && (this._resultColumn.Type == typeof(Char)))
            {
                char[] result = new char[100000]; // 200KB
                AggregateDecimalOffsetsUnsafe(groups, new decimal[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Decimal)) && (this._resultColumn.Type == typeof(Double)))
            {
                double[] result = new double[100000]; // 800KB
                AccumulateDecimalColumnGroups(groups, new decimal[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Decimal)) && (this._resultColumn.Type == typeof(Single)))
            {
                float[] result = new float[100000]; // 400KB
                ExecValuesMergingFor_decimal_into_float(groups, new decimal[100000], result);
            }
            else if ((this.sourceColumn.Type == typeof(Decimal)) && (this._resultColumn.Type == typeof(Decimal)))
            {
                decimal[] result = new decimal[100000]; // 1600KB
                ExecValuesMergingFor_decimal_into_decimal(groups, new decimal[100000], result);
            }
        }
    }
}
