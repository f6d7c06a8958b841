/*
 * Routes property reads and writes of a wrapped entity by name, with each write done inside a
 * scope of the given transaction. The public properties are looked up once at construction into a
 * name-keyed dictionary. Get and Set throw KeyNotFoundException for names not in it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq;
using C1.LiveLinq.Metadata;

namespace C1.Data.Transactions
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class TransactionProxyHelper
  {
    private readonly object _entity;

    private readonly ITransaction _tran;
    private readonly Dictionary<string, PropertyDescriptor> _entityProps;

    internal static IEnumerable<PropertyDescriptor> GetPublicProperties(Type entityType)
    {
      return TypeInfo.GetProperties(entityType).Cast<PropertyDescriptor>().Where(p => p.IsPublic());
    }

    public TransactionProxyHelper(object entity, ITransaction tran)
    {
      Argument.NotNull(entity, "entity");
      Argument.NotNull(tran, "tran");
      _entity = entity;
      _tran = tran;
      _entityProps = GetPublicProperties(entity.GetType()).ToDictionary(p => p.Name);
    }

    public T Get<T>(string propName)
    {
      return (T)_entityProps[propName].GetValue(_entity);
    }

    public void Set<T>(string propName, T value)
    {
      // The scope is disposed right after the single write, so only this assignment runs under the
      // transaction.
      using (_tran.Scope())
        _entityProps[propName].SetValue(_entity, value);
    }
  }
}
