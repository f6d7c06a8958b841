/*
 * Adapts Entity Framework ObjectContext metadata and change tracking to the client cache model.
 * ObjectEntityType builds its properties from the EDM type's members. It reads modified properties
 * from the ObjectStateManager and lists related entities only from ends that are already loaded.
 * EntityClientProperty maps one EDM member, reporting key membership, collection-ness, load state
 * and, for navigation properties, the property holding the foreign key. EntityQuery lazily builds
 * an entity set query and compares equal by entity set name and database. EntityCache prunes the
 * cache by walking all tracked entities and detaching those without pending changes.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Reflection;
using C1.Data.ClientDb;
using C1.Data.ClientDb.Metadata;
using C1.Data.DataSource;
using C1.LiveLinq.LiveViews;
using System.Data.Entity.Infrastructure;

internal class ObjectEntityType : ClientEntityType
{
  internal ObjectContext objectContext;

  public System.Data.Entity.Core.Metadata.Edm.EntityTypeBase StorageType { get; private set; }
  public System.Data.Entity.Core.Metadata.Edm.EntityTypeBase ConceptualType { get; private set; }

  public ObjectEntityType(
    ObjectContext context, Type clrType, IClientMetadataWorkspace workspace)
    : base(clrType, workspace)
  {
    // The CLR type is mapped to its conceptual EDM type, and that is mapped to the second type
    // with GetEdmSpaceType; properties and keys are read from StorageType.
    ConceptualType = (System.Data.Entity.Core.Metadata.Edm.EntityTypeBase)EntityMetadataHelper.GetStructuralType(context.MetadataWorkspace, clrType);
    StorageType = (System.Data.Entity.Core.Metadata.Edm.EntityTypeBase)context.MetadataWorkspace.GetEdmSpaceType((System.Data.Entity.Core.Metadata.Edm.StructuralType)ConceptualType);
    objectContext = context;
  }

  protected override IEnumerable<ClientEntityProperty> CreateProperties()
  {
    return StorageType.Members.Select(member => new EntityClientProperty(this, member));
  }

  public override IEnumerable<object> ExtractRelationships(object item)
  {
    var ownerEntity = item as IEntityWithRelationships;
    if (ownerEntity != null)
      return GetRelatedEntities(ownerEntity.RelationshipManager);
    return base.ExtractRelationships(item);
  }

  public IEnumerable<object> GetRelatedEntities(System.Data.Entity.Core.Objects.DataClasses.RelationshipManager relationships)
  {
    foreach (System.Data.Entity.Core.Objects.DataClasses.RelatedEnd child in relationships.GetAllRelatedEnds().OfType<System.Data.Entity.Core.Objects.DataClasses.RelatedEnd>())
    {
      // Unloaded related ends are skipped, so only entities already in memory are returned.
      if (child.IsLoaded)
        foreach (object childItem in child)
          yield return childItem;
    }
  }

  public override IEnumerable<string> GetModifiedProperties(object item)
  {
    System.Data.Entity.Core.Objects.ObjectStateEntry entry;
    // Untracked items yield an empty sequence rather than an error.
    if (objectContext.ObjectStateManager.TryGetObjectStateEntry(item, out entry))
      return entry.GetModifiedProperties();
    return Enumerable.Empty<string>();
  }
}

internal class EntityClientProperty : ClientEntityProperty
{
  public System.Data.Entity.Core.Metadata.Edm.EdmMember EdmMember { get; private set; }
  public ObjectEntityType DeclaringEntityType { get { return (ObjectEntityType)DeclaringType; } }
  public override bool IsKey { get { return DeclaringEntityType.StorageType.KeyMembers.Contains(EdmMember); } }

  protected override ClientEntityProperty GetNavigationPropertyKey()
  {
    // Only navigation properties have a key; the first dependent property is used, and null is
    // returned when there is none.
    var np = EdmMember as System.Data.Entity.Core.Metadata.Edm.NavigationProperty;
    if (np == null)
      return null;

    var sourceProp = np.GetDependentProperties().FirstOrDefault();
    if (sourceProp == null)
      return null;

    ClientEntityType sourceType;
    // If the dependent property lives on another EDM type, its CLR type is resolved and that
    // type's client metadata is used for the lookup.
    if (sourceProp.DeclaringType == EdmMember.DeclaringType)
    {
      sourceType = DeclaringEntityType;
    }
    else
    {
      var ec = DeclaringEntityType;
      var type = EntityMetadataHelper.GetClrType2(ec.objectContext, sourceProp.DeclaringType);
      sourceType = (ec).ClientMetadata.GetEntityType(type);
    }
    return (EntityClientProperty)sourceType.Properties[sourceProp.Name];
  }

  public override bool IsCollection
  {
    get { return EdmMember.TypeUsage.EdmType is System.Data.Entity.Core.Metadata.Edm.CollectionType; }
  }

  public override bool IsLoaded(object item)
  {
    var prop = EdmMember as System.Data.Entity.Core.Metadata.Edm.NavigationProperty;
    var ownerEntity = item as IEntityWithRelationships;
    // For entities that implement IEntityWithRelationships, the related end is found by
    // relationship name and target end name; all other cases go to the base implementation.
    if (ownerEntity != null && prop != null)
      return ownerEntity.RelationshipManager.GetRelatedEnd(prop.RelationshipType.Name, prop.ToEndMember.Name).IsLoaded;
    return base.IsLoaded(item);
  }

  public EntityClientProperty(ObjectEntityType entityType, System.Data.Entity.Core.Metadata.Edm.EdmMember member)
    : base(entityType, entityType.ClrType.GetProperty(member.Name))
  {
    EdmMember = member;
  }
}

internal class EntityQuery<T0> : BaseQuery<T0>
{
  private string _entityName;
  private C1.Data.IRemoteQuery<T0> _query;

  public string EntityName
  {
    get { return _entityName; }
    private set { _entityName = value; }
  }

  public EntityFrameworkDatabase TypedDatabase
  {
    get { return (EntityFrameworkDatabase)Database; }
  }


  public override C1.Data.IRemoteQuery<T0> Query
  {
    get
    {
      // Built on first access and reused; the entity set name is bracketed as an Entity SQL
      // identifier, e.g. Customers becomes [Customers].
      if (_query == null)
      {
        var query = TypedDatabase.Context.CreateQuery<T0>("[" + EntityName + "]");
        _query = new EfRemoteQuery<T0>(TypedDatabase, query, null);
      }
      return _query;
    }
  }

  public EntityQuery(EntityFrameworkDatabase queryDb, string entityName)
    : base(queryDb)
  {
    EntityName = entityName;
  }

  /// <summary>
  /// Equality uses only the entity set name and database, matching GetHashCode, so two queries for
  /// the same set on the same database compare equal.
  /// </summary>
  public override bool Equals(BaseQuery query)
  {
    var eq = query as EntityQuery<T0>;
    return eq != null && EntityName == eq.EntityName && Database == query.Database;
  }

  public override int GetHashCode()
  {
    return EntityName.GetHashCode() ^ Database.GetHashCode();
  }
}

internal class EntityCache : CacheEntityPruner
{
  protected override bool ExtractRelationships { get { return true; } }

  public EntityCache(C1.Data.Entities.EntityClientCache scope)
    : base(scope)
  {
  }

  protected override IEnumerable<object> GetRootEntities()
  {
    var ctxt = ((C1.Data.Entities.EntityClientCache)Cache).ObjectContext;
    // Every tracked entity is a root; Detached is the one state not requested.
    var states = EntityState.Added | EntityState.Deleted | EntityState.Modified | EntityState.Unchanged;
    return ctxt.ObjectStateManager.GetObjectStateEntries(states).Select(e => e.Entity);
  }

  protected override bool IsNeeded(object item)
  {
    var stateFlags = ((C1.Data.Entities.EntityClientCache)Cache).ObjectContext.ObjectStateManager.GetObjectStateEntry(item).State;
    const EntityState added_deleted_or_modified = EntityState.Added | EntityState.Deleted | EntityState.Modified;
    // True only when the state has no bits outside Added, Deleted and Modified; for example,
    // Unchanged gives (mask & Unchanged) == 0, not Unchanged, so the entity is not needed.
    return (added_deleted_or_modified & stateFlags) == stateFlags;
  }

  protected override void EvictEntity(object item)
  {
    ((C1.Data.Entities.EntityClientCache)Cache).ObjectContext.Detach(item);
  }
}
