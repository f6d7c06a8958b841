using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Windows.UI.Xaml.Data;
using C1.Xaml;
using C1.Util.Localization;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents group description for intervals.
    /// </summary>
    public class VisualIntervalGroupDescription : GroupDescription
    {
        #region Properties

        /// <summary>
        /// Gets or sets a string that represents the name of a property to group items by.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the name of a property to group items by.
        /// </returns>
        [C1Category("Layout")]
        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                // Assigning the same name does nothing. Any other value rebuilds the cached
                // PropertyInfo chains, so an invalid path throws here at set time rather than
                // during grouping.
                if (_propertyName != value)
                {
                    _propertyName = value;
                    List<string[]> lists = new List<string[]>();
                    // A null or empty name leaves no chains, so _count becomes 0 and
                    // GroupNameFromItem returns an empty array for every item.
                    if (!string.IsNullOrEmpty(_propertyName))
                    {
                        lists.Add(GetPropList(_propertyName));
                    }
                    UpdateProperties(lists);
                }
            }
        }

        #endregion Properties

        #region Construction

        /// <summary>
        /// Creates a new instance of the <see cref="VisualIntervalGroupDescription"/> class.
        /// </summary>
        public VisualIntervalGroupDescription()
        {

        }
        #endregion Construction

        #region Operations

        /// <summary>
        /// Gets the name of the group that contains the specified item at the specified level.
        /// </summary>
        /// <param name="item">The item that this <see cref="VisualIntervalGroupDescription"/> will group.</param>
        /// <param name="level">The level of the group.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> that will be applied to the grouped items.</param>
        /// <returns>The name of the group that contains the specified item in the specified level.</returns>
        /// <remarks>
        /// Overrides the base method to get the visual interval property value.
        /// </remarks>
        public override object GroupNameFromItem(object item, int level, System.Globalization.CultureInfo culture)
        {
            // The group name is an object array with one entry per property path, not a single
            // value. NamesMatch compares these arrays element by element.
            object[] names = new object[_count];
            for (int i = 0; i < _count; i++)
            {
                object value = item;
                List<PropertyInfo> pis = _piLists[i];
                // This walks a dotted path such as "A.B", reading A from the interval and then B
                // from that result. A null value partway along the path makes the next GetValue
                // throw.
                for (int j = 0; j < pis.Count; j++)
                {
                    value = pis[j].GetValue(value, null);
                }
                names[i] = value;
            }
            return names;
        }

        /// <summary>
        /// Determines whether the owner of this <see cref="GroupDescription"/> should include items
        /// in the specified group.
        /// </summary>
        /// <param name="groupName">The group to test.</param>
        /// <param name="itemName">The name of the group for the active item. Obtained by calling <see cref="VisualIntervalGroupDescription.GroupNameFromItem"/>.</param>
        /// <returns>
        /// true if an item that generated <paramref name="itemName"/> should be a
        /// member of the <paramref name="groupName"/>; otherwise false.
        /// </returns>
        public override bool NamesMatch(object groupName, object itemName)
        {
            object[] first = groupName as object[];
            object[] second = itemName as object[];
            // Plain names that are not arrays fall back to ordinary equality, so groups created
            // elsewhere can still be compared.
            if (first == null && second == null)
            {
                return object.Equals(groupName, itemName);
            }
            else if (first == null || second == null || first.Length != second.Length)
            {
                return false;
            }
            for (int i = 0; i < first.Length; i++)
            {
                if (!object.Equals(first[i], second[i]))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion Operations

        #region Implementation

        /// <summary>
        /// Each path is resolved against the property type declared at the previous step, starting
        /// from VisualInterval. A subclass property that is not declared on that type cannot be
        /// reached.
        /// </summary>
        private void UpdateProperties(List<string[]> propNamesLists)
        {
            _piLists.Clear();
            _count = propNamesLists.Count;
            for (int i = 0; i < _count; i++)
            {
                Type parent = VisualIntervalType;
                string[] names = propNamesLists[i];
                List<PropertyInfo> pis = new List<PropertyInfo>();
                for (int j = 0; j < names.Length; j++)
                {

                    PropertyInfo pi = TypeEx.GetProperty(parent, names[j]);

                    if (pi == null)
                    {
                        // An unknown segment throws, and it does so after _piLists has already
                        // been cleared. The description is then left with no usable chains.
                        throw new InvalidOperationException("Invalid property name: " + names[j]);
                    }
                    pis.Add(pi);
                    parent = pi.PropertyType;
                }
                _piLists.Add(pis);
            }
        }

        private static String[] GetPropList(String source)
        {
            return source.Split('.');
        }

        #endregion Implementation

        #region fields

        private static Type VisualIntervalType = typeof(VisualInterval);
        private int _count;
        private string _propertyName = string.Empty;

        private List<List<PropertyInfo>> _piLists = new List<List<PropertyInfo>>();

        #endregion fields
    }
}
