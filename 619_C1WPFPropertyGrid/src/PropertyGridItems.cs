// Written for the build from the callers of the grid (C1PropertyGrid, written here too), after the listing of
// C1.WPF.Extended's grid (165_C1WPFExtended/src/C1PropertyGrid.cs, RefreshProperties): which properties of the
// selected objects the grid shows, in which order and category, grouped by PropertyGroupHelper, and which editor
// edits each group. It is kept apart from the control so that it needs no element of its own.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace C1.WPF.PropertyGrid
{
    internal static class PropertyGridItems
    {
        /// <summary>
        /// The attributes of the properties to show: generated from each selected object's public properties
        /// (when <paramref name="autoGenerate"/>), a custom attribute of the same member name taking the place of
        /// the generated one, and every other custom attribute (a nested path such as "Font.Size" included) for
        /// each object; not browsable ones and those naming no property are dropped.
        /// </summary>
        internal static List<PropertyAttribute> GetPropertyAttributes(IList<object> selectedObjects, IEnumerable<PropertyAttribute> customAttributes, bool autoGenerate)
        {
            var custom = (customAttributes ?? Enumerable.Empty<PropertyAttribute>()).Where(a => a != null && !string.IsNullOrEmpty(a.MemberName)).ToList();
            var result = new List<PropertyAttribute>();
            foreach (var obj in selectedObjects)
            {
                if (obj == null) continue;
                var used = new HashSet<PropertyAttribute>();
                if (autoGenerate)
                {
                    foreach (var info in GetAllProperties(obj))
                    {
                        var own = custom.FirstOrDefault(a => !used.Contains(a) && a.MemberName == info.Name);
                        if (own != null)
                        {
                            used.Add(own);
                            result.Add(Copy(own, obj));
                        }
                        else
                        {
                            result.Add(new PropertyAttribute(obj, info));
                        }
                    }
                }
                foreach (var own in custom.Where(a => !used.Contains(a)))
                    result.Add(Copy(own, obj));
            }
            return result.Where(pa => pa.Browsable && pa.PropertyInfo != null).ToList();
        }

        private static PropertyAttribute Copy(PropertyAttribute custom, object obj)
        {
            return new PropertyAttribute(custom) { SelectedObject = obj };
        }

        /// <summary>
        /// The object's public properties without index parameters, with the attached properties its parent gives
        /// an element.
        /// </summary>
        internal static IEnumerable<PropertyInfo> GetAllProperties(object obj)
        {
            var infos = obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(info => info.GetIndexParameters().Length == 0)
                .GroupBy(info => info.Name).Select(g => g.First());
            if (obj is DependencyObject)
                infos = infos.Concat(GetAttachedProperties(obj));
            return infos;
        }

        private static IEnumerable<PropertyInfo> GetAttachedProperties(object obj)
        {
            var parent = (obj as FrameworkElement)?.Parent;
            if (parent == null) yield break;
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(obj, new Attribute[] { new PropertyFilterAttribute(PropertyFilterOptions.All) }))
            {
                var dpd = DependencyPropertyDescriptor.FromProperty(pd);
                // only the attached properties that the element's parent type (or a base of it) owns
                if (dpd != null && dpd.IsAttached && dpd.DependencyProperty.OwnerType.IsAssignableFrom(parent.GetType()))
                    yield return new AttachedPropertyInfo(pd);
            }
        }

        /// <summary>
        /// Whether the sort shows the properties in category containers.
        /// </summary>
        internal static bool IsCategorized(PropertySort sort)
        {
            return sort == PropertySort.Categorized || sort == PropertySort.CategorizedAlphabetical
                || sort == PropertySort.CategorizedCustom || sort == PropertySort.Custom;
        }

        internal static string GetCategory(PropertyAttribute pa, string defaultCategory)
        {
            return string.IsNullOrEmpty(pa.Category) ? defaultCategory : pa.Category;
        }

        /// <summary>
        /// Orders the properties as the sort says: by display name, by category (the default one for a property
        /// without any), by category then name or display index, or by display index.
        /// </summary>
        internal static IEnumerable<PropertyAttribute> Sort(IEnumerable<PropertyAttribute> properties, PropertySort sort, string defaultCategory)
        {
            switch (sort)
            {
                case PropertySort.Alphabetical:
                    return properties.OrderBy(pa => pa.DisplayName, StringComparer.CurrentCulture);
                case PropertySort.Categorized:
                    return properties.OrderBy(pa => GetCategory(pa, defaultCategory), StringComparer.CurrentCulture);
                case PropertySort.CategorizedAlphabetical:
                    return properties.OrderBy(pa => GetCategory(pa, defaultCategory), StringComparer.CurrentCulture).ThenBy(pa => pa.DisplayName, StringComparer.CurrentCulture);
                case PropertySort.CategorizedCustom:
                    return properties.OrderBy(pa => GetCategory(pa, defaultCategory), StringComparer.CurrentCulture).ThenBy(pa => pa.DisplayIndex);
                case PropertySort.Custom:
                    return properties.OrderBy(pa => pa.DisplayIndex);
                default:
                    return properties;
            }
        }

        /// <summary>
        /// The groups the grid shows, in order: the properties all the selected objects share, one group a property.
        /// </summary>
        internal static PropertyGroup[] GetGroups(IList<object> selectedObjects, IEnumerable<PropertyAttribute> customAttributes, bool autoGenerate, PropertySort sort, string defaultCategory)
        {
            var properties = Sort(GetPropertyAttributes(selectedObjects, customAttributes, autoGenerate), sort, defaultCategory);
            return PropertyGroupHelper.CreateGroupsbyProperties(properties, selectedObjects.Count(o => o != null));
        }

        /// <summary>
        /// The editor of a group: the one its attribute names, else the first available one that supports the property.
        /// </summary>
        internal static IPropertyGridEditor GetEditor(PropertyGroup group, IEnumerable<IPropertyGridEditor> availableEditors)
        {
            return group.Properties[0].Editor ?? availableEditors.FirstOrDefault(e => e != null && e.Supports(group.PropertyInfo));
        }

        /// <summary>
        /// The methods the grid shows buttons for: generated from the object's public methods (when
        /// <paramref name="autoGenerate"/>), a custom attribute of the same name and parameters taking the place of
        /// the generated one; not browsable ones dropped; by display name.
        /// </summary>
        internal static List<MethodAttribute> GetMethodAttributes(object selectedObject, IEnumerable<MethodAttribute> customAttributes, bool autoGenerate)
        {
            var result = new List<MethodAttribute>();
            if (selectedObject == null) return result;
            var custom = (customAttributes ?? Enumerable.Empty<MethodAttribute>()).Where(m => m != null && !string.IsNullOrEmpty(m.MemberName)).ToList();
            if (autoGenerate)
            {
                var infos = selectedObject.GetType().GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).Where(info => !info.IsSpecialName);
                foreach (var info in infos)
                {
                    var generated = new MethodAttribute(selectedObject, info);
                    if (!custom.Any(m => SameMethod(m, generated)))
                        result.Add(generated);
                }
            }
            foreach (var m in custom)
                result.Add(new MethodAttribute(m) { SelectedObject = selectedObject });
            return result.Where(m => m.Browsable && m.MethodInfo != null).OrderBy(m => m.DisplayName, StringComparer.CurrentCulture).ToList();
        }

        private static bool SameMethod(MethodAttribute a, MethodAttribute b)
        {
            return a.MemberName == b.MemberName && (a.Parameters ?? new Type[0]).SequenceEqual(b.Parameters ?? new Type[0]);
        }
    }
}
