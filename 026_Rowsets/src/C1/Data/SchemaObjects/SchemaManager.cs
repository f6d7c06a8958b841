/*
 * Static relay that passes schema change events to one process-wide ISchemaManager. The schema
 * collections call these methods from their insert and remove callbacks: first the specific event,
 * such as a table, relation or data set being added, then NotifyDirty for the owning schema. Every
 * Notify method checks the shared _manager for null and, if it is set, calls the matching
 * ISchemaManager method with the same arguments. When no manager is registered, the event is
 * silently dropped. The Schema constructors register a new C1DataSchemaManager whenever Manager is
 * still null.
 */
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
    /// <summary>
    /// Forwards notifications about changes in a schema to the registered
    /// <see cref="ISchemaManager"/>, if any.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class SchemaManager
    {
        /// <summary>
        /// The single receiver for all Schema instances, because the field is static. After the
        /// first Schema is constructed it is non-null, unless a caller later sets Manager back to
        /// null.
        /// </summary>
        private static ISchemaManager _manager;

        /// <summary>
        /// The private constructor blocks instances, so the class is used only through its static
        /// members.
        /// </summary>
        private SchemaManager()
        {
        }

        /// <summary>
        /// The collections call this last in OnInsertComplete and OnRemoveComplete, passing the
        /// Schema they got at construction. RelationCollection.Exchange and TableCollection.Swap
        /// call it on its own, because they reorder InnerList directly and raise no insert or
        /// remove event.
        /// </summary>
        internal static void NotifyDirty(Schema schema)
        {
            if (_manager != null)
            {
                _manager.Dirty(schema);
            }
        }

        /// <summary>
        /// TableCollection.OnInsertComplete calls this after CollectionBase has already added the
        /// table, so a receiver that walks Tables will find the new entry.
        /// </summary>
        internal static void NotifyEntityInserted(Table table)
        {
            if (_manager != null)
            {
                _manager.EntitiesInsertComplete(table);
            }
        }

        /// <summary>
        /// This runs from TableCollection.OnRemoveComplete, after the table has left the list.
        /// </summary>
        internal static void NotifyEntityRemoved(Table table)
        {
            if (_manager != null)
            {
                _manager.EntitiesRemoveComplete(table);
            }
        }

        internal static void NotifyEntityNameChanged(Table table)
        {
            if (_manager != null)
            {
                _manager.EntityNameChangeComplete(table);
            }
        }

        internal static void NotifyEntityFieldInserted(TableField field)
        {
            if (_manager != null)
            {
                _manager.EntityFieldsInsertComplete(field);
            }
        }

        internal static void NotifyEntityFieldRemoved(TableField field)
        {
            if (_manager != null)
            {
                _manager.EntityFieldsRemoveComplete(field);
            }
        }

        internal static void NotifyEntityFieldsCleared(Table table)
        {
            if (_manager != null)
            {
                _manager.EntityFieldsClearComplete(table);
            }
        }

        /// <summary>
        /// The old name travels with the field so the receiver can match what it held under the
        /// previous name.
        /// </summary>
        internal static void NotifyFieldNameChanged(Field field, string oldName)
        {
            if (_manager != null)
            {
                _manager.FieldNameChangeComplete(field, oldName);
            }
        }

        internal static void NotifyPrimaryKeyChanged(TableField field)
        {
            if (_manager != null)
            {
                _manager.TableFieldPrimaryKeyChangeComplete(field);
            }
        }

        internal static void NotifyComplexFieldChanged(TableField field)
        {
            if (_manager != null)
            {
                _manager.ComplexEntityFieldDiagramEntityFieldChangeComplete(field);
            }
        }

        /// <summary>
        /// DataSetDefCollection.OnInsertComplete passes its DataSetDef items here as the diagram.
        /// </summary>
        internal static void NotifyDiagramInserted(Diagram diagram)
        {
            if (_manager != null)
            {
                _manager.DiagramsInsertComplete(diagram);
            }
        }

        /// <summary>
        /// The counterpart for DataSetDefCollection.OnRemoveComplete, run after the item is gone
        /// from the list.
        /// </summary>
        internal static void NotifyDiagramRemoved(Diagram diagram)
        {
            if (_manager != null)
            {
                _manager.DiagramsRemoveComplete(diagram);
            }
        }

        internal static void NotifyDiagramNameChanged(Diagram diagram)
        {
            if (_manager != null)
            {
                _manager.DiagramNameChangeComplete(diagram);
            }
        }

        internal static void NotifyDiagramEntityInserted(TableView entity)
        {
            if (_manager != null)
            {
                _manager.DiagramEntitiesInsertComplete(entity);
            }
        }

        internal static void NotifyDiagramEntityRemoved(TableView entity)
        {
            if (_manager != null)
            {
                _manager.DiagramEntitiesRemoveComplete(entity);
            }
        }

        internal static void NotifyDiagramRelationInserted(ViewRelation viewRelation)
        {
            if (_manager != null)
            {
                _manager.DiagramRelationshipsInsertComplete(viewRelation);
            }
        }

        internal static void NotifyDiagramRelationRemoved(ViewRelation viewRelation)
        {
            if (_manager != null)
            {
                _manager.DiagramRelationshipsRemoveComplete(viewRelation);
            }
        }

        internal static void NotifyViewRelationChanged(ViewRelation viewRelation)
        {
            if (_manager != null)
            {
                _manager.ViewRelationRelationChangeComplete(viewRelation);
            }
        }

        internal static void NotifyViewRelationParentChanged(ViewRelation viewRelation)
        {
            if (_manager != null)
            {
                _manager.ViewRelationParentChangeComplete(viewRelation);
            }
        }

        internal static void NotifyViewRelationChildChanged(ViewRelation viewRelation)
        {
            if (_manager != null)
            {
                _manager.ViewRelationChildChangeComplete(viewRelation);
            }
        }

        internal static void NotifyDiagramEntityNameChanged(TableView entity)
        {
            if (_manager != null)
            {
                _manager.DiagramEntityNameChangeComplete(entity);
            }
        }

        /// <summary>
        /// The previous table is passed so the receiver can tell which definition the view was
        /// bound to before the change.
        /// </summary>
        internal static void NotifyDiagramEntityDefChanged(TableView entity, Table oldEntityDef)
        {
            if (_manager != null)
            {
                _manager.DiagramEntityEntityDefChangeComplete(entity, oldEntityDef);
            }
        }

        internal static void NotifyDiagramEntityFieldRemoved(TableViewField field)
        {
            if (_manager != null)
            {
                _manager.DiagramEntityFieldsRemoveComplete(field);
            }
        }

        internal static void NotifyDiagramEntityFieldInserted(TableViewField field)
        {
            if (_manager != null)
            {
                _manager.DiagramEntityFieldsInsertComplete(field);
            }
        }

        /// <summary>
        /// RelationCollection.OnRemoveComplete calls this. Swapping items with Exchange does not
        /// reach here.
        /// </summary>
        internal static void NotifyRelationshipRemoved(Relation relationship)
        {
            if (_manager != null)
            {
                _manager.RelationshipsRemoveComplete(relationship);
            }
        }

        /// <summary>
        /// RelationCollection.OnInsertComplete calls this, including for every relation that
        /// MergeSchema and MergeInto add.
        /// </summary>
        internal static void NotifyRelationshipInserted(Relation relationship)
        {
            if (_manager != null)
            {
                _manager.RelationshipsInsertComplete(relationship);
            }
        }

        internal static void NotifyRelationshipNameChanged(Relation relationship)
        {
            if (_manager != null)
            {
                _manager.RelationshipNameChangeComplete(relationship);
            }
        }

        internal static void NotifyRelationshipParentChanged(Relation relationship)
        {
            if (_manager != null)
            {
                _manager.RelationshipParentChangeComplete(relationship);
            }
        }

        internal static void NotifyRelationshipChildChanged(Relation relationship)
        {
            if (_manager != null)
            {
                _manager.RelationshipChildChangeComplete(relationship);
            }
        }

        internal static void NotifyJoinRemoved(JoinCondition join)
        {
            if (_manager != null)
            {
                _manager.RelationshipJoinsRemoveComplete(join);
            }
        }

        internal static void NotifyJoinParentFieldChanged(JoinCondition join)
        {
            if (_manager != null)
            {
                _manager.RelationshipJoinParentFieldChangeComplete(join);
            }
        }

        internal static void NotifyJoinChildFieldChanged(JoinCondition join)
        {
            if (_manager != null)
            {
                _manager.RelationshipJoinChildFieldChangeComplete(join);
            }
        }

        internal static void NotifyConnectionRemoved(Connection conn)
        {
            if (_manager != null)
            {
                _manager.ConnectionsRemoveComplete(conn);
            }
        }

        internal static void NotifyConnectionInserted(Connection conn)
        {
            if (_manager != null)
            {
                _manager.ConnectionsInsertComplete(conn);
            }
        }

        internal static void NotifyConnectionNameChanged(Connection conn)
        {
            if (_manager != null)
            {
                _manager.ConnectionNameChangeComplete(conn);
            }
        }

        /// <summary>
        /// The argument is typed object, so any schema element's design-time data can be reported
        /// through this one call.
        /// </summary>
        internal static void NotifyDesignTimeInfoChanged(object obj)
        {
            if (_manager != null)
            {
                _manager.DesignTimeInfoChangeComplete(obj);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ISchemaManager"/> object that receives
        /// notifications about changes in schemas.
        /// </summary>
        public static ISchemaManager Manager
        {
            // A null result means no notifications are delivered at present.
            get { return _manager; }
            // The new value replaces the receiver for every schema at once. Setting it to null
            // stops delivery until the next Schema constructor registers a new
            // C1DataSchemaManager.
            set { _manager = value; }
        }
    }
}
