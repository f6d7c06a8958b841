/*
 * Represents one link of a relation chain: it keeps an ordered list of join nodes, and on fetch it
 * builds a single select builder that joins their table views. The first node may attach to a view
 * that belongs to an earlier link's cursor in the same chain. The builder becomes this link's
 * cursor, and FillValues, CollectRow and UpdateHasMore all read it, so FetchRows must run before
 * them. HasMore is the negation of the cursor's IsReady result and changes only when UpdateHasMore
 * runs.
 */
using System.Collections;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	internal class ChainLink : VirtualFetcher
	{
		/// <summary>
		/// The owning chain; FetchRows asks it for the links before this one through GetLink.
		/// </summary>
		private RelationChain _parentRelationNode;
		/// <summary>
		/// Position of this link in the owning chain; only links with a lower index are searched
		/// for a parent cursor.
		/// </summary>
		private int _linkIndex;
		/// <summary>
		/// RelationNode items in the order they were added; the first node is the only one allowed
		/// to join outside this link's own builder.
		/// </summary>
		private ArrayList _tableNodes = new ArrayList();
		/// <summary>
		/// Starts true, so HasMore reads true until UpdateHasMore has run against an opened cursor.
		/// </summary>
		private bool _enabled = true;

		/// <summary>
		/// Shares the chain's session, table view and rowset but uses its own connection for the
		/// nodes it creates.
		/// </summary>
		internal ChainLink(RelationChain parentRelationNode, int linkIndex, Connection networkConnection) : base(parentRelationNode.Session, parentRelationNode.TableView, parentRelationNode.Rowset, networkConnection)
		{
			this._parentRelationNode = parentRelationNode;
			this._linkIndex = linkIndex;
		}

		/// <summary>
		/// Order matters: FetchRows joins nodes in list order, and every node after the first must
		/// target a view already in the builder.
		/// </summary>
		internal void AddInnerJoin(TableView tableView, ViewRelation viewRelation, TableView targetView, ParentRelationBinding relationLink)
		{
			InnerJoinNode joinNode = new InnerJoinNode(this.session, tableView, this.connection, viewRelation, targetView, relationLink);
			this._tableNodes.Add(joinNode);
		}

		internal void AddOuterJoin(TableView tableView, ViewRelation viewRelation, TableView targetView, ChildRelationBinding relationLink)
		{
			OuterJoinNode joinNode = new OuterJoinNode(this.session, tableView, this.connection, viewRelation, targetView, relationLink);
			this._tableNodes.Add(joinNode);
		}

		/// <summary>
		/// Throws when no nodes were added; otherwise it looks for a parent cursor, replaces the
		/// cursor with a new builder and joins each node's view to the builder in turn.
		/// </summary>
		internal override void FetchRows(FilterConditions filterConditions, VirtualFetchInfo virtualFetchInfo, int start, int length)
		{
			QueryBuilderBase parentCursor = null;
			if (this._tableNodes.Count == 0)
				throw new DbAccessException(ResourceStrings.NoFieldsMessage);
			RelationNode firstNode = (RelationNode) this._tableNodes[0];
			if (firstNode.TargetView != null)
			{
				// Scans earlier links in order and stops at the first cursor that already holds
				// the first node's target view; with _linkIndex 2 it checks link 0, then link 1.
				for (int i = 0; parentCursor == null && i < this._linkIndex; ++i)
				{
					ChainLink link = this._parentRelationNode.GetLink(i);
					foreach (TableSource source in link.Cursor.Views)
					{
						if (source.TableView == firstNode.TargetView)
						{
							parentCursor = link.Cursor;
							break;
						}
					}
				}
			}
			SelectStatementBuilder builder = new TableDataReader(this, parentCursor, filterConditions, virtualFetchInfo, start, length);
			this.cursor = builder;
			// Each node's target is looked up among the builder's views; a node with no target
			// view is joined with a null source.
			foreach (RelationNode node in this._tableNodes)
			{
				TableSource joinedSource = null;
				if (node.TargetView != null)
				{
					foreach (TableSource source in builder.Views)
					{
						if (source.TableView == node.TargetView)
						{
							joinedSource = source;
							break;
						}
					}
					if (joinedSource == null)
					{
						// A missing target is an error for every node but the first, which may
						// still find its target in the parent cursor's views.
						if (node != firstNode)
							throw new DbAccessException(ResourceStrings.IncorrectJoinsMessage);
						// If there is no parent cursor, or it lacks the view, joinedSource stays
						// null when the first node is joined.
						if (parentCursor != null)
						{
							foreach (TableSource source in parentCursor.Views)
							{
								if (source.TableView == node.TargetView)
								{
									joinedSource = source;
									break;
								}
							}
						}
					}
				}
				builder.AddJoinedView(node.TableView, joinedSource, node.Relation);
			}
		}

		/// <summary>
		/// Always -1; this link's values reach the row through FillValues, called by the chain.
		/// </summary>
		internal override int ReadRow(QueryBuilderBase source, bool isUpdateEvent)
		{
			return -1;
		}

		internal void UpdateHasMore()
		{
			_enabled = !this.cursor.IsReady();
		}

		/// <summary>
		/// Every node writes into the shared row array, and HasMore is passed as skipRow, so while
		/// HasMore is true each node stores -1 in its key column.
		/// </summary>
		internal void FillValues(object[] values, bool isUpdateEvent)
		{
			for (int i = 0; i < this._tableNodes.Count; ++i)
				this.treeNode(i).WriteRowValues(this.cursor, values, this.HasMore, isUpdateEvent);
		}

		/// <summary>
		/// Takes one snapshot of the cursor's current values, RowCount entries read by position,
		/// and appends it as a new array to rows.
		/// </summary>
		internal void CollectRow(ArrayList rows)
		{
			object[] localObjectArray = new object[this.cursor.RowCount];
			for (int i = 0; i < this.cursor.RowCount; ++i)
				localObjectArray[i] = this.cursor.GetValueAt(i);
			rows.Add(localObjectArray);
		}

		private RelationNode treeNode(int index)
		{
			return (RelationNode) this._tableNodes[index];
		}

		internal bool HasMore
		{
			get
			{
				return _enabled;
			}
		}
	}
}
