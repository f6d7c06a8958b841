/*
 * Supplies Entity Framework client caches to a data source scope, keyed by context type and held
 * in one static registry shared by every scope instance. When a cache is requested for a context
 * type, the type is first checked to derive from ObjectContext or DbContext. The registry then
 * builds an EntityClientCache from the context, using a DbContext directly or otherwise its
 * ObjectContext. Callers can register their own context instance for a type through the
 * RegisterContext overloads and get back an IDisposable. GetObjectContext normalizes either
 * context kind to the ObjectContext that the caches expose.
 */
using System;
using C1.Data.Entities;
using C1.Data.DataSource;
using System.Data.Entity;
using C1.Data.ClientDb;
using System.ComponentModel;
using System.Data.Entity.Core.Objects;
using OSpace = System.Data.Entity.Core.Objects;

// ReSharper disable RedundantNameQualifier

namespace C1.Data.Entities
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class C1EntityDataSourceScope : C1DataSourceScope
  {
    /// <summary>
    /// Builds the cache for a context: a DbContext goes to the DbContext constructor, and anything
    /// else is passed as an ObjectContext.
    /// </summary>
    private class EntityGlobalContexts : GlobalContexts<object>
    {
      protected override ClientCacheBase CreateClientCache(object ctxt)
      {
        return ctxt is DbContext
          ? new C1.Data.Entities.EntityClientCache(ctxt as DbContext)
          : new C1.Data.Entities.EntityClientCache(GetObjectContext(ctxt as ObjectContext));
      }
    }

    /// <summary>
    /// Static, so registrations and cached contexts are shared across all scopes in the process.
    /// </summary>
    private static EntityGlobalContexts _globalCtxts = new EntityGlobalContexts();

    /// <summary>
    ///   Init a new C1EntityDataSourceScope class;
    /// </summary>
    /// <param name = "dataSource">
    ///   Data Source
    /// </param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public C1EntityDataSourceScope(C1.Data.DataSource.IC1DataSource dataSource) : base(dataSource)
    {
    }

    internal static C1.Data.Entities.EntityClientCache GetDefault(Type ctxtType)
    {
      // IsSubclassOf is false for the type itself, so ObjectContext or DbContext passed directly
      // is rejected; only derived context types are accepted.
      if (!ctxtType.IsSubclassOf(typeof(ObjectContext)) && !ctxtType.IsSubclassOf(typeof(DbContext)))
        throw new ArgumentException(EMData.EF_InvalidContextType.InvariantFormat(ctxtType));
      return (C1.Data.Entities.EntityClientCache)_globalCtxts.GetGlobalContext(ctxtType);
    }

    internal static IDisposable RegisterContext(ObjectContext ctxt, Type ctxtType)
    {
      return _globalCtxts.RegisterGlobalContext(ctxt, ctxtType);
    }

    /// <summary>
    /// Returns a DbContext's underlying ObjectContext through IObjectContextAdapter, returns an
    /// ObjectContext unchanged, and returns null for anything else, including null.
    /// </summary>
    public static ObjectContext GetObjectContext(object ctxt)
    {
      var octxt = ctxt as ObjectContext;
      if (octxt != null)
        return octxt;

      var dctxt = ctxt as DbContext;
      if (dctxt != null)
        return ((System.Data.Entity.Infrastructure.IObjectContextAdapter)dctxt).ObjectContext;

      return null;
    }

    internal static IDisposable RegisterContext(DbContext ctxt, Type ctxtType)
    {
      return _globalCtxts.RegisterGlobalContext(ctxt, ctxtType);
    }

    protected override object GetContext(ClientCacheBase cache)
    {
      return (cache as C1.Data.Entities.EntityClientCache).ObjectContext;
    }

    protected override ClientCacheBase GetGlobalContext(Type ctxtType)
    {
      return GetDefault(ctxtType);
    }
  }
}
