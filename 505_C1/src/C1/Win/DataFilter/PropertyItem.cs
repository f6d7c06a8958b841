// Written from its callers (FilterController, 264's FilterEditorModel and the filter editor's property tree): no
// part holds them.
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.DataFilter
{
    /// <summary>
    /// A property of the data items that the filter editor lists: its display name, its dotted path from the item and
    /// its nested properties.
    /// </summary>
    public class PropertyItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyItem"/> class.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="displayName">The name shown for it.</param>
        /// <param name="propertyName">Its path from the data item; the property's name when omitted.</param>
        /// <param name="parent">The property it is nested in.</param>
        public PropertyItem(PropertyInfo property, string displayName, string propertyName = null, PropertyItem parent = null)
        {
            Property = property;
            DisplayName = displayName;
            PropertyName = propertyName ?? property.Name;
            Parent = parent;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public PropertyInfo Property { get; }

        /// <summary>
        /// Gets the name shown for the property.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Gets the property's dotted path from the data item, such as "Address.City".
        /// </summary>
        public string PropertyName { get; }

        /// <summary>
        /// Gets the property this one is nested in, or null.
        /// </summary>
        public PropertyItem Parent { get; }

        /// <summary>
        /// Gets or sets the properties nested in this one.
        /// </summary>
        public List<PropertyItem> NestedProperties { get; set; }
    }

    /// <summary>
    /// Provides data for the event raised for each property the filter editor lists: a handler may rename or skip it.
    /// </summary>
    public class ListingPropertyEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListingPropertyEventArgs"/> class for a property of the items.
        /// </summary>
        public ListingPropertyEventArgs(PropertyInfo property) : this(property, new List<PropertyInfo>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListingPropertyEventArgs"/> class for a nested property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="parentProperties">The properties it is nested in, from the data item down.</param>
        public ListingPropertyEventArgs(PropertyInfo property, List<PropertyInfo> parentProperties)
        {
            Property = property;
            ParentProperties = parentProperties.AsReadOnly();
            Name = property.Name;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        public PropertyInfo Property { get; }

        /// <summary>
        /// Gets the properties the property is nested in, from the data item down.
        /// </summary>
        public IReadOnlyList<PropertyInfo> ParentProperties { get; }

        /// <summary>
        /// Gets or sets the name shown for the property.
        /// </summary>
        public string Name { get; set; }
    }
}
