/*
 * Resolves property metadata for bound items, preferring descriptors an item publishes through
 * ICustomTypeDescriptor, wrapped as CustomPropertyInfo, over plain reflection.
 */
using System;
using C1.WPF.FlexGrid;
using System.Windows.Data;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.ComponentModel;

namespace C1.Util
{
  class PropertyInfoProvider
  {
      public static bool GetCustomTypeDescriptorProperties(object item, Dictionary<string, PropertyInfo> props)
      {
          ICustomTypeDescriptor ctd = item as ICustomTypeDescriptor;
          if (ctd != null)
          {
              Type type = item.GetType();
              foreach(PropertyDescriptor p in ctd.GetProperties())
              {
                  // Dictionary.Add throws on a name props already holds, so pass a dictionary
                  // without these names.
                  props.Add(p.Name, new CustomPropertyInfo(type, p));
              }
              return true;
          }
          // False leaves props unchanged, so the caller can use reflection instead.
          return false;
      }

      public static PropertyInfo GetPropertyInfo(object item, Binding binding)
      {
          ICustomTypeDescriptor ctd = item as ICustomTypeDescriptor;
          if (ctd != null)
          {
              Type type = item.GetType();
              foreach (PropertyDescriptor p in ctd.GetProperties())
              {
                  // Exact, case-sensitive comparison with the whole path string.
                  if (p.Name == binding.Path.Path)
                  {
                      return new CustomPropertyInfo(type, p);
                  }
              }
          }
          // Also reached when no descriptor matches; yields null if the type lacks a public
          // property of that name.
          return item.GetType().GetProperty(binding.Path.Path);
      }
  }
}
