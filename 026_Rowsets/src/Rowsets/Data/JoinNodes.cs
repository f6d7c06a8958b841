/*
 * RelationNode is a table fetcher for one table view joined to a target view through a view
 * relation. Its WriteRowValues puts the row number read by the inner fetcher into the key-column
 * slot of a row array that other nodes share. InnerJoinNode adds no behavior. OuterJoinNode also
 * sets its child binding's value column to 0.
 */
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;

namespace C1.Data
{
	internal abstract class RelationNode : ComplexTableFetcher
	{
		private ViewRelation _relation;
		private TableView _targetView;

		/// <summary>
		/// Passes a null rowset to the base; the relation binding determines the key column that
		/// WriteRowValues fills.
		/// </summary>
		internal RelationNode(DiagramSession session, TableView tableView, Connection connection, ViewRelation relation, TableView targetView, RelationBinding relationLink) : base(session, tableView, null, connection, relationLink)
		{
			this._relation = relation;
			this._targetView = targetView;
		}

		internal virtual void WriteRowValues(QueryBuilderBase cursor, object[] values, bool skipRow, bool isUpdateEvent)
		{
			if (skipRow)
			{
				// -1 in the key column marks that this node has no row for the combined record;
				// nothing is read from the cursor.
				values[this.keyColumn.KeyColumn()] = -1;
				return;
			}
			int rowNo = this.simpleFetcher.ReadRow(cursor, isUpdateEvent);
			values[this.keyColumn.KeyColumn()] = rowNo;
			// When reading leaves no current row, the key column is switched inactive after its
			// slot has been written.
			if (!this.simpleFetcher.HasCurrentRow)
				this.keyColumn.SetActive(false);
		}

		internal ViewRelation Relation
		{
			get
			{
				return this._relation;
			}
		}

		internal TableView TargetView
		{
			get
			{
				return this._targetView;
			}
		}
	}

	internal class InnerJoinNode : RelationNode
	{
		internal InnerJoinNode(DiagramSession session, TableView tableView, Connection connection, ViewRelation relation, TableView targetView, ParentRelationBinding relationLink) : base(session, tableView, connection, relation, targetView, relationLink)
		{
		}
	}

	internal class OuterJoinNode : RelationNode
	{
		private ChildRelationBinding _childLink;

		internal OuterJoinNode(DiagramSession session, TableView tableView, Connection connection, ViewRelation relation, TableView targetView, ChildRelationBinding relationLink) : base(session, tableView, connection, relation, targetView, relationLink)
		{
			this._childLink = relationLink;
		}

		internal override void WriteRowValues(QueryBuilderBase cursor, object[] values, bool skipRow, bool isUpdateEvent)
		{
			base.WriteRowValues(cursor, values, skipRow, isUpdateEvent);
			// Runs after the base call, so the value column is 0 whether or not the row was
			// skipped.
			values[this._childLink.ValueColumn] = 0;
		}
	}
}
