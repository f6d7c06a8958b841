/*
 * Maps CLR types to Entity Framework metadata: it finds the entity set for a CLR type, translates
 * between conceptual and object-space types, and tests types and state managers. Type lookups go
 * through TryToResolveType, which retries after loading metadata from wider and wider sets of
 * assemblies: the given assembly, then its references, then every assembly in the AppDomain.
 * GetEntitySet uses GetStructuralType to find the object-space type, maps it to its conceptual
 * type, and searches the named container for a set with that element type.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Reflection;
using C1;
using C1.Data;
using C1.Data.Util;

static class EntityMetadataHelper
{
  public static EntitySetBase GetEntitySet(MetadataWorkspace metadata, string entityContainerName, Type elementType)
  {
    // errorOccurred separates a real failure, whose exception becomes the inner exception, from
    // the not-found case, which is reported with no inner exception.
    Boolean errorOccurred = true;
    try
    {
      EntityTypeBase entityType;
      try
      {
        StructuralType structuralType = GetStructuralType(metadata, elementType);
        entityType = (EntityTypeBase)metadata.GetEdmSpaceType(structuralType);
      }
      catch (Exception ex)
      {
        // This exception is caught again by the outer handler and becomes the inner exception of
        // the entity-set-not-found error.
        throw new InvalidOperationException(EMData.EF_EntityTypeMappingNotFound.InvariantFormat(elementType), ex);
      }

      EntityContainer container;
      // This ArgumentException also ends up as the inner exception of the outer
      // InvalidOperationException.
      if (!metadata.TryGetEntityContainer(entityContainerName, DataSpace.CSpace, out container))
        throw new ArgumentException(EMData.EF_EntityContainerNotFound.InvariantFormat(entityContainerName), "entityContainerName");
      // The match is by exact element type, so a set declared for a base type does not match a
      // derived entity type.
      var result = container.BaseEntitySets.FirstOrDefault(es => es.ElementType == entityType);
      if (result == null)
      {
        errorOccurred = false;
        throw new Exception();
      }
      return result;
    }
    catch (Exception ex)
    {
      Exception exc = errorOccurred ? ex : null;
      throw new InvalidOperationException(EMData.EF_EntitySetNotFoundByType.InvariantFormat(elementType), exc);
    }
  }

  // Looks up objectType and its assembly in the given metadata
  static internal StructuralType GetStructuralType(MetadataWorkspace metadata, Type objectType)
  {
    var entityType = objectType; // Type of entity to resolve edm type
    var objectItemCollection = ((ObjectItemCollection)metadata.GetItemCollection(DataSpace.OSpace));
    // tryGetType returns the success flag and the found type as a tuple, and getType is the
    // throwing variant. Both look up the type by its CLR name and namespace.
    Func<Tuple<bool, EdmType>> tryGetType = () =>
    {
      EdmType et;
      return Tuple.Create(objectItemCollection.TryGetType(entityType.Name, entityType.Namespace, out et), et);
    };
    Func<EdmType> getType = () =>
    {
      return objectItemCollection.GetType(entityType.Name, entityType.Namespace);
    };
    return (StructuralType)TryToResolveType(metadata, entityType.Assembly, tryGetType, getType);
  }

  // Translates an EdmType to an ObjectWorkspace type. If the EdmType is in the ObjectWorkspace, it returns the EdmType itself.
  internal static StructuralType ResolveObjectSpaceType(MetadataWorkspace metadata, StructuralType edmType, Assembly possibleMetadataContainer)
  {
    return
      TryToResolveType(metadata, possibleMetadataContainer,
          () =>
          {
            StructuralType objectType;
            return Tuple.Create(metadata.TryGetObjectSpaceType(edmType, out objectType), objectType);
          },
          () =>
          {
            return metadata.GetObjectSpaceType(edmType);
          });
  }

  // If edmType is from the CSpace, it is resolved to the OSpace type.
  internal static Type GetClrType2(ObjectContext context, StructuralType edmType)
  {
    var metadata = context.MetadataWorkspace;
    StructuralType type = edmType;
    // Only conceptual-space types need translating. Object-space types go straight to GetClrType.
    if(((DataSpace)type.MetadataProperties["DataSpace"].Value) == DataSpace.CSpace)
      type = ResolveObjectSpaceType(metadata, type, context.GetType().Assembly);
    return ((ObjectItemCollection)metadata.GetItemCollection(DataSpace.OSpace)).GetClrType(type);
  }

  static TResolvedType TryToResolveType<TResolvedType>(MetadataWorkspace metadata, Assembly possibleMetadataContainer,
      Func<Tuple<bool, TResolvedType>> tryGetType, Func<TResolvedType> getType)
  {
    MetadataWorkspace _metadata = metadata;
    Assembly _possibleMetadataContainer = possibleMetadataContainer;
    HashSet<Assembly> exclude = null;
    // The getters load metadata from more and more assemblies: first the candidate assembly, then
    // its references, then all loaded assemblies. The third reads exclude, which the second fills.
    var getters = new Action[] {
        () =>
        {
          _metadata.LoadFromAssembly(_possibleMetadataContainer);
        },
        () =>
        {
          // exclude starts with the candidate assembly, the library's own assemblies and two core
          // framework assemblies, so the later steps skip them.
          exclude = new HashSet<Assembly>
          {
            _possibleMetadataContainer,
            typeof(ClientCacheBase).Assembly,
            typeof(C1.LiveLinq.LiveLinqExtensions).Assembly,
            typeof(int).Assembly, typeof(Uri).Assembly
          };
          foreach (var an in _possibleMetadataContainer.GetReferencedAssemblies())
          {
            try
            {
              // exclude.Add returns false for an assembly already seen, so each one is loaded
              // once. Assemblies that fail to load are skipped silently.
              var ra = Assembly.Load(an);
              if (exclude.Add(ra))
                _metadata.LoadFromAssembly(ra);
            }
            catch { }
          }
        },
        () =>
        {
          foreach(var a in AppDomain.CurrentDomain.GetAssemblies())
          {
            if(!exclude.Contains(a))
              _metadata.LoadFromAssembly(a);
          }
        }
    };

    return Misc.TryMany(tryGetType, getType, getters);
  }

  public static bool HasChanges(this ObjectStateManager stateManager)
  {
    // Unchanged entries are left out, so only pending inserts, deletes and edits count as changes.
    return stateManager.GetObjectStateEntries(EntityState.Added | EntityState.Deleted | EntityState.Modified).Any();
  }

  public static bool IsEntityType(MetadataWorkspace metadata, Type type)
  {
    // Primitive types are rejected without consulting metadata. Any other type must resolve by
    // name and namespace in object space to an EntityTypeBase.
    if (type.IsPrimitive)
      return false;
    EdmType edmType;
    return ((ObjectItemCollection)metadata.GetItemCollection(DataSpace.OSpace)).TryGetType(type.Name, type.Namespace, out edmType)
      && edmType is EntityTypeBase;
  }
}
