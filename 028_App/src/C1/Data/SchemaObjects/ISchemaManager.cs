/*
 * Receives completion callbacks for schema edits on tables, fields, diagrams, diagram entities,
 * relationships, joins, connections and design-time info, so one manager can react once each edit
 * is finished. The EditorBrowsable attribute hides the interface from code-completion lists.
 */
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
    // normally, we'd accept only SchemaObject, around which this interface is built,
    // but because of design time limitations, we also accept some other elements 
    [ EditorBrowsable( EditorBrowsableState.Never ) ]
    public interface ISchemaManager
    {
		/// <summary>
		/// Dirty takes the whole Schema rather than the single edited object, unlike the other
		/// callbacks.
		/// </summary>
		void Dirty( Schema schema );
		void EntitiesInsertComplete( Table e );
		void EntitiesRemoveComplete( Table e );
		void EntityNameChangeComplete( Table e );
		void EntityFieldsInsertComplete( TableField f );
		void EntityFieldsRemoveComplete( TableField f );
		/// <summary>
		/// A clear has no single field to report, so the owning Table is passed instead.
		/// </summary>
		void EntityFieldsClearComplete( Table t );
		/// <summary>
		/// Only the field rename receives the old name as an argument; the other name-change
		/// callbacks get just the object.
		/// </summary>
		void FieldNameChangeComplete( Field f, string oldName );
		void TableFieldPrimaryKeyChangeComplete( TableField f );
		void ComplexEntityFieldDiagramEntityFieldChangeComplete( TableField f );
		void DiagramsInsertComplete( Diagram d );
		void DiagramsRemoveComplete( Diagram d );
		void DiagramNameChangeComplete( Diagram d );
		void DiagramEntitiesInsertComplete( TableView de );
		void DiagramEntitiesRemoveComplete( TableView de );
		void DiagramRelationshipsInsertComplete( ViewRelation dr );
		void DiagramRelationshipsRemoveComplete( ViewRelation dr );
		void ViewRelationRelationChangeComplete( ViewRelation rel );
		void ViewRelationParentChangeComplete( ViewRelation vr );
		void ViewRelationChildChangeComplete( ViewRelation vr );
		void DiagramEntityNameChangeComplete( TableView de );
		/// <summary>
		/// The previous Table is passed too, so a receiver can compare the old and new entity
		/// definition.
		/// </summary>
		void DiagramEntityEntityDefChangeComplete( TableView de, Table oldValue );
		void DiagramEntityFieldsInsertComplete( TableViewField f );
		void DiagramEntityFieldsRemoveComplete( TableViewField f );
		void RelationshipsRemoveComplete( Relation r );
		void RelationshipsInsertComplete( Relation r );
		void RelationshipNameChangeComplete( Relation r );
		void RelationshipParentChangeComplete( Relation r );
		void RelationshipChildChangeComplete( Relation r );
		void RelationshipJoinsRemoveComplete( JoinCondition join );
		void RelationshipJoinParentFieldChangeComplete( JoinCondition join );
		void RelationshipJoinChildFieldChangeComplete( JoinCondition join );
		void ConnectionsRemoveComplete( Connection c );
		void ConnectionsInsertComplete( Connection c );
		void ConnectionNameChangeComplete( Connection c );
        /// <summary>
        /// Typed as object rather than a schema type, in line with the note above that design time
        /// passes other elements too.
        /// </summary>
        void DesignTimeInfoChangeComplete(object schemaObj);
    }
}
