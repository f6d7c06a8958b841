/*
 * Declares an abstract base with one handler per kind of schema change, covering tables, fields,
 * diagrams and their views, relations, joins and connections. It holds no state and implements
 * nothing, so any concrete subclass must override every member.
 */
namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Base class for objects that react to changes of schema elements.
	/// </summary>
	internal abstract class SchemaVisitor
	{
		/// <summary>
		/// Protected, so only derived classes can create an instance.
		/// </summary>
		protected SchemaVisitor()
		{
		}

		/// <summary>
		/// This handler takes no argument, unlike all the others, so it reacts to the schema as a
		/// whole rather than to one element.
		/// </summary>
		internal abstract void VisitSchema();
		internal abstract void VisitDesignTimeInfo(object obj);
		internal abstract void VisitEntityInserted(Table table);
		internal abstract void VisitEntityFieldsCleared(Table table);
		internal abstract void VisitEntityRemoved(Table table);
		internal abstract void VisitEntityDataChanged(Table table);
		internal abstract void VisitComplexFieldChanged(TableField field);
		internal abstract void VisitEntityFieldInserted(TableField field);
		internal abstract void VisitEntityRenamed(Table table);
		/// <summary>
		/// The previous name arrives with the field, mirroring
		/// SchemaManager.NotifyFieldNameChanged.
		/// </summary>
		internal abstract void VisitFieldRenamed(Field field, string oldName);
		internal abstract void VisitEntityFieldRemoved(TableField field);
		internal abstract void VisitPrimaryKeyChanged(TableField field);
		internal abstract void VisitDiagramRemoved(Diagram diagram);
		internal abstract void VisitDiagramRenamed(Diagram diagram);
		internal abstract void VisitDiagramInserted(Diagram diagram);
		internal abstract void VisitViewRelationChildChanged(ViewRelation viewRelation);
		internal abstract void VisitViewRelationParentChanged(ViewRelation viewRelation);
		internal abstract void VisitDiagramEntityRemoved(TableView entity);
		/// <summary>
		/// Layout, move, resize and style changes have no matching Notify method in SchemaManager.
		/// </summary>
		internal abstract void VisitDiagramEntityLayoutChanged(TableView entity);
		internal abstract void VisitDiagramEntityMoved(TableView entity);
		internal abstract void VisitDiagramEntityResized(TableView entity);
		internal abstract void VisitDiagramEntityRenamed(TableView entity);
		internal abstract void VisitDiagramEntityStyleChanged(TableView entity);
		internal abstract void VisitDiagramEntityInserted(TableView entity);
		internal abstract void VisitDiagramEntityFieldRemoved(TableViewField field);
		internal abstract void VisitDiagramEntityFieldInserted(TableViewField field);
		/// <summary>
		/// This handler receives the view relation after its underlying relation has been changed.
		/// </summary>
		internal abstract void VisitViewRelationChanged(ViewRelation viewRelation);
		internal abstract void VisitRelationRemoved(Relation relationship);
		internal abstract void VisitRelationInserted(Relation relationship);
		internal abstract void VisitRelationChildChanged(Relation relationship);
		internal abstract void VisitRelationRenamed(Relation relationship);
		internal abstract void VisitRelationParentChanged(Relation relationship);
		/// <summary>
		/// The join argument identifies which relation's join had its child field reassigned.
		/// </summary>
		internal abstract void VisitJoinChildFieldChanged(JoinCondition join);
		internal abstract void VisitConnectionRenamed(Connection conn);
		internal abstract void VisitConnectionInserted(Connection conn);
		/// <summary>
		/// The connection passed here has already been taken out of its collection.
		/// </summary>
		internal abstract void VisitConnectionRemoved(Connection conn);
	}
}
