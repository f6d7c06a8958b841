/*
 * Declares the notifications the schema object model sends to a designer, plus two other members,
 * SetCurrentObject and ResetDirty. Each hook gets the affected object itself, so an implementation
 * reads current state from that object. Only the field rename hook also carries a previous value.
 */
namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Callback surface for schema changes, with one member per object kind and change (inserted, removed,
	/// renamed, changed). Every member is abstract, so a subclass must override all of them,
	/// even ones it ignores.
	/// </summary>
	internal abstract class ISchemaDesigner
	{
		/// <summary>
		/// Takes an untyped object, so any schema object kind can be passed and the implementation
		/// must test its type.
		/// </summary>
		internal abstract void SetCurrentObject( object schemaObject);
		internal abstract void ResetDirty();
		internal abstract void OnEntityInserted( Table table);
		internal abstract void OnEntityRemoved( Table table);
		internal abstract void OnEntityNameChanged( Table table);
		internal abstract void OnEntityChanged( Table table);
		internal abstract void OnFieldInserted( TableField field);
		internal abstract void OnFieldRemoved( TableField field);
		internal abstract void OnEntityCleared( Table table);
		/// <summary>
		/// Typed as Field rather than TableField, unlike the neighbouring field hooks.
		/// </summary>
		internal abstract void OnFieldNameChanged( Field field, string oldName);
		internal abstract void OnFieldRemoving( TableField field);
		internal abstract void OnFieldChanged( TableField field);
		internal abstract void OnDiagramRemoved( Diagram diagram);
		internal abstract void OnDiagramInserted( Diagram diagram);
		internal abstract void OnDiagramNameChanged( Diagram diagram);
		internal abstract void OnTableViewRemoved( TableView tableView);
		internal abstract void OnTableViewChanged( TableView tableView);
		internal abstract void OnViewRelationInserted( ViewRelation viewRelation);
		internal abstract void OnViewRelationRemoved( ViewRelation viewRelation);
		internal abstract void OnViewRelationChanged( ViewRelation viewRelation);
		internal abstract void OnTableViewUpdated( TableView tableView);
		internal abstract void OnTableViewInserted( TableView tableView);
		internal abstract void OnTableViewDesignChanged( TableView tableView);
		internal abstract void OnTableViewFieldsRetrieved( TableView tableView);
		internal abstract void OnTableViewDiagramChanged( TableView tableView);
		internal abstract void OnTableViewFieldRemoved( TableViewField field);
		internal abstract void OnTableViewFieldInserted( TableViewField field);
		/// <summary>
		/// Relations have five hooks: inserted, removed, changed, updated and deleted. Each is a
		/// separate override, even where an implementation treats them alike.
		/// </summary>
		internal abstract void OnRelationInserted( Relation relation);
		internal abstract void OnRelationRemoved( Relation relation);
		internal abstract void OnRelationChanged( Relation relation);
		internal abstract void OnRelationUpdated( Relation relation);
		internal abstract void OnRelationDeleted( Relation relation);
		/// <summary>
		/// The only hook for join conditions; it receives the JoinCondition, not its owning
		/// relation.
		/// </summary>
		internal abstract void OnJoinChanged( JoinCondition join);
		internal abstract void OnConnectionInserted( Connection connection);
		internal abstract void OnConnectionRemoved( Connection connection);
		internal abstract void OnConnectionChanged( Connection connection);
	}
}
