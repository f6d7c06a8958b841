/*
 * Turns fetched query results into rows of in-memory rowsets for diagram table views.
 * SimpleTableRowWriter finds or adds a row in a table's rowset by primary key. TableViewRowWriter
 * and the relation readers wrap one of these and store the resulting row position in a view
 * rowset's row-number column. ComplexRowReader drives several SegmentReaders: it opens them in
 * order so later segments can attach to nodes of earlier segments' builders, advances them
 * together, and assembles one target row from the relation readers of every segment. RowField and
 * RowFieldCollection give typed access to node fields whose values come from the owning node's
 * rowset.
 */
using System;
using System.Data;
using System.Collections;

using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;

namespace C1.Data
{
	#region SimpleTable row writer
	
	/// <summary>
	/// Writes a row of a SimpleTable's rowset from the current values of the builder node for the
	/// primary view. When a row with the same primary key is already present, that row is reused
	/// instead of a second one being added.
	/// </summary>
	internal class SimpleTableRowWriter : RowsetFetcher
	{
		private SimpleTable _simpleDiagEntity;
		/// <summary>
		/// Rowset ordinals of the primary key columns, or null when the rowset has no primary key,
		/// in which case SaveRow never searches and always adds a row.
		/// </summary>
		private int[] _primaryKeyFieldNos;
		/// <summary>
		/// Starts true; SaveRow sets it to false when the key lookup finds an existing row, and
		/// RelationRowReader reads it through IsNewRow.
		/// </summary>
		private bool _inserted = true;

		internal SimpleTableRowWriter(DiagramSession diagramSession, TableView diagEntity, InternalRowset rowset, Connection connection)
			: base(diagramSession, diagEntity, rowset, connection)
		{
			// Note that the entity must be a SimpleTable in this context
			_simpleDiagEntity = diagEntity.Table as SimpleTable;
			// Must run after the base constructor has set _rowset, because it reads that rowset's
			// primary key.
			CreatePrimaryKeyInfo();
		}

		/// <summary>
		/// Overload taking the table explicitly; TableViewRowWriter uses it with the rowset the
		/// session holds for that table rather than the view's own rowset.
		/// </summary>
		internal SimpleTableRowWriter(
			DiagramSession diagramSession, TableView diagEntity, SimpleTable entity, 
			InternalRowset rowset, Connection connection)
			: base(diagramSession, diagEntity, rowset, connection)
		{			
			_simpleDiagEntity = entity;
			CreatePrimaryKeyInfo();
		}

		// virtual content tables need no reading (the content is generated on demand)
		internal override int Fetch(FilterConditions cd, VirtualFetchInfo fetchInfo, int indexPageIndex, int indexPageSize, DateTime stamp) { return 0; }
		internal override void Open(FilterConditions cd, VirtualFetchInfo fetchInfo, int indexPageIndex, int indexPageSize) {}
		internal override bool MovePrevious(bool expandIndex) { return false; }

		/// <summary>
		/// Ensures the existence of the content table row.
		/// </summary>
		internal override int SaveRow(TableBuilder builder, bool acceptChanges)
		{
			// 1. search by primary key
			int pos = -1;
			// The node the builder filled for the primary view. Its field i supplies the value for
			// rowset column i, both in the key lookup and in the update loop below, so node fields
			// and rowset fields are taken to share order.
			FieldCollectionHolder virtualContentTableNode = builder.GetRowReaderNode(this._primaryDiaEntity);

			if (_primaryKeyFieldNos != null)
			{
				object[] pkValues = new object[_primaryKeyFieldNos.Length];
				bool primaryKeyHasValueNull = false;
				for(int i=0;i<_primaryKeyFieldNos.Length;i++)
				{
					RowField valuePointer = virtualContentTableNode.Fields[_primaryKeyFieldNos[i]];
					pkValues[i] =  valuePointer.Value;
					// A null key value that IsChanged reports as set makes the row unusable: -1 is
					// returned and nothing is searched or added. A null that is not so flagged
					// only disables the search, so the row is added as new.
					if(TextHelper.IsNull(pkValues[i]))
					{
						if(valuePointer.IsChanged)
							return -1;
						primaryKeyHasValueNull = true;
					}
				}
				// Example: key ordinals [0, 2] holding 7 and "A" give pkValues {7, "A"} for
				// FindByPrimaryKey.
				if (!primaryKeyHasValueNull)
				{
					pos = this._rowset.FindByPrimaryKey(pkValues);
				}
			}

			// 2. add row if required
			if (pos != -1)
			{
				// ok--row value present in rowset
				DataItem row = (DataItem) this._rowset.Rows[pos];
				// if the row already existed in the rowset, we have to update its values
				if ((row.RowState == DataRowStateEnum.Unchanged) && (_rowset.FillStamp < this._fetchFinishStampDateTime))
				{
					// Only an unchanged row filled before this fetch finished is refreshed, so
					// rows with pending edits keep their values. Key columns are skipped because
					// they already matched, nulls become DBNull, and the AcceptChanges call
					// afterwards keeps the refresh from looking like a user edit.
					for(int i = 0; i < virtualContentTableNode.Fields.Count; i++)
					{
						RowField valuePointer = virtualContentTableNode.Fields[i];
						
						if (!valuePointer.Field.PrimaryKey) // do not touch thee primary keys
						{
							object val =  valuePointer.Value;
							if (val == null)
								val = DBNull.Value;
							this._rowset.Fields[i].SetNodeValue(
								row, 
								val
								);
						}
					}
					row.DataRow.AcceptChanges();
				}

				// When changes are not to be accepted, the row is left in edit mode for the
				// caller.
				if (!acceptChanges)
					row.BeginEdit();
				_inserted = false;
				return pos;
			}
			else
			{
				// row must be created because rowset does not contain it
				object[] rawValues = new object[virtualContentTableNode.Fields.Count];
				for(int i = 0; i < virtualContentTableNode.Fields.Count; i++)
				{
					RowField valuePointer = virtualContentTableNode.Fields[i];						
					rawValues[i] = valuePointer.Value;
					// Unset null key values become DBNull before AddRow; other nulls are passed as
					// they are.
					if(valuePointer.Field.PrimaryKey && rawValues[i] == null && valuePointer.IsChanged == false)
					{
						rawValues[i] = DBNull.Value;
					}
				}

				DataItem newrow = this._rowset.AddRow(rawValues);

				if (!acceptChanges)
					newrow.BeginEdit();

				// Returns the new row's index in the rowset, the same kind of position the
				// found-row branch returns.
				return newrow.Index;
			}
		}

		#region helpers
		private void CreatePrimaryKeyInfo()
		{
			_primaryKeyFieldNos = null;

			// Example: primary key fields with ordinals 1 and 4 give [1, 4]. A null or empty
			// PrimaryKey leaves the array null.
			RowsetField[] primaryKeys = this._rowset.PrimaryKey;
			if ((primaryKeys != null) && (primaryKeys.Length > 0))
			{
				// OK--has a primary key, and thus maybe filled already

				// calc. mapping RowsetField[]->int[]
				this._primaryKeyFieldNos = new int[primaryKeys.Length];
				for(int i = 0; i < primaryKeys.Length; i++)
				{
					this._primaryKeyFieldNos[i] = primaryKeys[i].Ordinal;
				}
			}
		}

		#endregion

		#region properties

		internal bool IsNewRow { get{ return this._inserted; } }

		#endregion
	}
	
	#endregion

	#region TableView row writer

	/// <summary>
	/// Writes a view row that only points at a row of the underlying table's rowset: tableReader
	/// saves the table row, and its position goes into the RowNoOrdinal column.
	/// </summary>
	internal class TableViewRowWriter : RowsetFetcher 
	{
		protected SimpleTableRowWriter tableReader;
		protected ColumnRowsetReference rowsetRef;

		internal TableViewRowWriter(DiagramSession diagramSession, TableView diagEntity, InternalRowset rowset, Connection connection, ColumnRowsetReference rowsetRef) : base(diagramSession, diagEntity, rowset, connection)
		{
			this.rowsetRef = rowsetRef;

			// The cast throws when the view's table is not a SimpleTable.
			SimpleTable entity = (SimpleTable) diagEntity.Table;
			// The inner writer targets the session's rowset for the table, not this view's rowset.
			InternalRowset virtualRowset = _diagramSession.FindRowsetForTable(entity);
			tableReader = new SimpleTableRowWriter(_diagramSession, diagEntity, entity, virtualRowset, connection);
		}

		internal override void Open(FilterConditions cd, VirtualFetchInfo fetchInfo, int indexPageIndex, int indexPageSize)
		{
			// Opens a command rowset with no parent builder and adds the primary view as its root
			// entity with no parent node or relation.
			SqlRowsetBase rowset = new CommandRowset(this, null, cd, fetchInfo, indexPageIndex, indexPageSize);
			_currentRowset = rowset;
			rowset.AddEntity(_primaryDiaEntity, null, null);
		}

		internal override void MoveNext()
		{
			base.MoveNext();
			// The base step runs first, then the command rowset fetches its next record.
			_currentRowset.FetchNext();
		}

        internal override int SaveRow(TableBuilder builder, bool acceptChanges)
		{
			int pos = this.tableReader.SaveRow(builder, acceptChanges);

			// Only RowNoOrdinal is filled; all other columns stay null. Example: a table row saved
			// at position 12 gives a view row whose RowNoOrdinal column holds 12, and a -1 from
			// the inner writer is stored as -1.
			object[] row = new object[this._rowset.Storage.Columns.Count];
			row[this.rowsetRef.RowNoOrdinal] = pos;

			// While _pendingRows is set, the row is buffered and -1 is returned, since no index
			// exists yet.
			if (this._pendingRows != null)
			{
				this._pendingRows.Add(row);
				return -1;
			}
			else
			{
				DataItem newrow = this._rowset.AddRow(row);

				if (!acceptChanges)
					newrow.BeginEdit();

				return newrow.Index;
			}

		}
	}
	#endregion

	#region ComplexRowReader

	/// <summary>
	/// Reads the rows of a complex entity by combining the rows of its segments.
	/// </summary>
	internal class ComplexRowReader : RowsetFetcher
	{
		/// <summary>
		/// Index of the segment being stepped back in MovePrevious; Fetch resets it to 0.
		/// </summary>
		private int _currentSegment;
		private ArrayList _segments = new ArrayList();

		internal ComplexRowReader(DiagramSession diagramSession, TableView diagEntity, InternalRowset rowset) : base(diagramSession, diagEntity, rowset, null)
		{
		}

		internal void AddSegment(SegmentReader segment)
		{
			_segments.Add(segment);
		}

		internal override void Open(FilterConditions cd, VirtualFetchInfo fetchInfo, int indexPageIndex, int indexPageSize)
		{
			// Paged fetching with fetchInfo works only with exactly one segment.
			if (fetchInfo != null && _segments.Count != 1)
				throw new SchemaException(ErrorMessages.Exc_SingleSegmentRequired, _primaryDiaEntity.Table.Name, _primaryDiaEntity.Table.GetType());

			// Segments open in the order they were added. A segment's Open searches the builders
			// of lower-level segments, so those must already be open.
			foreach (SegmentReader segment in _segments)
				segment.Open(cd, fetchInfo, indexPageIndex, indexPageSize);
		}

		/// <summary>
		/// Advances segment 0 first and moves on to the next segment only while the one just
		/// advanced reports HasMore false. It stops at the first segment reporting HasMore true, so
		/// later segments are not touched on that call.
		/// </summary>
		internal override void MoveNext()
		{
			foreach (SegmentReader segment in _segments)
			{
				segment.MoveNext();
				segment.AdvanceCursor();
				if (segment.HasMore)
					break;
			}
		}

		internal override void Close()
		{
			foreach (SegmentReader segment in _segments)
				segment.Close();
		}

		internal override int Fetch(FilterConditions cd, VirtualFetchInfo fetchInfo, int indexPageIndex, int indexPageSize, DateTime stamp)
		{
			_currentSegment = 0;
			return base.Fetch(cd, fetchInfo, indexPageIndex, indexPageSize, stamp);
		}

		internal override bool MovePrevious(bool expandIndex)
		{
			// Starts at the last segment and walks back until one can step back. Example with
			// three segments: if segment 2 cannot move but segment 1 can, the following loop then
			// advances segment 2, stopping at the first later segment that reports HasMore.
			_currentSegment = _segments.Count - 1;
			if (!MoveSegmentPrevious(expandIndex))
				return false;

			for (int i = _currentSegment + 1; i < _segments.Count; i++)
			{
				SegmentReader segment = GetSegment(i);
				segment.AdvanceCursor();
				if (segment.HasMore)
					break;
			}
			return true;
		}

		internal override int SaveRow(TableBuilder builder, bool acceptChanges)
		{
			// The target row is sized to the complex rowset's storage, and each segment writes
			// only the columns its relation readers own.
			object[] row = new object[TargetRowset.Storage.Columns.Count];
			foreach (SegmentReader segment in _segments)
				segment.FillRow(row, acceptChanges);

			if (_pendingRows != null)
			{
				_pendingRows.Add(row);
				return -1;
			}

			DataItem newrow = TargetRowset.AddRow(row);
			if (!acceptChanges)
				newrow.BeginEdit();
			return newrow.Index;
		}

		/// <summary>
		/// Adds rows that SaveRow buffered while _pendingRows was set.
		/// </summary>
		internal override void SaveRows(IList rows, bool acceptChanges)
		{
			ComplexDiagramEntityRowset rowset = TargetRowset;
			foreach (object[] row in rows)
			{
				DataItem newrow = rowset.AddRow(row);
				if (!acceptChanges)
					newrow.BeginEdit();
			}
		}

		/// <summary>
		/// Only the first segment's current values are captured.
		/// </summary>
		internal override void CollectCurrentRow(TableBuilder builder)
		{
			((SegmentReader) _segments[0]).CaptureRow(_collectedRows);
		}

		/// <summary>
		/// Recursive: a segment is asked to step back only when its HasMore is false. Returns false
		/// once segment 0 also cannot move.
		/// </summary>
		private bool MoveSegmentPrevious(bool expandIndex)
		{
			SegmentReader segment = GetSegment(_currentSegment);
			if (!segment.HasMore && segment.MovePrevious(expandIndex))
				return true;

			if (_currentSegment == 0)
				return false;

			_currentSegment--;
			return MoveSegmentPrevious(expandIndex);
		}

		internal SegmentReader GetSegment(int index)
		{
			return (SegmentReader) _segments[index];
		}

		/// <summary>
		/// Looked up from the session on each use; the as-cast yields null if the view's rowset is
		/// of another type.
		/// </summary>
		private ComplexDiagramEntityRowset TargetRowset
		{
			get { return _diagramSession.FindRowsetForView(_primaryDiaEntity) as ComplexDiagramEntityRowset; }
		}
	}
	#endregion

	#region SegmentReader

	/// <summary>
	/// Reads one segment of a complex entity, made of one or more related table views.
	/// </summary>
	internal class SegmentReader : RowsetFetcher
	{
		private ComplexRowReader _complexReader;
		/// <summary>
		/// Position among the complex reader's segments; Open searches only segments with a lower
		/// level for the parent builder.
		/// </summary>
		private int _segmentLevel;
		/// <summary>
		/// Relation readers in the order added. Each reader's parent node must come from a reader
		/// added earlier or, for the first reader only, from the parent builder.
		/// </summary>
		private ArrayList _relations = new ArrayList();
		/// <summary>
		/// Set by AdvanceCursor to the negation of FetchNext's result.
		/// </summary>
		private bool _hasMore = true;

		internal SegmentReader(ComplexRowReader complexReader, int segmentLevel, Connection connection) : base(complexReader.DiagramSession, complexReader.DiagramEntity, complexReader.Rowset, connection)
		{
			_complexReader = complexReader;
			_segmentLevel = segmentLevel;
		}

		internal void AddDiagramRelation(TableView diagEntity, ViewRelation relation, TableView parentDiagramEntity, MainEntity rowsetRef)
		{
			ChildRelationReader reader = new ChildRelationReader(_diagramSession, diagEntity, _connection, relation, parentDiagramEntity, rowsetRef);
			_relations.Add(reader);
		}

		internal void AddEntityRelation(TableView diagEntity, ViewRelation relation, TableView parentDiagramEntity, ForeignRowsetReference rowsetRef)
		{
			LinkedRelationReader reader = new LinkedRelationReader(_diagramSession, diagEntity, _connection, relation, parentDiagramEntity, rowsetRef);
			_relations.Add(reader);
		}

		internal override void Open(FilterConditions cd, VirtualFetchInfo fetchInfo, int indexPageIndex, int indexPageSize)
		{
			TableBuilder parentBuilder = null;
			if (_relations.Count == 0)
				throw new DbAccessException(ErrorMessages.Exc_NoSegmentRelations);

			// Only the first reader may have a parent view outside this segment. The parent
			// builder is the CurrentBuilder of the first lower-level segment that has a node for
			// that view.
			RelationRowReader firstReader = (RelationRowReader) _relations[0];
			if (firstReader.ParentView != null)
			{
				for (int level = 0; parentBuilder == null && level < _segmentLevel; level++)
				{
					SegmentReader segment = _complexReader.GetSegment(level);
					foreach (FieldCollectionHolder node in segment.CurrentBuilder.Nodes)
					{
						if (node.DiagramEntity == firstReader.ParentView)
						{
							parentBuilder = segment.CurrentBuilder;
							break;
						}
					}
				}
			}

			SqlRowsetBase rowset = new CommandRowset(this, parentBuilder, cd, fetchInfo, indexPageIndex, indexPageSize);
			_currentRowset = rowset;
			foreach (RelationRowReader reader in _relations)
			{
				FieldCollectionHolder parentNode = null;
				if (reader.ParentView != null)
				{
					// Parent nodes are looked up among nodes already added to this rowset, so a
					// reader's parent must be added before the reader itself.
					foreach (FieldCollectionHolder node in rowset.Nodes)
					{
						if (node.DiagramEntity == reader.ParentView)
						{
							parentNode = node;
							break;
						}
					}
					if (parentNode == null)
					{
						// Only the first reader may take its parent node from the parent builder;
						// for any other reader a missing parent is an error.
						if (reader != firstReader)
							throw new DbAccessException(ErrorMessages.Exc_ParentNodeNotFound);

						if (parentBuilder != null)
						{
							foreach (FieldCollectionHolder node in parentBuilder.Nodes)
							{
								if (node.DiagramEntity == reader.ParentView)
								{
									parentNode = node;
									break;
								}
							}
						}
					}
				}
				// A reader without a parent view is added with a null parent node.
				rowset.AddEntity(reader.DiagramEntity, parentNode, reader.ViewRelation);
			}
		}

		internal override int SaveRow(TableBuilder builder, bool acceptChanges)
		{
			// Segments write nothing on their own; ComplexRowReader.SaveRow collects their columns
			// through FillRow.
			return -1;
		}

		internal void AdvanceCursor()
		{
			_hasMore = !_currentRowset.FetchNext();
		}

		internal void FillRow(object[] targetRow, bool acceptChanges)
		{
			// HasMore is passed as staticRowComplete, so while it is true each relation reader
			// writes -1 instead of saving a row.
			for (int i = 0; i < _relations.Count; i++)
				GetRelation(i).FillSegmentRow(_currentRowset, targetRow, HasMore, acceptChanges);
		}

		internal void CaptureRow(ArrayList rows)
		{
			// Copies every field of the current command rowset, by position, into a new array
			// appended to rows.
			object[] row = new object[_currentRowset.FieldCount];
			for (int i = 0; i < _currentRowset.FieldCount; i++)
				row[i] = _currentRowset[i];
			rows.Add(row);
		}

		private RelationRowReader GetRelation(int index)
		{
			return (RelationRowReader) _relations[index];
		}

		internal bool HasMore
		{
			get { return _hasMore; }
		}
	}
	#endregion

	#region RelationRowReader
	/// <summary>
	/// Base for the readers of one relation within a segment. It gives the base class a null view
	/// rowset and writes into a target row supplied by the segment instead.
	/// </summary>
	internal abstract class RelationRowReader : TableViewRowWriter
	{
		private ViewRelation _relation;
		private TableView _parentView;

		internal RelationRowReader(DiagramSession diagramSession, TableView diagEntity, Connection connection, ViewRelation rel, TableView parentDiagramEntity, RelationRowsetReference rowsetRef) : base(diagramSession, diagEntity, null, connection, rowsetRef)
		{
			_relation = rel;
			_parentView = parentDiagramEntity;
		}

		internal virtual void FillSegmentRow(TableBuilder builder, object[] targetRow, bool staticRowComplete, bool acceptChanges)
		{
			if (staticRowComplete)
			{
				targetRow[this.rowsetRef.RowNoOrdinal] = -1;
				return;
			}

			// Saves or finds the table row through the inner SimpleTableRowWriter and records its
			// position, for example 5, in RowNoOrdinal.
			int pos = this.tableReader.SaveRow(builder, acceptChanges);
			targetRow[this.rowsetRef.RowNoOrdinal] = pos;

			// When an existing row was matched, the reference is no longer marked as pending
			// refresh.
			if (!this.tableReader.IsNewRow)
				this.rowsetRef.IsRefreshPending = false;
		}

		internal ViewRelation ViewRelation { get { return _relation; } }

		internal TableView ParentView { get { return _parentView; } }
	}
	#endregion

	#region ChildRelationReader
	internal class ChildRelationReader : RelationRowReader
	{
		internal ChildRelationReader(DiagramSession diagramSession, TableView diagEntity, Connection connection, ViewRelation rel, TableView parentDiagramEntity, MainEntity rowsetRef) : base(diagramSession, diagEntity, connection, rel, parentDiagramEntity, rowsetRef) 
		{
		}
	}
	#endregion

	#region LinkedRelationReader
	internal class LinkedRelationReader : RelationRowReader
	{
		private ForeignRowsetReference _foreignRowsetRef;

		internal LinkedRelationReader(DiagramSession diagramSession, TableView diagEntity, Connection connection, ViewRelation rel, TableView parentDiagramEntity, ForeignRowsetReference rowsetRef) : base(diagramSession, diagEntity, connection, rel, parentDiagramEntity, rowsetRef) 
		{
			_foreignRowsetRef = rowsetRef;
		}
		
		internal override void FillSegmentRow(TableBuilder builder, object[] targetRow, bool staticRowComplete, bool acceptChanges)
		{
			base.FillSegmentRow(builder, targetRow, staticRowComplete, acceptChanges);
			// Runs after the base call even when the static row is complete, so MasterLevelOrdinal
			// is 0 in every row this reader fills.
			targetRow[this._foreignRowsetRef.MasterLevelOrdinal] = 0;
		}
	}
	#endregion

	#region RowField
	
	/// <summary>
	/// Implementation of abstract pointer to a field
	/// </summary>
	/// <remarks>
	/// Class stores entity field and corresponding rowset field (index). Field values are
	/// provided by the rowset of the owning node.
	/// </remarks>
	internal class RowField
	{
		protected FieldCollectionHolder ownerNode;
		protected int fieldNo;
		protected TableField entityField;
		protected string fieldText = "";
		/// <summary>
		/// Stays -1 until a value is set through Ordinal.
		/// </summary>
		protected int fieldOrdinal = -1;

		/// <summary>
		/// Constructor for datasource field pointer
		/// </summary>
		/// <param name="rowReaderNode"></param>
		/// <param name="fieldNo"></param>
		/// <param name="entityField"></param>
		internal RowField(FieldCollectionHolder rowReaderNode, int fieldNo, TableField entityField)
		{
			this.ownerNode = rowReaderNode;
			this.fieldNo = fieldNo;
			this.entityField = entityField;
		}
		#region properties

		/// <summary>
		/// The referenced entity field
		/// </summary>
		internal TableField Field { get { return this.entityField; } }

		internal string Text { get { return this.fieldText; } set { fieldText = value; } }

		internal int Ordinal { get { return fieldOrdinal; } set { fieldOrdinal = value; } }

		/// <summary>
		/// The name of the column of the data store
		/// </summary>
		internal string DatabaseName
		{
			get
			{
				// Returns "" for a missing field or for one that is not a DbTableField.
				if (this.entityField == null)
					return "";
				DbTableField dbField = this.entityField as DbTableField;
				if (dbField != null)
					return dbField.DbFieldName;
				return "";
			}
		}

		/// <summary>
		/// The data value of the field, as provided by the rowset of the owning node
		/// </summary>
		internal object Value { get { return ownerNode.Rowset.GetFieldValue(this); } }

		/// <summary>
		/// Delegates to the owning rowset's IsSelectable. SimpleTableRowWriter.SaveRow uses it to
		/// tell a deliberately set null key from an unset one.
		/// </summary>
		internal bool IsChanged { get { return ownerNode.Rowset.IsSelectable(this); } }

		internal FieldCollectionHolder Owner { get { return ownerNode; } }
		#endregion
	}
	#endregion

	#region RowFieldCollection
	
	/// <summary>
	/// A collection class storing a type safe list of RowFields
	/// </summary>
	internal class RowFieldCollection: System.Collections.CollectionBase
	{
		internal RowFieldCollection()
		{
		}

		internal RowField this[int index] {
			get {
				return (RowField) this.List[ index ];
			}
		}

		internal void AddField(RowField field)
		{
			this.List.Add( field );
		}
	}
	#endregion
}
