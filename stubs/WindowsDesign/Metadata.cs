// Stand-in for the metadata layer of Visual Studio's XAML designer API (Microsoft.Windows.Design.Metadata), which no
// registry serves: a builder that collects design-time attributes per type and makes a table of them, the table that
// answers a type's attributes to the designer's metadata store, and the interface through which a metadata part hands
// its table over. Called members only, written from the metadata parts' calls (450_Design, 577_Design).
using System;
using System.Collections.Generic;

namespace Microsoft.Windows.Design.Metadata
{
    /// <summary>The design-time attributes of types, as a metadata part hands them to the designer.</summary>
    public sealed class AttributeTable
    {
        private readonly Dictionary<Type, List<Attribute>> _attributes;

        internal AttributeTable(Dictionary<Type, List<Attribute>> attributes)
        {
            _attributes = attributes;
        }

        /// <summary>The attributes the table adds to a type, in the order they were added; none for a type it does not name.</summary>
        public IEnumerable<Attribute> GetCustomAttributes(Type type)
        {
            List<Attribute> list;
            return _attributes.TryGetValue(type, out list) ? list.ToArray() : new Attribute[0];
        }
    }

    /// <summary>Collects attributes per type and makes an attribute table of them.</summary>
    public class AttributeTableBuilder
    {
        private readonly Dictionary<Type, List<Attribute>> _attributes = new Dictionary<Type, List<Attribute>>();

        public void AddCustomAttributes(Type type, params Attribute[] attributes)
        {
            List<Attribute> list;
            if (!_attributes.TryGetValue(type, out list))
                _attributes[type] = list = new List<Attribute>();
            list.AddRange(attributes);
        }

        /// <summary>A table of the attributes collected so far; later additions do not change it.</summary>
        public AttributeTable CreateTable()
        {
            var copy = new Dictionary<Type, List<Attribute>>();
            foreach (var pair in _attributes)
                copy[pair.Key] = new List<Attribute>(pair.Value);
            return new AttributeTable(copy);
        }
    }

    /// <summary>Implemented by a metadata part's class that the designer asks for its attribute table.</summary>
    public interface IProvideAttributeTable
    {
        AttributeTable AttributeTable { get; }
    }
}
