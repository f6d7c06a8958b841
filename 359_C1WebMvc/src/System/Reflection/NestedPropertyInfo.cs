// Written from their caller (TypeExtension.GetNestedProperty, which ReadOnlyCollectionView uses to read a grouping or
// sorting path such as "Customer.Name"): the readers of a property path, one level wrapped around the one before it,
// and of a member of an ExpandoObject.
using System.Collections.Generic;

namespace System.Reflection
{
    internal sealed class NestedPropertyInfo : INestedPropertyInfo
    {
        private readonly INestedPropertyInfo _parent;
        private readonly PropertyInfo _property;

        public NestedPropertyInfo(INestedPropertyInfo parent, PropertyInfo property)
        {
            _parent = parent;
            _property = property;
        }

        /// <summary>
        /// Reads the path's value on the object; null when a level on the way is null.
        /// </summary>
        public object GetValue(object obj)
        {
            var target = _parent == null ? obj : _parent.GetValue(obj);
            return target == null ? null : _property.GetValue(target, null);
        }
    }

    internal sealed class ExpandoObjectPropertyInfo : INestedPropertyInfo
    {
        private readonly string _name;

        public ExpandoObjectPropertyInfo(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Reads the member of the ExpandoObject; null when it has none of that name.
        /// </summary>
        public object GetValue(object obj)
        {
            var members = obj as IDictionary<string, object>;
            object value;
            return members != null && members.TryGetValue(_name, out value) ? value : null;
        }
    }
}
