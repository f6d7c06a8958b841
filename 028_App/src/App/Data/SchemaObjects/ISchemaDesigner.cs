namespace App.Data.SchemaObjects
{
	/// <summary>
	/// Callback surface for schema changes, with one member per object kind and action (add, visit,
	/// update, remove, rename). Every member is abstract, so a subclass must override all of them,
	/// even ones it ignores.
	/// </summary>
	internal abstract class ISchemaDesigner
	{
		internal abstract void Reset();
		internal abstract void VisitObject( object item);
		internal abstract void AddTable( Table table);
		internal abstract void VisitTable( Table table);
		internal abstract void RemoveTable( Table table);
		internal abstract void UpdateTable( Table table);
		internal abstract void VisitTableField( TableField field);
		internal abstract void RemoveTableField( TableField field);
		internal abstract void RenameTable( Table table);
		/// <summary>
		/// Unlike RenameTable and RenameTableView, this receives the name as a separate argument
		/// next to the field.
		/// </summary>
		internal abstract void RenameField( Field field, string name);
		internal abstract void AddTableField( TableField field);
		internal abstract void UpdateTableField( TableField field);
		internal abstract void UpdateDiagram( Diagram diagram);
		internal abstract void VisitDiagram( Diagram diagram);
		internal abstract void RemoveDiagram( Diagram diagram);
		internal abstract void VisitViewRelation( ViewRelation relation);
		internal abstract void UpdateViewRelation( ViewRelation relation);
		internal abstract void UpdateTableView( TableView view);
		internal abstract void ReloadTableView( TableView view);
		internal abstract void RemoveTableView( TableView view);
		internal abstract void ClearTableView( TableView view);
		internal abstract void VisitTableView( TableView view);
		internal abstract void RenameTableView( TableView view);
		internal abstract void AddTableView( TableView view);
		internal abstract void UpdateTableViewField( TableViewField field);
		internal abstract void VisitTableViewField( TableViewField field);
		internal abstract void RemoveViewRelation( ViewRelation relation);
		internal abstract void SelectRelation( Relation relation);
		internal abstract void RemoveRelation( Relation relation);
		internal abstract void VisitRelation( Relation relation);
		internal abstract void AddRelation( Relation relation);
		internal abstract void UpdateRelation( Relation relation);
		internal abstract void VisitJoinCondition( JoinCondition condition);
		internal abstract void VisitConnection( Connection connection);
		internal abstract void UpdateConnection( Connection connection);
		internal abstract void RemoveConnection( Connection connection);
	}
}
