/*
 * Describes a join for JoinView: the right-hand pipeline, paired key column names and an optional
 * map for renaming joined columns. The table overloads wrap the table in a new TableView2, and the
 * single-column overloads wrap each name in a one-element array. Keys pair by position: JoinView
 * looks up SourceColumns[i] relative to its own parent and TargetColumns[i] relative to Source,
 * for each index of SourceColumns.
 */
using System.Collections.Generic;

namespace C1.DataEngine
{
    /// <summary>
    /// Joins two pipelines
    /// </summary>
    internal class JoinSpec
    {
        public JoinSpec(TableImpl baseTable, string baseColumn, string joinColumn, Dictionary<string, string> columnNameConversions = null)
            : this(new TableView2(baseTable), baseColumn, joinColumn, columnNameConversions) { }
        public JoinSpec(TableImpl baseTable, string[] baseColumns, string[] joinColumns, Dictionary<string, string> columnNameConversions = null)
            : this(new TableView2(baseTable), baseColumns, joinColumns, columnNameConversions) {}
        public JoinSpec(TableView2 basePipeline, string baseColumn, string joinColumn, Dictionary<string, string> columnNameConversions = null)
            : this(basePipeline, new[]{baseColumn}, new[]{joinColumn}, columnNameConversions) {}
        public JoinSpec(TableView2 basePipeline, string[] baseColumns, string[] joinColumns, Dictionary<string, string> columnNameConversions = null)
        {
            Source = basePipeline;
            SourceColumns = baseColumns;
            TargetColumns = joinColumns;
            // Null means every joined column keeps its own name.
            NameMap = columnNameConversions;
        }

        public TableView2 Source { get { return _source; } set { _source = value; } }
        public string[] SourceColumns { get { return _sourceColumns; } set { _sourceColumns = value; } }
        public string[] TargetColumns { get { return _targetColumns; } set { _targetColumns = value; } }
        public Dictionary<string, string> NameMap { get { return _nameMap; } set { _nameMap = value; } }

        private TableView2 _source;
        private string[] _sourceColumns;
        private string[] _targetColumns;
        private Dictionary<string, string> _nameMap;
    }
}
