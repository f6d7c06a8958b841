/*
 * Exposes one entity set of an Entity Framework context as a bindable view source within a data
 * source. The set is chosen by EntitySetName, which is checked for uniqueness and triggers a
 * rebind when changed. The view is built late-bound from the owner's EntityClientScope. The
 * element type is found by matching the name against the context's DbSet<T> or ObjectSet<T>
 * properties. When the view lists its properties, members declared on EntityObject or marked
 * non-browsable are dropped. Collection navigation properties are reported as BindingList<T> so
 * bound controls see a list type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Reflection;
using C1.Data.DataSource;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.Metadata;

namespace C1.Data.Entities
{
  public class EntityViewSource : ClientViewSource
  {
    /// <summary>
    /// Registers the property descriptor factory once per AppDomain, before any instance is used.
    /// </summary>
    static EntityViewSource()
    {
      DescriptorSetup.RegisterPropertyDescriptorFactory();
    }

    private string _entityName = string.Empty;
    
    [Category("Common")]
    [DefaultValue("")]
    public string EntitySetName
    {
      get { return _entityName; }
      set
      {
        string oldname = _entityName;
        // The new name is assigned before the duplicate check because VerifyDuplicateName reads
        // the current value; on failure the old name is restored, so the property never keeps a
        // duplicate.
        _entityName = value;
        if (!VerifyDuplicateName())
        {
          _entityName = oldname;
          throw new ArgumentException(EMData.C1DataSource_DuplicateName);
        }
        OnPropertyChanged("EntitySetName");
        RebindViewSource(false);
      }
    }

    [Category("Common")]
    public override string Name
    {
      // Precedence is NameOverride, then EntitySetName, then the runtime type name.
      get
      {
        if(!String.IsNullOrEmpty(NameOverride))
          return NameOverride;
        if (!string.IsNullOrEmpty(EntitySetName))
          return EntitySetName;
        return GetType().Name;
      }
    }

    internal override View CreateView(out ClientViewSourceException error)
    {
      // With no owner yet, no view and no error are returned, so an unattached source is not
      // treated as a failure.
      if (DataSourceOwner == null)
      {
        error = null;
        return null;
      }

      // Each failure path sets an error and falls through to return null; only the success branch
      // returns a view.
      if (DataSourceOwner.ClientScope == null)
        error = new ClientViewSourceException(EMData.C1DataSourceBase_NoClientCache);
      else if (string.IsNullOrEmpty(EntitySetName))
        error = new ClientViewSourceException(EMData.C1DataSourceBase_NoEntitySetName);
      else
      {
        error = null;
        return (DataSourceOwner.ClientScope as EntityClientScope).GetLateBoundView(EntitySetName);
      }
      return null;
    }

    internal override Type GetElementType()
    {
      // Scans the context type's public properties for one named EntitySetName; for example, a
      // property Customers of type DbSet<Customer> yields Customer.
      if ((DataSourceOwner != null) && (DataSourceOwner.ContextType != null) && !string.IsNullOrEmpty(EntitySetName))
      {
        foreach (PropertyDescriptor prop in C1.LiveLinq.TypeInfo.GetProperties(DataSourceOwner.ContextType).PublicOnly())
        {
          if (prop.Name == EntitySetName)
          {
            Type propType = prop.PropertyType;
            if (propType.IsOfGenericType(typeof(DbSet<>)) ||
              propType.IsOfGenericType(typeof(ObjectSet<>)))
            {
              return propType.GetGenericArguments()[0];
            }
          }
        }
      }
      // Reached when there is no owner, no context type or no name, or when no matching
      // DbSet<>/ObjectSet<> property exists.
      return base.GetElementType();
    }

    internal override IEnumerable<ItemPropertyInfo> GetBrowsableProperties(IEnumerable<ItemPropertyInfo> props)
    {
      foreach (var propertyInfo in props)
      {
        var propertyInfo1 = propertyInfo.Descriptor as PropertyInfo;
        // Skips members declared on EntityObject and members explicitly marked not browsable;
        // non-PropertyInfo descriptors are dropped as well.
        if (propertyInfo1 != null
            && propertyInfo1.DeclaringType != typeof(EntityObject)
            && !(propertyInfo1.GetCustomAttributes(typeof(BrowsableAttribute), false)
            .Cast<BrowsableAttribute>()
            .Any(attr => !attr.Browsable)))
          if (propertyInfo.PropertyType.IsGenericType &&
            (propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(EntityCollection<>) ||
              propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(ObservableCollection<>)))
          {
            // Keeps the name and original descriptor but changes the reported type, e.g.
            // ObservableCollection<Order> becomes BindingList<Order>.
            yield return new ItemPropertyInfo(propertyInfo.Name,
              typeof(BindingList<>).MakeGenericType(new[] { propertyInfo.PropertyType.GetGenericArguments()[0] }),
              propertyInfo.Descriptor);
          }
          else
            yield return propertyInfo;
      }
    }
  }
}
